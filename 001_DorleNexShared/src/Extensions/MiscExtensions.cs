using System.IO;
using System.Text;

namespace DorleNex.Shared.Extensions
{
    public static class MiscExtensions
    {
        /// <summary>
        /// Decodes bytes to text, using UTF8 unless a byte-order mark says otherwise. Null or empty
        /// input gives an empty string.
        /// </summary>
        public static string AsString(this byte[] buffer)
        {
            //Make sure an input buffer is provided
            if (buffer == null)
                return "";

            //Start by looking for encoding information in this buffer
            //By default encoding is UTF8.
            var encoding = Encoding.UTF8;

            if (buffer == null || buffer.Length == 0)
                return "";

            // The UTF8 byte-order mark is three bytes, so the buffer needs at least three before
            // they are compared.
            if (buffer.Length > 2 && buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf)
            {
                encoding = Encoding.UTF8;
            }
            else if (buffer.Length > 1 && buffer[0] == 0xfe && buffer[1] == 0xff)
            {
                encoding = Encoding.Unicode;
            }
            else if (buffer.Length > 1 && buffer[0] == 0xfe && buffer[1] == 0xff)
            {
                encoding = Encoding.BigEndianUnicode;
            }

            //Now create apropriate StreamReader that will return the buffer as a string with correct encoding
            using (var stream = new MemoryStream())
            {
                stream.Write(buffer, 0, buffer.Length);
                // Rewind after writing, otherwise the reader starts at the end and returns
                // nothing.
                stream.Seek(0, SeekOrigin.Begin);
                // StreamReader still detects a byte-order mark itself, and the mark is not part of
                // the returned text.
                using (var reader = new StreamReader(stream, encoding))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
