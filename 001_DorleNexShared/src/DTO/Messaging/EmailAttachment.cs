/*
 * Describes an email attachment as a stream with a MIME type and file name. The four-argument
 * constructor chains to the three-argument one and then sets OriginalPath.
 */
using System.IO;

namespace DorleNex.Shared.DTO.Messaging
{
    public class EmailAttachment
	{
		public EmailAttachment ()
		{
		}

		public EmailAttachment(Stream data, string mimeType, string filename) : this()
		{
			this.Data = data;
			this.MimeType = mimeType;
			this.Filename = filename;
		}

        public EmailAttachment(Stream data, string mimeType, string fileName, string originalPath) : this(data, mimeType, fileName)
        {
            OriginalPath = originalPath;
        }

        /// <summary>
        /// Stores the stream reference as given.
        /// </summary>
        public Stream Data { get; set; }
		public string MimeType { get; set; }
		public string Filename { get; set; }
        public string OriginalPath { get; set; }
	}
}
