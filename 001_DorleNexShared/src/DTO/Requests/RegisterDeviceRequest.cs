/*
 * Carries device registration details: identity, operating system, notification link, user, and
 * screen size and scale.
 */
namespace DorleNex.Shared.DTO.Requests
{
    public class RegisterDeviceRequest
    {
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        /// <summary>
        /// This is a string here, while DeviceInfo uses an enum, so callers convert it.
        /// </summary>
        public string DeviceType { get; set; }
        public string OperatingSystem { get; set; }
        public string OperatingSystemVersion { get; set; }
        public string NotificationLink { get; set; }
        public string UserId { get; set; }
        public double ScreenX { get; set; }
        public double ScreenY { get; set; }
        public double ScreenScale { get; set; }
    }
}
