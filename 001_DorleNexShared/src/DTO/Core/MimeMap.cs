/*
 * Pairs a mime type with its file extensions, and maps a mime type string to an image output
 * format by substring match.
 */
namespace DorleNex.Shared.DTO.Core
{
    using System.Collections.Generic;
    using DorleNex.Shared.DTO.Enums;

    //! MimeMap
    /*!
     Maps a mime type to its list of file extensions
     */
    public class MimeMap
    {
        public MimeMap()
        {
            this.MimeType = string.Empty;
            this.Extensions = new List<string>();
        }
        public MimeMap(string MimeType, string[] Extensions)
        {
            // The array is copied into a new list, so later changes to the array leave Extensions
            // unchanged; a null array throws.
            this.MimeType = MimeType;
            this.Extensions = new List<string>(Extensions);
        }
        public string MimeType { get; set; }
        public List<string> Extensions { get; set; }

        public static ImageConversionOutputFormat ConvertMimeTypeToFormat(string MimeType)
        {
            // The match is case-insensitive and by substring: "image/PNG" gives PNG, while
            // "image/jpg" or "image/jpeg" gives JPEG.
            if (MimeType.ToLower().Contains("png"))
            {
                return ImageConversionOutputFormat.PNG;
            }
            else if (MimeType.ToLower().Contains("jpeg") || MimeType.ToLower().Contains("jpg"))
            {
                return ImageConversionOutputFormat.JPEG;
            }

            // Any other type, e.g. "image/gif", falls back to PNG; a null MimeType throws at
            // ToLower.
            return ImageConversionOutputFormat.PNG;
        }
    }
}
