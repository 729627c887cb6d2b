/*
 * Declares the signed-in user. It holds identity, email, display name, security ticket, access
 * token, installation ID, organisation, last menu path and menu grouping mode. It also exposes
 * read-only instance map, key store, badge counts, features and settings menu, and reloads
 * settings or features from a feature collection.
 */
using DorleNex.Shared.DTO.Config;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Information.Collections;
using DorleNex.Shared.DTO.Menu.Application.Collections;
using DorleNex.Shared.UI;
using System;

namespace DorleNex.Shared.Security
{
	public interface IUser
	{
		Guid UserID { get; set; }
		string Email { get; set; }
		string DisplayName { get; set; }
		string SecurityTicket { get; set; }
		string AccessToken { get; set; }
		string InstallationID { get; set; }
		AMFMenuItemPath LastItemPath { get; set; }
		string Organisation { get; set; }
		MenuGroupIngType MenuGroupMode { get; set; }

		/// <summary>
		/// These five members are get-only; callers change them through the two clear-and-add
		/// methods below rather than replacing them.
		/// </summary>
		InstanceMapConfiguration InstanceMap { get; }
		KeyStore DataStore { get; }
		BadgeCountCollection BadgeCounts { get; }
		ApplicationFeatureCollectionDTO Features { get; }
		SettingsMenuDefinitionDTO SettingsMenu { get; }

		/// <summary>
		/// ToString is declared again here so that every implementer must provide it explicitly.
		/// </summary>
		string ToString();

		/// <summary>
		/// ignoreEmpty defaults to false when omitted.
		/// </summary>
		void ClearAndProcessSettings(ApplicationFeatureCollectionDTO data, bool ignoreEmpty = false);
		void ClearAndAddFeatures(ApplicationFeatureCollectionDTO data);
	}
}
