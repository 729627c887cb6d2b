/*
 * A lazily created shared instance maps the current operation mode to web service and identity
 * server addresses taken from resources. ChangeMode stores the mode, and each address property
 * reads it again on every access. A mode change therefore shows up on the next read without
 * rebuilding anything.
 */
using System;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.Resources;

namespace DorleNex.Shared.Network
{
    public class ConnectionStrings : IConnectionStrings
    {
        private static ConnectionStrings _instance;
        /// <summary>
        /// The public setter has the same effect as calling ChangeMode.
        /// </summary>
        public OperationMode CurrentMode { get; set; }

        /// <summary>
        /// The instance is created on first access, and the private constructor leaves this as the
        /// only way to get one.
        /// </summary>
        public static ConnectionStrings Current
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new ConnectionStrings();
                }
                return _instance;
            }
        }
        public Uri WebServiceUri
        {
            get
            {
                // A new Uri is built on each read, and any mode not listed falls back to the live
                // address.
                switch (GetCurrentMode())
                {
                    case OperationMode.Live:
                        return new Uri(Resource.LiveWebService);
                    case OperationMode.PreProd:
                        return new Uri(Resource.PreProdWebService);
                    case OperationMode.Demo:
                        return new Uri(Resource.DemoWebService);
                    case OperationMode.Staging:
                        return new Uri(Resource.StagingWebService);
                    default:
                        return new Uri(Resource.LiveWebService);
                }
            }
        }
        public Uri IdentityServerUri
        {
            get
            {
                // This mirrors the web service switch, so both addresses come from the same mode.
                switch (GetCurrentMode())
                {
                    case OperationMode.Live:
                        return new Uri(Resource.LiveIdentity);
                    case OperationMode.PreProd:
                        return new Uri(Resource.PreProdIdentity);
                    case OperationMode.Demo:
                        return new Uri(Resource.DemoIdentity);
                    case OperationMode.Staging:
                        return new Uri(Resource.StagingIdentity);
                    default:
                        return new Uri(Resource.LiveIdentity);
                }
            }
        }

        private ConnectionStrings()
        {

        }

        public void ChangeMode(OperationMode mode)
        {
            CurrentMode = mode;
        }

        public OperationMode GetCurrentMode()
        {
            return CurrentMode;
        }
    }
}
