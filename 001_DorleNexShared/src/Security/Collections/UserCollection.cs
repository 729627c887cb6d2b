/*
 * Keeps an in-memory list of users that can be looked up by email (ignoring case) or by ID. The
 * whole list is stored in "users.xml" through the storage provider from IocContainer, with
 * matching sync and async load, save and delete.
 */
using System;
using System.Collections.ObjectModel;
using DorleNex.Shared.Interfaces.Storage;
using DorleNex.Shared.Providers;
using System.Threading.Tasks;

namespace DorleNex.Shared.Security.Collections
{
	public class UserCollection : Collection<User>, IAMFPersistence
	{
		internal const string FileName = "users.xml";

		public User this[string email]
		{
			get
			{
				if (string.IsNullOrEmpty(email))
				{
					return null;
				}

				foreach (User item in this.Items)
				{
				    if (item.Email.ToLower().Equals(email.ToLower())) 
					{
						return item;
					}
				}
				return null;
			}
		}

		public User this[Guid userId]
		{
			get
			{
				foreach (User item in this.Items)
				{
					if (item.UserID.Equals(userId))
					{
						return item;
					}
				}
				return null;
			}
		}

        #region IAMFPersistence implementation
		public static UserCollection Load()
		{
			return IocContainer.Current.StorageProvider.Load<UserCollection>(FileName);
		}

		public void Synchronise()
		{
            IocContainer.Current.StorageProvider.Save(FileName, this);
		}

		/// <summary>
		/// Deletes only the stored file; the users already in this collection stay in memory.
		/// </summary>
		public void Reset()
		{
			IocContainer.Current.StorageProvider.Delete(FileName);
		}
        #endregion
	
        #region IAMFPersistenceAsync implementation
		public static async Task<UserCollection> LoadAsync()
		{
			return await IocContainer.Current.StorageProvider.LoadAsync<UserCollection>(FileName);
		}

		public async Task SynchroniseAsync()
		{
			await IocContainer.Current.StorageProvider.SaveAsync(FileName, this);
		}

		public async Task ResetAsync()
		{
			await IocContainer.Current.StorageProvider.DeleteAsync(FileName);
		}
        #endregion

	}
}
