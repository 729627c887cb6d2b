/*
 * Defines a resources-updated callback that receives only the sender.
 */
namespace DorleNex.Shared.Resources
{
	public delegate void ResourcesUpdatedDelegete(object sender);
}
