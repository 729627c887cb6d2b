/*
 * Builds a usage-log entry for an event on a menu item. It records the app version, event name,
 * device id, UTC time, and a payload holding the item key plus identifying tags.
 */
using System;
using System.Collections.Generic;
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.UI;

namespace DorleNex.Shared.DTO.Requests
{    
    public class LogApplicationUsageDTO
    {
        public string AppVersion { get; set; }
        public string Event { get; set; }
        public string DeviceId { get; set; }
        public PayloadDTO Payload { get; set; }        
        public DateTime Time { get; set; }

        public LogApplicationUsageDTO(AMFMenuInstanceContentItem menuItem, DeviceInfo device, string eventName)
        {
            AppVersion = GeneralHelper.AMFVersionString;
            Event = eventName;
            // When device is null the entry is still created, with a null DeviceId.
            DeviceId = device?.DeviceID;
            // UTC is used so the time does not depend on the device's time zone.
            Time = DateTime.UtcNow;
            // The "Application" tag is always present.
            Payload = new PayloadDTO()
            {
                Key = menuItem.Identity,
                Tags = new List<TagDTO>()
                {
                    new TagDTO()
                    {
                        Name="Application",
                        Key = menuItem.ApplicationID
                    }
                }
            };

            // The "Instance" tag is added only for a non-empty InstanceID. An empty id gives one
            // tag and "x" gives two.
            if (!string.IsNullOrEmpty(menuItem.InstanceID))
                Payload.Tags.Add(new TagDTO()
                {
                    Name = "Instance",
                    Key = menuItem.InstanceID                    
                });
        }
    }

    public class PayloadDTO
    {
        public string Key { get; set; }
        public List<TagDTO> Tags { get; set; }
    } 

    /// <summary>
    /// Name says which kind of key the tag holds, for example "Application" or "Instance".
    /// </summary>
    public class TagDTO
    {
        public string Name { get; set; }
        public string Key { get; set; }
    }
}
