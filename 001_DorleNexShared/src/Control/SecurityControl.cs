/*
 * Manages the signed-in user and the locally stored user collection. The collection is loaded
 * lazily through the private Users property, and lookups, creation and LastUser all go through it.
 * LastUsername is read from and written straight to the key store. Synchronise and
 * SynchroniseAsync only write back a collection that has already been loaded, Clear drops the
 * current user's ticket and reference, and DeleteUsers resets the collection so that the next
 * access loads it afresh.
 */
using System;
using System.Threading.Tasks;

using DorleNex.Shared.Security.Collections;
using DorleNex.Shared.Security;
using DorleNex.Shared.Logging;
using DorleNex.Shared.DTO.Config;
using DorleNex.Shared.Extensions;

namespace DorleNex.Shared.Control
{
    /// <summary>
    /// Main class providing user & security control management for the application.
    /// </summary>
    public class SecurityControl : ISecurityControl
    {
        private IUser m_CurrentUser = null;
        private UserCollection m_Users = null;

        private readonly ILogProvider _logProvider;
        private readonly IKeyStore _keyStore;

        public SecurityControl(ILogProvider logProvider, IKeyStore keyStore)
        {
            Guard.ThrowIfNull(logProvider, nameof(logProvider));
            Guard.ThrowIfNull(keyStore, nameof(keyStore));

            _logProvider = logProvider;
            _keyStore = keyStore;
        }

        public String LastUsername
        {
            get
            {
                // Reads the LastUser entry from the key store. A value that is not a string comes
                // back as null.
                return _keyStore["LastUser"] as String;
            }
            set
            {
                // Every assignment is synchronised with the key store immediately, not deferred to
                // a later sync.
                _keyStore.AddOrUpdate("LastUser", value);
                _keyStore.Synchronise();
            }
        }

        public Boolean IsLoggedIn { get; set; } = false;

        public IUser CurrentUser
        {
            get { return m_CurrentUser; }
            set
            {
                if (m_CurrentUser != value)
                {
                    m_CurrentUser = value;
                }
            }
        }

        private UserCollection Users
        {
            get
            {
                // Loads the collection on first access and keeps it until DeleteUsers sets the
                // field back to null.
                if (m_Users == null)
                {
                    m_Users = UserCollection.Load();
                }
                return m_Users;
            }
        }

        public IUser LastUser
        {
            // Looks the user up by the stored last username, loading the collection first if
            // needed.
            get { return Users[LastUsername]; }
        }

        #region Users
        public IUser LoadUser(String Email)
        {
            return Users[Email];
        }
        public IUser LoadUser(Guid Identity)
        {
            return Users[Identity];
        }
        public Boolean Exists(String Email)
        { return Users[Email] != null; }
        public IUser Create(String Email)
        {
            // A new user always gets a fresh Guid as its id. Create does not check Exists, so
            // callers that need one user per email must test for it first.
            User result = new User { UserID = Guid.NewGuid(), Email = Email };
            Users.Add(result);
            return result;
        }

        public async Task SynchroniseAsync()
        {
            _logProvider.Log("Shared: IocContainer.Current.SecurityControl.SynchroniseAsync() : Start", LogLevel.Verbose);
            try
            {
                // Only a collection that is already loaded is synchronised, so calling this before
                // any user lookup does nothing but log. The End entry is logged even if
                // synchronising throws.
                if (m_Users != null)
                    await Users.SynchroniseAsync();
            }
            finally
            {
                _logProvider.Log("Shared: IocContainer.Current.SecurityControl.SynchroniseAsync() : End", LogLevel.Verbose);
            }
        }
        public void Synchronise()
        {
            _logProvider.Log("Shared: IocContainer.Current.SecurityControl.Synchronise() : Start", LogLevel.Verbose);
            try
            {
                // The write-back runs on a separate task that this method does not wait for, so
                // the End entry is logged before the users are synchronised.
                Task.Factory.StartNew(() =>
                {
                    m_Users?.Synchronise();
                });
            }
            finally
            {
                _logProvider.Log("Shared: IocContainer.Current.SecurityControl.Synchronise() : End", LogLevel.Verbose);
            }

        }

        public void Clear()
        {
            _logProvider.Log("Shared: IocContainer.Current.SecurityControl.Clear() : Start", LogLevel.Verbose);
            try
            {
                if (m_CurrentUser != null)
                {
                    // The ticket is cleared before the sync starts and before the reference is
                    // dropped. Nothing happens when no user is current.
                    m_CurrentUser.SecurityTicket = null;
                    Synchronise();
                    m_CurrentUser = null;
                }
            }
            finally
            {
                _logProvider.Log("Shared: IocContainer.Current.SecurityControl.Clear() : End", LogLevel.Verbose);
            }

        }

        public void DeleteUsers()
        {
            _logProvider.Log("Shared: IocContainer.Current.SecurityControl.DeleteUsers() : Start", LogLevel.Verbose);
            try
            {
                // Reading Users here loads the collection if it was not yet loaded, so Reset
                // always has a collection to act on. Setting the field to null makes the next
                // access call UserCollection.Load again.
                Users.Reset();
                m_Users = null;
            }
            finally
            {
                _logProvider.Log("Shared: IocContainer.Current.SecurityControl.DeleteUsers() : End", LogLevel.Verbose);
            }
        }
        #endregion
    }
}
