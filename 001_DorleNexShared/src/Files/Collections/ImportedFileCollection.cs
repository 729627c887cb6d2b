/*
 * A plain ordered collection of imported files with no added behaviour.
 */
namespace DorleNex.Shared.Files.Collections
{
    public class ImportedFileCollection: System.Collections.ObjectModel.Collection<ImportedFile>
    {
        public ImportedFileCollection()
        {
        }
    }
}
