/*
 * Holds one openable instance of a menu item: its key, application key, URL, display name, default
 * flag and optional badge count. Collections look it up by InstanceKey, ignoring case.
 */
namespace DorleNex.Shared.DTO.Menu
{
    public class MenuItemInstanceDTO
    {
        public string InstanceKey { get; set; }
        public string ApplicationKey { get; set; }
        public string URL { get; set; }
        public bool IsDefault { get; set; }
        public string InstanceName { get; set; }
        public int? BadgeCount { get; set; }

        public MenuItemInstanceDTO()
        {
        }

        public MenuItemInstanceDTO(string Key)
        {
            InstanceKey = Key;
        }
    }
}
