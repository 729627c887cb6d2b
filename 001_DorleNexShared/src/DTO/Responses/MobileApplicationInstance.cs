/*
 * Describes an application instance by name, URL and database name, with free-form string
 * settings.
 */
using System.Collections.Generic;

namespace DorleNex.Shared.DTO.Responses
{    
    public class MobileApplicationInstance
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string DatabaseName { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
