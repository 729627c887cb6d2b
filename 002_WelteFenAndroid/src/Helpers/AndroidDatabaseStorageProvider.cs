/*
 * Keeps string values keyed by an identity in a SQLite table of StorageValue rows, in a database
 * file under the file provider's documents path. Each operation looks up rows whose identity
 * matches case-insensitively and acts on a row only when exactly one is found. The synchronous
 * methods block on the async SQLite calls, while the async ones await them. A load that misses the
 * database falls back to an AndroidStorageProvider file store, copying any non-blank value into
 * the database and deleting the file. The constructor creates the table, and after DeleteDb,
 * CreateDb has to run again before the table exists.
 */
using System;
using DorleNex.Shared.Providers;
using SQLite;
using System.Threading.Tasks;
using System.IO;

namespace WelteFen.Helpers
{
    public class AndroidDatabaseStorageProvider : StorageProvider
    {
        private const string kDBName = "erbmobile.db";
        SQLiteAsyncConnection m_DbConnection;

        AndroidStorageProvider m_FileStorage;

        /// <summary>
        /// Opens the connection on first use and records the file path it used, which DeleteDb
        /// later relies on.
        /// </summary>
        private SQLiteAsyncConnection DbConnection
        {
            get
            {
                if (m_DbConnection == null)
                {
                    string dbPath = _fileProvider.DocumentsPath;

                    dbPath = System.IO.Path.Combine(dbPath, kDBName);
                    m_DbConnection = new SQLiteAsyncConnection(dbPath);

                    // This is the only place m_DBPath is set, so DeleteDb removes the file that
                    // was last opened.
                    m_DBPath = dbPath;

                }

                return m_DbConnection;
            }
        }

        /// <summary>
        /// Created lazily, because only the migration paths in LoadString and LoadStringAsync use
        /// the file store.
        /// </summary>
        private AndroidStorageProvider FileStorage
        {
            get
            {
                if(m_FileStorage == null)
                {
                    m_FileStorage = new AndroidStorageProvider();
                }

                return m_FileStorage;
            }
        }

        string m_DBPath = string.Empty;

        DorleNex.Shared.Providers.IFileProvider _fileProvider;

        public AndroidDatabaseStorageProvider(DorleNex.Shared.Providers.IFileProvider fileProvider)
        {
            _fileProvider = fileProvider;

            // Blocks until the table exists, so every later query can assume it is there.
            PrepareDBConnection();
        }

        private void PrepareDBConnection()
        {
            // Creates the StorageValue table if it is missing; Wait turns the async call into a
            // blocking one.
            DbConnection.CreateTableAsync<StorageValue>().Wait();
        }

        /// <summary>
        /// Creates the table again and logs the path, for example after DeleteDb has dropped the
        /// connection.
        /// </summary>
        public override void CreateDb()
        {
            PrepareDBConnection();

            Console.WriteLine(m_DBPath);
        }

        public override void DeleteDb()
        {
            // Does nothing if no connection was ever opened. ResetPool closes pooled connections
            // before the file is removed, and clearing the field makes the next access open a
            // fresh file.
            if (m_DbConnection != null)
            {
                SQLiteAsyncConnection.ResetPool();
                File.Delete(m_DBPath);

                m_DbConnection = null;
            }
        }

        public override void SaveString(string Identity, string data)
        {
            var query = DbConnection.Table<StorageValue>();

            var identity = Identity;

            // Both sides are lowercased, so "Token" and "token" match the same row.
            Task<System.Collections.Generic.List<StorageValue>> foundResult = query.Where(v => v.Identity.ToLower().Equals(identity.ToLower())).ToListAsync();

            foundResult.Wait();

            // Exactly one match is updated in place. Any other count, including zero, falls
            // through to an insert.
            if (foundResult.Result.Count == 1)
            {
                StorageValue storageValue = foundResult.Result[0];

                storageValue.Value = data;

                DbConnection.UpdateAsync(storageValue).Wait();
            }
            else
            {
                // The new row keeps the caller's casing of the identity.
                StorageValue storageValue = new StorageValue() { Identity = identity, Value = data };

                DbConnection.InsertAsync(storageValue).Wait();
            }
        }

