/*
 * Encodes a Bitmap to PNG or JPEG bytes chosen by MIME type, and scales a Bitmap to a requested
 * size while keeping its own landscape or portrait orientation.
 */
using Android.Graphics;
using DorleNex.Shared.DTO.Core;
using DorleNex.Shared.DTO.Enums;

public static class BitmapExtensions
{
    public static byte[] ConvertToFormat(this Bitmap image, string mimeType, float compression) 
    {
        byte[] buffer = null;

        using (var stream = new System.IO.MemoryStream())
        {
            // A format that is neither PNG nor JPG writes nothing, so an empty array is returned.
            switch (MimeMap.ConvertMimeTypeToFormat(mimeType))
            {
                case ImageConversionOutputFormat.PNG:
                    image.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    break;
                case ImageConversionOutputFormat.JPG:
                    image.Compress(Bitmap.CompressFormat.Jpeg, (int)compression, stream);
                    break;
            }

            buffer = stream.ToArray();
        }

        return buffer;
    }

    public static Bitmap ToNewImage(this Bitmap image, System.Drawing.SizeF newSize)
    {
        // Orientation is 0 for landscape and 1 otherwise, so a 4000x3000 image asked for 600x800
        // is scaled to 800x600.
        var originalOrientation = image.Width > image.Height ? 0 : 1;
        var requestedOrientation = newSize.Width > newSize.Height ? 0 : 1;
        float width = originalOrientation == requestedOrientation ? newSize.Width : newSize.Height;
        float height = originalOrientation == requestedOrientation ? newSize.Height : newSize.Width;

        return Bitmap.CreateScaledBitmap(image, (int)width, (int)height, false);
    }
}
