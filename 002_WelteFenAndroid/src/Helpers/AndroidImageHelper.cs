/*
 * Turns image bytes that the shared ImageHelper looks up by key and color set into Android bitmaps
 * and drawables, and resizes bitmaps. ImageForKey does the lookup and decoding. The drawable
 * overloads wrap its result, and the sized overload first scales it with ScaleBitmap. Overloads
 * without a color set use ImageHelper.ColorSet.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using DorleNex.Shared.Resources;
using DorleNex.Shared.DTO.Enums ;

using DorleNex.Shared.Helpers;

namespace WelteFen.Helpers
{
    public class AndroidImageHelper
    {
        #region / Static Members /

        /// <summary>
        /// Size for tab images: 25 on any device that DeviceHelper does not report as Handset, and
        /// 50 on handsets.
        /// </summary>
        public static int TabImageSize
        {
            get
            {
                if (DeviceHelper.DeviceType != DeviceType.Handset)
                    return 25;
                else
                    return 50;
            }
        }

        /// <summary>
        /// Returns null for missing or empty bytes, so an empty array is never decoded; otherwise
        /// the whole array is decoded.
        /// </summary>
        public static Bitmap ImageForKey(string key, ImageSetColor colorSet)
        {
            var imageBytes = ImageHelper.ImageByteArrayForKey(key, colorSet);

            if (imageBytes == null) return null;
            if (imageBytes.Length == 0) return null;

            return BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
        }

        public static Bitmap ImageForKey(string key)
        {
            return AndroidImageHelper.ImageForKey(key, ImageHelper.ColorSet);
        }

        public static BitmapDrawable DrawableImageForKey(string key, ImageSetColor colorSet)
        {
            return new BitmapDrawable(AndroidImageHelper.ImageForKey(key, colorSet));
        }

        public static BitmapDrawable DrawableImageForKey(string key)
        {
            return DrawableImageForKey(key, ImageHelper.ColorSet);
        }

        /// <summary>
        /// Always uses the shared color set. A null bitmap skips scaling and is wrapped as it is.
        /// </summary>
        public static BitmapDrawable DrawableImageForKey(string key, int width, int height)
        {
            Bitmap img = ImageForKey(key);
            if (img != null)
                img = AndroidImageHelper.ScaleBitmap(img, width, height); 

            return new BitmapDrawable(img);
        }

        /// <summary>
        /// Fits the image inside a maxImageSize square and keeps its aspect ratio: 200x100 with 50
        /// gives ratio min(0.25, 0.5) = 0.25, so the result is 50x25. A 20x10 image with 50 gives
        /// ratio 2.5, so it is enlarged to 50x25.
        /// </summary>
        public static Bitmap ScaleDownBitmap(Bitmap originalImage, float maxImageSize, bool filter)
        {
            float ratio = Math.Min(maxImageSize / originalImage.Width, maxImageSize / originalImage.Height);
            int width = (int)Math.Round(ratio * originalImage.Width);
            int height = (int)Math.Round(ratio * originalImage.Height);

            return Bitmap.CreateScaledBitmap(originalImage, width, height, filter);
        }

        /// <summary>
        /// Stretches to exactly wantedWidth by wantedHeight with separate x and y factors, so the
        /// aspect ratio is not kept: 100x50 into 40x40 is drawn at scale 0.4 by 0.8 onto a new
        /// ARGB_8888 bitmap.
        /// </summary>
        public static Bitmap ScaleBitmap(Bitmap originalImage, int wantedWidth, int wantedHeight)
        {
            Bitmap output = Bitmap.CreateBitmap(wantedWidth, wantedHeight, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(output);

            Matrix scaleMatrix = new Matrix();
            scaleMatrix.SetScale((float)wantedWidth / originalImage.Width, (float)wantedHeight / originalImage.Height);

            canvas.DrawBitmap(originalImage, scaleMatrix, new Paint());

            return output;
        }

        #endregion
    }
}
