using Xamarin.Forms;
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace DorleNex.Shared.Helpers
{
    public class GeneralHelper
    {
        #region Public Constructor
        public GeneralHelper()
        {
        }
        #endregion

        #region Public Properties
        public static Version AMFVersion
        {
            get
            {
                // Version of the assembly that contains this class, read from its full name.
                return new AssemblyName(typeof(GeneralHelper).GetTypeInfo().Assembly.FullName).Version;
            }
        }

        public static string AMFVersionString
        {
            get
            {
                return AMFVersion.ToString();
            }
        }
        #endregion

        #region Public Static Methods
        public static string StringFromBase64String(string data)
        {
            string Text = string.Empty;

            // Null or invalid base64 gives an empty string instead of an exception.
            try
            {
                // After UTF8 decoding only %3A is turned back into ':'. Other percent-escapes are
                // left as they are.
                var Bytes = Convert.FromBase64String(data);
                // Convert UTF8 Array to String.
                Text = Encoding.UTF8.GetString(Bytes, 0, Bytes.Length);

                //Need to ensure no extra random characters are sent through to the UI side and that they appear at
                //the provider level
                Text = Text.Replace("%3A", ":");
            }
            catch (Exception)
            {
            }
            return Text;
        }

        public static Uri UriFromBase64String(string data)
        {
            // An empty string from a failed decode makes the Uri constructor throw
            // UriFormatException.
            return new Uri(StringFromBase64String(data));
        }

        /// <summary>
        /// Test to see if the original string has any escape characters and remove them
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static string RemoveEscapeCharacters(string Data)
        {
            if (Data == null) return string.Empty;
            // Decodes every percent-escape, e.g. "a%20b" becomes "a b".
            return Uri.UnescapeDataString(Data);
        }

        public static string ConvertToBase64String(MemoryStream Data)
        {
            // ToArray copies the whole stream, whatever its current Position.
            return ConvertToBase64String(Data.ToArray());
        }

        public static string ConvertToBase64String(byte[] Data)
        {
            return Convert.ToBase64String(Data);
        }

        public static string ConvertToBase64String(string data)
        {
            // Null data throws from GetBytes.
            return ConvertToBase64String(Encoding.UTF8.GetBytes(data));
        }

        /// <summary>
        /// Test which platform we are running on and return the correct return value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="iOS"></param>
        /// <param name="android"></param>
        /// <param name="winPhone"></param>
        /// <returns></returns>
        public static T OnPlatform<T>(T iOS, T android, T winPhone)
        {
            // The Windows value is chosen only for the "WPF" platform name. Any other platform
            // gets default(T), e.g. null for reference types.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                case "WPF":
                    return winPhone;
                default:
                    return default(T);
            }
        }
        #endregion

    }
}
