/*
 * Maps image keys to image file names and opens the matching image as a stream or a byte array.
 * The key-to-file table is built on first read of ImageList and dropped whenever ColorSet changes,
 * so the next read builds it again. When the table gives no file for a key, ImageStreamForKey asks
 * the ResourceLocater for a stream. If that finds nothing, it registers a download request and
 * falls back to the table's default entry. The chosen file name gets a "gray." or "white." prefix
 * and is opened through ResourceHelper, and ImageByteArrayForKey copies that stream into memory.
 */
using System;
using System.Linq;
using System.IO;

namespace DorleNex.Shared.Resources
{
    public class ImageHelper
    {
        /// <summary>
        /// Holds key names. FileIcon, FolderIcon and the feature keys other than kSettings are
        /// added with Add in ImageList, and kSettings is passed to AddIcon there.
        /// </summary>
        public class Constants
        {
            public class FileConstants
            {
                public const string FileIcon = "file1";
                public const string FolderIcon = "folder-close";
            }

            public class FeatureConstants
            {
                public const string kHomeImage = "home";
                public const string kFilesImage = "foldr1-user";
                public const string kSettings = "cog-narrow";
            }
        }

		/// <summary>
		/// Serves as the table's DefaultValue and as its first entry, and ImageByteArrayForKey uses
		/// it in place of a blank key.
		/// </summary>
		public const string DefaultIcon = "home";
        static Data.Collections.ImageItemCollection m_ImageList;
        static ImageSetColor m_ColorSet;

        public static ImageSetColor ColorSet
        {
            get { return m_ColorSet; }
            // Only a different value drops the cached table, so ImageList rebuilds it on the next
            // read. Assigning the same value keeps the table.
            set
            {
                if (m_ColorSet != value)
                {
                    m_ColorSet = value;
                    m_ImageList = null;
                }
            }
        }

        static public Data.Collections.ImageItemCollection ImageList {
			get
			{
                if (m_ImageList == null)
				{
                    m_ImageList = new Data.Collections.ImageItemCollection();
					m_ImageList.DefaultValue = ImageHelper.DefaultIcon;

					// Each Add pairs a key with its file name without the colour prefix;
					// ImageStreamForKey adds that prefix later.
					m_ImageList.Add(ImageHelper.DefaultIcon, "home@2x.png");
					m_ImageList.Add("addressbook-01", "addressbook-01@2x.png");
					m_ImageList.Add("addressbook-02", "addressbook-02@2x.png");
					m_ImageList.Add("avatar-1", "avatar-1@2x.png");
					m_ImageList.Add("calendar-selected", "calendar-selected@2x.png");
					m_ImageList.Add("document-3", "document-3@2x.png");
					m_ImageList.Add("edit-ok", "edit-ok@2x.png");
					m_ImageList.Add("face-sick", "face-sick@2x.png");
					m_ImageList.Add("file1-add", "file1-add@2x.png");
					m_ImageList.Add("folders", "folders@2x.png");
					m_ImageList.Add("oxp-avatar-01", "oxp-avatar-01@2x.png");
					m_ImageList.Add("oxp-calendar", "oxp-calendar@2x.png");
					m_ImageList.Add("rss", "rss@2x.png");
					m_ImageList.Add("shopping-list", "shopping-list@2x.png");
					m_ImageList.Add("user-apply", "user-apply@2x.png");
					m_ImageList.Add("unordered-list", "unordered-list@2x.png");
					m_ImageList.Add("db2-apply", "db2-apply@2x.png");
					m_ImageList.Add("db2-time", "db2-time@2x.png");
                    m_ImageList.Add("file1", "file1@2x.png");
					m_ImageList.Add("folder-close", "folder-close@2x.png");
					m_ImageList.Add("foldr1-user", "foldr1-user@2x.png");
					m_ImageList.Add("inbox", "inbox@2x.png");

					m_ImageList.AddIcon("fire1");
					m_ImageList.AddIcon("med-blood2");
					m_ImageList.AddIcon("thermo");
					m_ImageList.AddIcon("wifi1");
					m_ImageList.AddIcon("wifi2");
                    m_ImageList.AddIcon("cog-narrow");
                }

                return m_ImageList;
            }
        }

        /// <summary>
        /// Returns a stream of the image preference for "aKey"
        /// </summary>
        /// <returns>The image for key.</returns>
        /// <param name="aKey">A key.</param>
        /// <param name="SetColor">Set color of image requested</param>
        public static Stream ImageStreamForKey(String aKey, ImageSetColor SetColor)
        {
            var imagefile = ImageList[aKey];

            // This branch runs only when the table gives null or whitespace for the key and a
            // locater is set. In every other case the table value goes straight to the prefixing
            // step below.
            if (String.IsNullOrWhiteSpace(imagefile) && ResourceLocater.IsSet)
            {
                // not in the built-in list, try to find it through the resource locater
                var foundIconStream = ResourceLocater.SharedInstance.FindImageWithKey(aKey, SetColor);
                // A found stream is returned as it is, without the colour prefix and without going
                // through ResourceHelper. A zero-length stream counts as not found.
                if ((foundIconStream != null) && (foundIconStream.Length > 0)) return foundIconStream;
                // if the icon is not available yet, schedule it for download and use the default icon this time
                var iconRequest = new Data.IconRequest();
                iconRequest.IconKey = aKey;
                iconRequest.ColorSet = SetColor;
                ResourceLocater.SharedInstance.RegisterIconForDownload(iconRequest);
                // Falls back to the default file, so the caller still gets an image while the
                // download is pending.
                imagefile = ImageList.DefaultValue;
            }

            var setString = (SetColor == ImageSetColor.Gray) ? "gray." : "white.";
            string fileName = setString + imagefile;
            return ResourceHelper.ImageAsStream(fileName);
        }

		/// <summary>
		/// Returns a stream of the image preference for "aKey"
		/// </summary>
		/// <returns>The image for key.</returns>
		/// <param name="aKey">A key.</param>
		public static Stream ImageStreamForKey(String aKey)
		{
			return ImageStreamForKey(aKey, ImageHelper.ColorSet);
		}

		public static byte[] ImageByteArrayForKey(String key, ImageSetColor setColor)
		{
			string aKey = key;
			// A null, empty or whitespace key is replaced by DefaultIcon before the lookup.
			if (String.IsNullOrWhiteSpace(aKey))
			{
				aKey = ImageHelper.DefaultIcon;
			}

			// The using declaration disposes the source stream only after the copy, when the
			// method returns. A null stream gives null, not an empty array.
			using var stream = ImageStreamForKey(aKey, setColor);
			if (stream == null)
			{
				return null;
			}

			MemoryStream ms = new MemoryStream();
			CopyStream(stream, ms);
			return ms.ToArray();
		}

		public static byte[] ImageByteArrayForKey(String aKey)
		{
			return ImageByteArrayForKey(aKey, ImageHelper.ColorSet);
		}

        private static void CopyStream(System.IO.Stream input, System.IO.Stream output)
        {
            // Copies in 32 KB chunks until Read returns 0. ToArray copies the whole buffer, so the
            // output position doesn't need resetting.
            byte[] buffer = new byte[32768];
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }
    }
}
