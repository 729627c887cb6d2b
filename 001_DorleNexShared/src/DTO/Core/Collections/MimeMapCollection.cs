/*
 * Maps file extensions to MIME types and back, with a lazily built shared table of common types.
 * Lookups scan the entries in insertion order and return the first match. An unknown extension
 * falls back to application/octet-stream, and an unknown MIME type to an empty list.
 */
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;

#endregion

namespace DorleNex.Shared.DTO.Core.Collections
{
    public class MimeMapCollection : Collection<MimeMap>
    {
        private static MimeMapCollection m_StandardTypes;

        /// <summary>
        /// The extension is lowercased and compared exactly against each map's list, which in the
        /// standard table holds lowercase names without a leading dot. So "JPG" becomes "jpg" and
        /// returns image/jpeg, while ".jpg" matches nothing and gets the fallback.
        /// </summary>
        public string FindMimeType(string Extension)
        {
            foreach (MimeMap t in Items)
            {
                if (t.Extensions.Contains(Extension.ToLower()))
                    return t.MimeType;
            }
            return "application/octet-stream";
        }

        /// <summary>
        /// MIME types compare case-insensitively, so "IMAGE/PNG" finds the png entry; the result is
        /// that map's Extensions list as stored.
        /// </summary>
        public List<string> FindExtensions(string MimeType)
        {
            foreach (MimeMap t in Items)
            {
                if (t.MimeType.ToLower().Equals(MimeType.ToLower()))
                    return t.Extensions;
            }
            return new List<string>();
        }

        /// <summary>
        /// Built once on first access and kept for the process. Entry order is the search order, so
        /// where two entries could match the same value the earlier one answers.
        /// </summary>
        public static MimeMapCollection StandardMimeTypes
        {
            get
            {
                if (m_StandardTypes == null)
                {
                    m_StandardTypes = new MimeMapCollection();
                    m_StandardTypes.Add(new MimeMap("image/jpeg", new[] { "jpg", "jpeg" }));
                    m_StandardTypes.Add(new MimeMap("image/png", new[] { "png" }));
                    m_StandardTypes.Add(new MimeMap("application/pdf", new[] { "pdf" }));
                    m_StandardTypes.Add(new MimeMap("application/rtf", new[] { "rtf" }));
                    m_StandardTypes.Add(new MimeMap("application/x-excel", new[] { "xls", "xlsx" }));
                    m_StandardTypes.Add(new MimeMap("application/msword", new[] { "doc", "docx" }));
                    m_StandardTypes.Add(new MimeMap("application/powerpoint", new[] { "ppt", "pptx" }));
                    m_StandardTypes.Add(new MimeMap("image/gif", new[] { "gif" }));
                    m_StandardTypes.Add(new MimeMap("image/tiff", new[] { "tiff", "tif" }));
                    m_StandardTypes.Add(new MimeMap("image/bmp", new[] { "bmp" }));
                    m_StandardTypes.Add(new MimeMap("text/html", new[] { "htm", "html", "shtml" }));
                    m_StandardTypes.Add(new MimeMap("text/javascript", new[] { "js" }));
                    m_StandardTypes.Add(new MimeMap("text/plain", new[] { "txt" }));
                    m_StandardTypes.Add(new MimeMap("text/csv", new[] { "csv" }));
                    m_StandardTypes.Add(new MimeMap("text/css", new[] { "css" }));
                    m_StandardTypes.Add(new MimeMap("text/sgml", new[] { "sgml" }));
                    m_StandardTypes.Add(new MimeMap("audio/wav", new[] { "wav" }));
                    m_StandardTypes.Add(new MimeMap("audio/mpeg3", new[] { "mp3" }));
                    m_StandardTypes.Add(new MimeMap("audio/midi", new[] { "mid" }));
                    m_StandardTypes.Add(new MimeMap("video/quicktime", new[] { "qt", "mov" }));
                    m_StandardTypes.Add(new MimeMap("audio/midi", new[] { "mid" }));
                    m_StandardTypes.Add(new MimeMap("video/avi", new[] { "avi" }));
                    m_StandardTypes.Add(new MimeMap("video/mpeg", new[] { "mpg" }));
                    m_StandardTypes.Add(new MimeMap("application/x-compressed", new[] { "gz", "tgz" }));
                }
                return m_StandardTypes;
            }
        }
    }
}
