/*
 * Exposes the current OperationMode, a device identity string, and a mode setter.
 */
using DorleNex.Shared.DTO.Enums;

namespace DorleNex.Shared.Control
{
    public interface IDeviceControl
    {
        OperationMode Mode { get; }
        string DeviceIdentity { get; }
        void SetOperationMode(OperationMode mode);
    }
}
