/*
 * Describes the current device. ToString lists every field except NotificationLink as
 * semicolon-separated name=value pairs, for example "DeviceID=a; DeviceName=b; DeviceType=Phone;
 * ...", with the enum written by its name.
 */
using DorleNex.Shared.DTO.Enums;

namespace DorleNex.Shared.DTO.Information
{
    public class DeviceInfo
    {
        public string DeviceID { get; set; }
        public string DeviceName { get; set; }
        public DeviceType DeviceType { get; set; }
        public string OSType { get; set; }
        public string OSVersion { get; set; }
        public string NotificationLink { get; set; }
        public override string ToString()
        {
            return string.Format("DeviceID={0}; DeviceName={1}; DeviceType={2}; OSType={3}; OSVersion={4}", DeviceID, DeviceName, DeviceType.ToString(), OSType, OSVersion);
        }
    }
}
