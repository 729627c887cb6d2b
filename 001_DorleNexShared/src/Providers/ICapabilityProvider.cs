/*
 * Declares a provider that returns the supported function names as a string array.
 */
namespace DorleNex.Shared.Providers
{
	public interface ICapabilityProvider
	{
		string[] GetSupportedFunctions();
	}
}
