/*
 * Stores named text files in the app's isolated storage for the shared StorageProvider, with sync
 * and async load, save and delete. All instances share one store that is opened on first use.
 * Saving overwrites, loading and deleting first check that the file exists, and a missing file
 * loads as an empty string.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Threading.Tasks;

using DorleNex.Shared.Providers;

namespace WelteFen.Helpers
{
    public class AndroidStorageProvider : StorageProvider
    {
        static IsolatedStorageFile m_IsoStorage;

        /// <summary>
        /// Opened on first use and kept for the life of the process. Because the field is static,
        /// every instance shares it.
        /// </summary>
        static IsolatedStorageFile IsolatedStorage => m_IsoStorage ?? (m_IsoStorage = IsolatedStorageFile.GetUserStoreForApplication());

        // Isolated storage keeps no database: there is none to create or delete.
        public override void CreateDb() { }

        public override void DeleteDb() { }

        public override void SaveString(string filename, string data)
        {
            // FileMode.Create truncates an existing file, so each save replaces the whole content.
            using (var file = IsolatedStorage.OpenFile(filename, FileMode.Create))
            {
                var stream = new StreamWriter(file);
                stream.Write(data);
                stream.Close();
                stream.Dispose();
            }
        }

        public override string LoadString(string filename)
        {
            // A missing file and an empty file both give string.Empty, so callers cannot tell them
            // apart.
            if(IsolatedStorage.FileExists(filename))
            {
                using (var file = IsolatedStorage.OpenFile(filename, FileMode.OpenOrCreate))
                {
                    var reader = new StreamReader(file);
                    string result = reader.ReadToEnd();
                    reader.Close();
                    reader.Dispose();

                    return result;
                }

            }
            return string.Empty;

        }

        public override void Delete(string filename)
        {
            if(IsolatedStorage.FileExists(filename))
            {
                IsolatedStorage.DeleteFile(filename);
            }
        }

        public override bool Exists(string filename)
        {
            return IsolatedStorage.FileExists(filename);
        }

        public async override Task<string> LoadStringAsync(string filename)
        {
            if(IsolatedStorage.FileExists(filename))
            {
                using (var file = IsolatedStorage.OpenFile(filename, FileMode.Open))
                {
                     // Reads as UTF-8 explicitly; StreamWriter in the save methods writes UTF-8 by
                     // default, so the two match.
                     TextReader reader = new StreamReader(file,Encoding.UTF8);
                    string result = await reader.ReadToEndAsync();
                    reader.Close();
                    reader.Dispose();
                    return result ;
                }

            }

            return  string.Empty;
        }

        public async override Task SaveStringAsync(string filename, string data)
        {
            using (var file = IsolatedStorage.OpenFile(filename, FileMode.Create))
            {
                 TextWriter writer = new StreamWriter(file);
                await writer.WriteAsync(data);
                writer.Close();
                writer.Dispose();
            }
        }

        public async override Task DeleteAsync(string filename)
        {
            // Runs the synchronous Delete as a task on the thread pool.
            await Task.Factory.StartNew(() => Delete(filename));
        }
    }
}
