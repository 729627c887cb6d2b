using System.Threading.Tasks;
using Android.Graphics;
using Android.Media;
using DorleNex.Shared.DTO.Imaging;

namespace WelteFen
{
    public static class ImageHelpers
    {
        /// <summary>
        /// Decodes the file with the caller's options and re-encodes it as the request's first MIME
        /// type, so MimeTypes must hold at least one entry.
        /// </summary>
        public static async Task<ImageResult> LoadBitmapAsync(string filename, BitmapFactory.Options options, ImageRequest request)
        {
            Bitmap image = null;

            try
            {
                image = await BitmapFactory.DecodeFileAsync(filename, options);

                var result = new ImageResult
                {
                    Data = image.ConvertToFormat(request.MimeTypes[0], request.Compresssion),
                    Name = string.Empty,
                    MimeType = request.MimeTypes[0],
                };
                result.Length = result.Data.Length;
                return result;
            }
            finally
            {
                // The image stays null if decoding threw, so the null checks guard the cleanup;
                // Recycle frees the native pixels before the handle is disposed.
                image?.Recycle();
                image?.Dispose();

                // force collection in native android memory.  it was grabbing memory too fast for GC to release memory in time.
                System.GC.Collect();
            }
        }

        public static async Task<ImageResult> RotateAndLoadBitmapAsync(string filename, BitmapFactory.Options options, ImageRequest request)
        {
            Bitmap image = null;
            Bitmap rotatedImage = null;
            Matrix mtx = null;

            try
            {
                image = await BitmapFactory.DecodeFileAsync(filename, options);

                mtx = new Matrix();
                mtx.PreRotate(90);
                // This creates a second bitmap, so the source and the rotated copy are both
                // recycled below.
                rotatedImage = Bitmap.CreateBitmap(image, 0, 0, image.Width, image.Height, mtx, false);

                mtx.Dispose();
                var result = new ImageResult
                {
                    Data = rotatedImage.ConvertToFormat(request.MimeTypes[0], request.Compresssion),
                    Name = string.Empty,
                    MimeType = request.MimeTypes[0]
                };
                result.Length = result.Data.Length;
                return result;
            }
            finally
            {
                image?.Recycle();
                image?.Dispose();
                rotatedImage?.Recycle();
                rotatedImage?.Dispose();
                mtx?.Dispose();

                // force collection in native android memory.  it was grabbing memory too fast for GC to release memory in time.
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Returns a power of two. For example, a 4000x3000 image with a 1000x750 request halves to
        /// 2000x1500; the loop steps 1→2→4 and stops at 500, giving 4.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            const int iScaleFactor = 1;
            int iInSampleSize = iScaleFactor;

            // Raw height and width of image
            var height = options.OutHeight;
            var width = options.OutWidth;

            if (height <= reqHeight && width <= reqWidth)
            {
                return iInSampleSize;
            }

            var halfHeight = height / 2;
            var halfWidth = width / 2;

            // Calculate the largest inSampleSize value that is a power of 2 and keeps both
            // height and width larger than the requested height and width.
            while ((halfHeight / iInSampleSize) >= reqHeight &&
                   (halfWidth / iInSampleSize) >= reqWidth)
            {
                iInSampleSize *= 2;
            }

            return iInSampleSize;
        }

        public static bool IsPortrait(string filename)
        {
            // EXIF orientation 6 marks a quarter-turn clockwise; a missing tag reads as 0, so the
            // result is false.
            return (new ExifInterface(filename).GetAttributeInt(ExifInterface.TagOrientation, 0) == 6);
        }
    }
}
