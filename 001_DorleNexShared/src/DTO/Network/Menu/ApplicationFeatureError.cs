/*
 * Records a failure tied to an instance, provider and service URL, with its message.
 */
namespace DorleNex.Shared.DTO.Network.Menu
{
    public class ApplicationFeatureError
    {
        public string InstanceId { get; set; }
        public string ProviderName { get; set; }
        public string ServiceUrl { get; set; }
        public string Message { get; set; }
    }
}
