// Stand-in for Microsoft.AppCenter (Analytics, Crashes): writes what it is told to standard error.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// The secret is ignored and nothing is sent, unlike the real SDK, which starts reporting.
        /// </summary>
        public static void Start(string appSecret, params Type[] services) =>
            Console.Error.WriteLine("AppCenter: started " + string.Join(", ", services.Select(s => s.Name)));
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            Console.Error.WriteLine("AppCenter: error " + exception.GetType().Name + ": " + exception.Message + " "
                + string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value)));
    }
}
