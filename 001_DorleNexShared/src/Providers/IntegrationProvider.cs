/*
 * Abstract base that leaves device information and the opening of external links to each platform
 * subclass.
 */
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.Interfaces;
using System;

namespace DorleNex.Shared.Providers
{
    public abstract class IntegrationProvider : IAMFProvider, IIntegrationProvider
    {
        #region IIntegrationProvider

        public abstract DeviceInfo DeviceInformation { get; }

        public abstract void OpenExternalLink(String url);

        #endregion
    }

}
