/*
 * Loads resources as streams, writes them as bytes, and loads or saves string-keyed resource and
 * image lists.
 */
using System.Collections.Generic;
using System.IO;

namespace DorleNex.Shared.Control
{
    public interface IResourceControl
    {
        Dictionary<string, string> LoadExternalResourceList();
        void SaveImageList(Dictionary<string, string> imageDictionary);
        Stream LoadResource(string FileName);
        void WriteResource(string FileName, byte[] Data);
    }
}
