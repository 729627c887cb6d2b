/*
 * Persists app resources in two places. A name-to-name dictionary of external images is stored as
 * JSON in "extimages.json" through the storage provider. Raw resource files live in a Resources
 * folder under the documents path through the file provider. Readers return an empty dictionary or
 * null instead of failing when data is missing, and each method writes Start and End log lines
 * around its work.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Providers;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DorleNex.Shared.Control
{
    public class ResourceControl : IResourceControl
    {
        private readonly ILogProvider _logProvider;
        private readonly IStorageProvider _storageProvider;
        private readonly IFileProvider _fileProvider;

        public ResourceControl(ILogProvider logProvider, 
            IStorageProvider storageProvider, 
            IFileProvider fileProvider)
        {
            _logProvider = logProvider;
            _storageProvider = storageProvider;
            _fileProvider = fileProvider;
        }

        /// <summary>
        /// Never returns null: missing text, JSON that deserialises to null, or any exception
        /// during load or parse all yield a new empty dictionary.
        /// </summary>
        public Dictionary<string,string> LoadExternalResourceList()
        {
            _logProvider.Log("Shared: ResourceControl.LoadExternalResourceList() : Start", LogLevel.Verbose);
            try
            {
                var text = _storageProvider.LoadString("extimages.json");
                if (text != null)
                {
                    var retVal = JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
                    if (retVal != null)
                        return retVal;
                }
            }
            catch { }
            finally { _logProvider.Log("Shared: ResourceControl.LoadExternalResourceList() : End", LogLevel.Verbose); }
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Errors during serialisation or saving are swallowed, so callers get no signal that the
        /// list was not written.
        /// </summary>
        public void SaveImageList(Dictionary<string,string> imageDictionary)
        {
            _logProvider.Log("Shared: ResourceControl.SaveImageList(Dictionary<String, String> imageDictionary) : Start", LogLevel.Verbose);
            try
            {
                var str = JsonConvert.SerializeObject(imageDictionary);
                _storageProvider.SaveString("extimages.json", str);
            }
            catch { }
            finally { _logProvider.Log("Shared: ResourceControl.SaveImageList(Dictionary<String, String> imageDictionary) : End", LogLevel.Verbose); }
        }

        /// <summary>
        /// Returns null when either the Resources folder or the file is absent; otherwise returns
        /// the stream from the file provider.
        /// </summary>
        public Stream LoadResource(string FileName)
        {
            _logProvider.Log("Shared: ResourceControl.LoadResource(String FileName) : Start", LogLevel.Verbose);
            try
            {
                // The Resources folder is resolved on each call from the file provider's documents
                // path.
                var path = _fileProvider.Combine(_fileProvider.DocumentsPath, "Resources");

                if( !_fileProvider.DirectoryExists( path ))
                    return null;

                var file = _fileProvider.Combine(path, FileName);
                if (!_fileProvider.FileExists(file))
                    return null;
                return _fileProvider.LoadFileAsStream(file);
            }
            finally{ _logProvider.Log("Shared: ResourceControl.LoadResource(String FileName) : End", LogLevel.Verbose); }
        }

        /// <summary>
        /// Creates the Resources folder if needed even when FileName is null or empty; in that case
        /// nothing is written and Data is ignored.
        /// </summary>
        public void WriteResource(string FileName, byte[] Data)
        {
            _logProvider.Log("Shared: ResourceControl.WriteResource(String FileName) : Start", LogLevel.Verbose);
            try
            {
                var path = _fileProvider.Combine(_fileProvider.DocumentsPath, "Resources");

                if (!_fileProvider.DirectoryExists(path))
                    _fileProvider.CreateDirectory(path);

                if (!string.IsNullOrEmpty(FileName))
                {
                    var fullPath = _fileProvider.Combine(path, FileName);
                    _fileProvider.SaveFile(Data, fullPath);
                }
            }
            finally { _logProvider.Log("Shared: ResourceControl.WriteResource(String FileName) : End", LogLevel.Verbose); }
        }

        /// <summary>
        /// Runs the same lookup as LoadResource on a separate task; because the task is awaited
        /// inside the try, the End log is written only after the lookup finishes.
        /// </summary>
        public async Task<Stream> LoadResourceAsync(string FileName)
        {
            _logProvider.Log("Shared: ResourceControl.LoadResourceAsync(String FileName) : Start", LogLevel.Verbose);
            try
            {
                return await Task.Factory.StartNew<Stream>(() =>
                                    {
                                        var path = _fileProvider.Combine ( _fileProvider.DocumentsPath, "Resources" );

                                        if (!_fileProvider.DirectoryExists(path))
                                            return null;

                                        var file = _fileProvider.Combine(path, FileName);

                                        if (!_fileProvider.FileExists(file))
                                            return null;

                                        return _fileProvider.LoadFileAsStream(file);
                                    });
            }
            finally { _logProvider.Log("Shared: ResourceControl.LoadResourceAsync(String FileName) : End", LogLevel.Verbose); }
        }
    }
}
