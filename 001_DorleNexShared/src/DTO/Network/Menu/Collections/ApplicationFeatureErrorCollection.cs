/*
 * Holds a plain list of feature errors, adding nothing to Collection.
 */
using System.Collections.ObjectModel;

namespace DorleNex.Shared.DTO.Network.Menu.Collections
{
    public class ApplicationFeatureErrorCollection : Collection<ApplicationFeatureError>
    {
    }
}
