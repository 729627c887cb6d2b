/*
 * Reports whether the device has a network connection, using the cross-platform connectivity
 * plugin.
 */
using DorleNex.Shared.Interfaces.Network;
using Plugin.Connectivity;

namespace DorleNex.Shared.Network
{
    public class Connectivity : IConnectivity
    {
        public bool IsConnected()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }
}
