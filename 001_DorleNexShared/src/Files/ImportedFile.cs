/*
 * Pairs an imported file's name with its path; nothing keeps the two consistent.
 */
using System.IO;

namespace DorleNex.Shared.Files
{
    public class ImportedFile
    {
        public string Name { get; set; }
        public string Path { get; set; }
    }
}