        /// <summary>
        /// Same lookup-then-update-or-insert logic as SaveString, but awaited instead of blocked
        /// on.
        /// </summary>
        public async override Task SaveStringAsync(string Identity, string data)
        {
            var query = DbConnection.Table<StorageValue>();
            var identity = Identity;

            Task<System.Collections.Generic.List<StorageValue>> foundResult = query.Where(v => v.Identity.ToLower().Equals(identity.ToLower())).ToListAsync();

            await foundResult;

            if (foundResult.Result.Count == 1)
            {
                StorageValue storageValue = foundResult.Result[0];

                storageValue.Value = data;

                await DbConnection.UpdateAsync(storageValue);
            }
            else
            {
                StorageValue storageValue = new StorageValue() { Identity = identity, Value = data };

                await DbConnection.InsertAsync(storageValue);
            }
        }

        public override string LoadString(string Identity)
        {
            var query = DbConnection.Table<StorageValue>();

            string identity = Identity;

            Task<System.Collections.Generic.List<StorageValue>> foundResult = query.Where(v => v.Identity.ToLower().Equals(identity.ToLower())).ToListAsync();

            foundResult.Wait();

            if (foundResult.Result.Count == 1)
            {
                return foundResult.Result[0].Value;
            }

            //Try and migrate file storage to database storage.

            if(FileStorage.Exists(identity))
            {
                string val = FileStorage.LoadString(identity);

                // A blank file value is not migrated. The file is left in place and an empty
                // string is returned.
                if(!string.IsNullOrWhiteSpace(val))
                {
                    SaveString(identity, val);
                    FileStorage.Delete(identity);
                    return val;
                }
            }

            // An empty string, not null, signals that nothing was found in either store.
            return string.Empty;
        }

        /// <summary>
        /// Mirrors LoadString, awaiting both the lookup and the file migration.
        /// </summary>
        public async override Task<string> LoadStringAsync(string identity)
        {
            var query = DbConnection.Table<StorageValue>();

            Task<System.Collections.Generic.List<StorageValue>> foundResult = query.Where(v => v.Identity.ToLower().Equals(identity.ToLower())).ToListAsync();

            await foundResult;

            if (foundResult.Result.Count == 1)
            {
                return foundResult.Result[0].Value;

            }

            //Try and migrate file storage to database storage.

            if (FileStorage.Exists(identity))
            {
                Task<string> val = FileStorage.LoadStringAsync(identity);

                await val;

                if (!string.IsNullOrWhiteSpace(val.Result))
                {
                    await SaveStringAsync(identity, val.Result);
                    await FileStorage.DeleteAsync(identity);
                    return val.Result;
                }
            }

            return string.Empty;
        }

        public override void Delete(string Identity)
        {
            var query = DbConnection.Table<StorageValue>();

            var identity = Identity;

            Task<System.Collections.Generic.List<StorageValue>> foundResult = query.Where(v => v.Identity.ToLower().Equals(identity.ToLower())).ToListAsync();


            // Reading Result blocks until the query completes, even though no Wait precedes it.
            if (foundResult.Result.Count == 1)
            {
                StorageValue storageValue = foundResult.Result[0];

                DbConnection.DeleteAsync(storageValue).Wait();
            }
        }

        public async override Task DeleteAsync(string Identity)
        {
            var query = DbConnection.Table<StorageValue>();
            var identity = Identity;

            Task<System.Collections.Generic.List<StorageValue>> foundResult = query.Where(v => v.Identity.ToLower().Equals(identity.ToLower())).ToListAsync();

            await foundResult;
            if (foundResult.Result.Count == 1)
            {
                StorageValue storageValue = foundResult.Result[0];

                await DbConnection.DeleteAsync(storageValue);
            }
        }

        /// <summary>
        /// Checks only the database. A value that still lives in the file store counts as absent
        /// here, although LoadString would migrate and return it.
        /// </summary>
        public override bool Exists(string Identity)
        {
            var query = DbConnection.Table<StorageValue>();

            var identity = Identity;

            Task<System.Collections.Generic.List<StorageValue>> foundResult = query.Where(v => v.Identity.ToLower().Equals(identity.ToLower())).ToListAsync();

            foundResult.Wait();

            if (foundResult.Result.Count == 1)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// One row per stored value. Identity is the primary key, and lookups compare it
    /// case-insensitively.
    /// </summary>
    public class StorageValue
    {
        [PrimaryKey]
        public string Identity { get; set; }

        public string Value { get; set; }
    }
}
