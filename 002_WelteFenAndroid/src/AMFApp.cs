/*
 * Exposes one settable, app-wide Android dependency container through a static property.
 */
using WelteFen.Implementation.Dependencies;

namespace WelteFen
{
    public static class AMFApp
    {
        public static AndroidSimpleInjectorContainer Container { get; set; }
    }
}
