/*
 * Holds one user's account fields and gives lazy access to that user's own stores: instance map,
 * key store, badge counts, features and settings menu. Each store is loaded on first read from a
 * file named with the user's ID, an underscore and the store's FileName. It is then cached in a
 * field for the life of the object. MenuGroupMode is kept in the key store, and the two ClearAnd
 * methods replace store contents from feature data.
 */
using System;
using DorleNex.Shared.Constants;
using DorleNex.Shared.Models;
using DorleNex.Shared.DTO.Config;
using Microsoft.AppCenter.Crashes;
using System.Xml.Serialization;
using DorleNex.Shared.DTO.Menu.Application.Collections;
using DorleNex.Shared.DTO.Menu.Application;
using DorleNex.Shared.DTO.Information.Collections;
using DorleNex.Shared.UI;
using DorleNex.Shared.DTO.Enums;

namespace DorleNex.Shared.Security
{
	public class User : IUser
	{
		InstanceMapConfiguration m_InstanceMap;
		BadgeCountCollection m_BadgeCounts;
		KeyStore m_KeyStore;
		ApplicationFeatureCollectionDTO m_Features;
		SettingsMenuDefinitionDTO m_SettingsMenu;

		public Guid UserID
		{
			get;
			set;
		}

		public string Email
		{
			get;
			set;
		}

		public string DisplayName
		{
			get;
			set;
		}

		public string SecurityTicket
		{
			get;
			set;
		}

		public string AccessToken
		{
			get;
			set;
		}

		public string InstallationID
		{
			get;
			set;
		}

		public AMFMenuItemPath LastItemPath
		{
			get;
			set;
		}

		public string Organisation
		{
			get;
			set;
		}

		/// <summary>
		/// XmlIgnore keeps this property and the store properties out of XmlSerializer output;
		/// their values come from the per-user files instead.
		/// </summary>
		[XmlIgnore]
		public MenuGroupIngType MenuGroupMode
		{
			get 
			{ 
				var storedMode = DataStore[OptionKeys.kGroupMode];
				// A missing mode is written back as None so later reads find a value. Only the
				// setter calls Synchronise to persist the change.
				if (storedMode == null)
				{
					DataStore[OptionKeys.kGroupMode] = (int)MenuGroupIngType.None;
					storedMode = (int)MenuGroupIngType.None;
				}
				return (MenuGroupIngType)storedMode; 
			}
			set 
			{ 
				DataStore[OptionKeys.kGroupMode] = (int)value;
                DataStore.Synchronise();
			}
		}

        #region Features

		[XmlIgnore]
		public InstanceMapConfiguration InstanceMap
		{
			get
			{
				// The file name uses UserID at the moment of first read. Changing UserID
				// afterwards doesn't reload a store that is already cached.
				if (m_InstanceMap == null)                           
				{
					m_InstanceMap = InstanceMapConfiguration.Load(CombineFilename(InstanceMapConfiguration.FileName));
				}
				return m_InstanceMap;
			}
        }

		[XmlIgnore]
        public KeyStore DataStore
		{
			get
			{	
				if (m_KeyStore == null)
				{
					m_KeyStore = KeyStore.Load(CombineFilename(KeyStore.FileName));
					// Initalize runs once, right after the first load and before the store is
					// handed out.
					m_KeyStore.Initalize();
				}
				return m_KeyStore;
			}
        }

		[XmlIgnore]
		public BadgeCountCollection BadgeCounts
		{
			get
			{
				if (m_BadgeCounts == null)
				{
					m_BadgeCounts = BadgeCountCollection.Load(CombineFilename(BadgeCountCollection.FileName));
				}
				return m_BadgeCounts;
			}
		}

		[XmlIgnore]
		public ApplicationFeatureCollectionDTO Features
		{
			get
			{
				if (m_Features == null)
				{
					m_Features = ApplicationFeatureCollectionDTO.Load(CombineFilename (ApplicationFeatureCollectionDTO.FileName));
				}
				return m_Features;
			}
		}

		[XmlIgnore]
		public SettingsMenuDefinitionDTO SettingsMenu
		{
			get
			{
				if (m_SettingsMenu == null)
				{
					m_SettingsMenu = new SettingsMenuDefinitionDTO().Load(CombineFilename(SettingsMenuDefinitionDTO.FileName));                                            
				}

				return m_SettingsMenu;
			}
		}
        #endregion

		string CombineFilename(string fileName)
		{
			// For example, a user whose ID prints as G and a store file name "x.xml" gives
			// "G_x.xml".
			return $"{this.UserID.ToString()}_{fileName}";
		}

		public override string ToString()
		{
			// Reading MenuGroupMode and the store properties here loads any store file not yet
			// cached.
			return $"[User: UserID={UserID}, Email={Email}, DisplayName={DisplayName}, SecurityTicket={SecurityTicket}, InstallationID={InstallationID}, LastItemPath={LastItemPath}, MenuGroupMode={MenuGroupMode}, InstanceMap={InstanceMap}, DataStore={DataStore}, BadgeCounts={BadgeCounts}, SettingsMenu={SettingsMenu}]";
		}


		public void ClearAndProcessSettings(ApplicationFeatureCollectionDTO data, bool ignoreEmpty = false)
		{
			this.SettingsMenu.Clear();
			// Clearing first means the settings are rebuilt from data alone, grouped by the
			// current MenuGroupMode.
			this.SettingsMenu.Process(data, this.MenuGroupMode, ignoreEmpty);
		}

		public void ClearAndAddFeatures(ApplicationFeatureCollectionDTO data)
		{
			this.Features.Clear();
			this.Features.AddRange(data);
		}
	}
}
