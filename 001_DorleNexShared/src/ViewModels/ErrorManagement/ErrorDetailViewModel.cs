/*
 * Shows one error log entry on a detail page as read-only strings. Title, provider name, service
 * URL and message come straight from the wrapped entry, and the page title is fixed.
 */
namespace DorleNex.Shared.ViewModels.ErrorManagement
{
    using DorleNex.Shared.ErrorManagement;
    using DorleNex.Shared.ViewModels.Core;

    public class ErrorDetailViewModel : ViewModelBase
    {
        private readonly ErrorLogDetail m_Error;

        public string PageTitle
        {
            get
            {
                return "Error Detail";
            }
        }

        public string Title
        {
            get { return m_Error.Title; }
        }

        public string ProviderName
        {
            get { return m_Error.ProviderName; }
        }

        public string ServiceUrl
        {
            get { return m_Error.ServiceUrl; }
        }

        public string Message
        {
            get { return m_Error.Message; }
        }

        public ErrorDetailViewModel(ErrorLogDetail Error)
        {
            m_Error = Error;
            // A null entry is replaced with one whose fields are all empty strings, so the getters
            // never need a null check and a missing error shows as blank text.
            if (m_Error == null)
            {
                m_Error = new ErrorLogDetail()
                {
                    Title = string.Empty,
                    InstanceId = string.Empty,
                    ProviderName = string.Empty,
                    ServiceUrl = string.Empty,
                    Message = string.Empty
                };
            }
        }
    }
}
