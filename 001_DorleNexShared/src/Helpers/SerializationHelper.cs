using System.IO;
using System.Xml.Serialization;

namespace DorleNex.Shared.Helpers
{
    public class SerializationHelper
    {
        #region Public Static Methods
        /// <summary>
        /// Serialize an object instance into an XML string.
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static string SerializeObject(object Data)
        {
            // This uses the runtime type, not the declared one, so subclasses serialize with their
            // own members. A null Data throws here.
            XmlSerializer Serializer = new XmlSerializer(Data.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                Serializer.Serialize(textWriter, Data);
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Deserialize an XML string into an typed instance of the object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static T Deserialize<T>(string Data)
        {
            // XmlSerializer throws InvalidOperationException on malformed XML or on a root element
            // that does not match T.
            XmlSerializer Serializer = new XmlSerializer(typeof(T));
            using (StringReader textReader = new StringReader(Data))
            {
                return (T)Serializer.Deserialize(textReader);
            }
        }
        #endregion
    }
}
