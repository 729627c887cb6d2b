/*
 * Holds one error's title, message and source details. It converts implicitly from a menu feature
 * error, so such errors can be stored directly as log details.
 */
namespace DorleNex.Shared.ErrorManagement
{
    public class ErrorLogDetail
    {
        #region Public Implicit Conversion
        public static implicit operator ErrorLogDetail(DTO.Network.Menu.ApplicationFeatureError source)
        {
            // Title and Message both take the source Message. A null source throws
            // NullReferenceException on the first member read.
            return new ErrorLogDetail
                                      {
                                          Title = source.Message,
                                          Message = source.Message,
                                          InstanceId = source.InstanceId,
                                          ProviderName = source.ProviderName,
                                          ServiceUrl = source.ServiceUrl
                                      };
        }
        #endregion

        #region Public Properties
        public string InstanceId { get; set; }
        public string ProviderName { get; set; }
        public string ServiceUrl { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        #endregion
    }
}
