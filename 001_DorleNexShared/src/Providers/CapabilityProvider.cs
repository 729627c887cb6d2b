/*
 * Reports the one function this build supports: speech to text.
 */
namespace DorleNex.Shared.Providers
{
    public class CapabilityProvider : ICapabilityProvider
    {
        public string[] GetSupportedFunctions()
        {
            return new[] {
                "SpeechToText"
            };
        }
    }
}
