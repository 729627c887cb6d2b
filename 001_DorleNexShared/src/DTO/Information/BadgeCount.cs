/*
 * Pairs a badge key and an optional count with the instance the count belongs to.
 */
using DorleNex.Shared.DTO.Menu.Application;

namespace DorleNex.Shared.DTO.Information
{   
    public class BadgeCount
    {
        public string Key { get; set; }
        public int? Count { get; set; }
        public InstanceDTO Instance { get; set; }     
    }
}
