/*
 * Handler signature for a tap on a file system item's accessory.
 */
using DorleNex.Shared.Files;

namespace WelteFen.UI.Fragments 
{
    public delegate void AccessoryTappedDelegate(object sender, FileSystemItem item);
}
