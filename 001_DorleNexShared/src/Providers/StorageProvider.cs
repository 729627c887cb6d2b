/*
 * Base for keyed persistence: subclasses store raw strings, and this class turns objects into and
 * out of those strings with SerializationHelper, both synchronously and asynchronously.
 */
using System;
using System.Threading.Tasks;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Interfaces;

namespace DorleNex.Shared.Providers
{
    public abstract class StorageProvider : IStorageProvider, IAMFProvider
    {
        #region IStorageProvider

        public void Save(string filename, object data)
        {
            // Unlike Load, errors from serialization or from SaveString reach the caller.
            string output = SerializationHelper.SerializeObject(data);

            SaveString(filename, output);
        }

        public T Load<T>(string filename) where T : new()
        {
            // Never throws. A null or empty string, or any failure while loading or deserializing,
            // yields a fresh new T(), which is why T needs a parameterless constructor.
            try
            {
                string output = this.LoadString(filename);

                if (!string.IsNullOrEmpty(output))
                {
                    return SerializationHelper.Deserialize<T>(output);
                }

                return new T();
            }
            catch (Exception error)
            {
                error.ToString();

                return new T();
            }
        }

        public async Task<T> LoadAsync<T>(string filename) where T : new()
        {
            // Applies the same fallback as Load to the awaited string, so the returned task
            // completes with a value instead of faulting.
            try
            {
                string output = await this.LoadStringAsync(filename);

                if (!string.IsNullOrEmpty(output))
                {
                    return SerializationHelper.Deserialize<T>(output);
                }

                return new T();
            }
            catch (Exception error)
            {
                error.ToString();

                return new T();
            }
        }

        public async Task SaveAsync(string filename, object data)
        {
            // A serialization error here faults the returned task before any write is attempted.
            string output = SerializationHelper.SerializeObject(data);

            await this.SaveStringAsync(filename, output);
        }

        public abstract void DeleteDb();

        public abstract void CreateDb();

        public abstract void SaveString(string filename, String data);

        public abstract String LoadString(string filename);

        public abstract void Delete(string filename);

        public abstract bool Exists(string filename);

        public abstract Task SaveStringAsync(string filename, String data);

        public abstract Task DeleteAsync(string filename);

        public abstract Task<string> LoadStringAsync(string filename);

        #endregion
    }

}
