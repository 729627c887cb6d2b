/*
 * Describes a mobile user's menu setup as named application groups. Each group has an icon name or
 * URL, its application instances and string settings, and there are also settings for the
 * configuration as a whole.
 */
using System.Collections.Generic;

namespace DorleNex.Shared.DTO.Responses
{
    public class MobileUserConfiguration
    {
        public List<MobileApplicationGroup> ApplicationGroups { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }

    public class MobileApplicationGroup
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string IconName { get; set; }
        public string IconUrl { get; set; }
        public List<MobileApplicationInstance> Instances { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
