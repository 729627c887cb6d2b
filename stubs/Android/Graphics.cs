// Stand-in for Mono.Android's Android.Graphics and Android.Media: colours, bitmaps through ImageSharp, EXIF, audio routing (see README).
using System;
using System.IO;
using System.Threading.Tasks;
using AndroidHost;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int m_Argb;

        public Color(int argb) => m_Argb = argb;

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Gray => new Color(unchecked((int)0xFF888888));
        public static Color Transparent => new Color(0);
        public static Color AliceBlue => new Color(unchecked((int)0xFFF0F8FF));

        public static Color Argb(int alpha, int red, int green, int blue) => new Color(alpha << 24 | red << 16 | green << 8 | blue);

        public static implicit operator int(Color color) => color.m_Argb;
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(Image<Rgba32> image) => Image = image;

        internal Image<Rgba32> Image { get; }

        public int Width => Image.Width;
        public int Height => Image.Height;

        public enum Config { Argb8888 }

        public enum CompressFormat { Jpeg, Png }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (format == CompressFormat.Png)
                Image.SaveAsPng(stream);
            else
                Image.SaveAsJpeg(stream, new JpegEncoder { Quality = Math.Max(1, Math.Min(quality, 100)) });
            // Returns true after any write that does not throw; the quality is clamped to 1
            // through 100 and is ignored for PNG.
            return true;
        }

        public void Recycle() => Image.Dispose();

        protected override void Dispose(bool disposing) => Image.Dispose();

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new Image<Rgba32>(width, height));

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.Image.Clone(x => x.Resize(dstWidth, dstHeight, filter ? KnownResamplers.Bicubic : KnownResamplers.NearestNeighbor)));

        // A part of the source, transformed by the matrix.
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) =>
            new Bitmap(source.Image.Clone(c =>
            {
                c.Crop(new Rectangle(x, y, width, height));
                m?.Apply(c, filter);
            }));
    }

    public class Matrix : Java.Lang.Object
    {
        float m_ScaleX = 1, m_ScaleY = 1, m_Degrees;

        public void SetScale(float sx, float sy)
        {
            m_ScaleX = sx;
            m_ScaleY = sy;
            m_Degrees = 0;
        }

        public bool PreRotate(float degrees)
        {
            m_Degrees += degrees;
            return true;
        }

        // Rotation first (it is a pre-rotation), then the scale.
        internal void Apply(IImageProcessingContext image, bool filter)
        {
            if (m_Degrees % 360 != 0)
                image.Rotate(m_Degrees);
            var size = image.GetCurrentSize();
            if (m_ScaleX != 1 || m_ScaleY != 1)
                image.Resize(Math.Max(1, (int)Math.Round(size.Width * m_ScaleX)), Math.Max(1, (int)Math.Round(size.Height * m_ScaleY)),
                    filter ? KnownResamplers.Bicubic : KnownResamplers.NearestNeighbor);
        }
    }

    public class Paint : Java.Lang.Object
    {
    }

    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap m_Bitmap;

        public Canvas(Bitmap bitmap) => m_Bitmap = bitmap;

        public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint)
        {
            // The paint is ignored in this stub and the matrix is always applied with bicubic
            // resampling; on Android the paint decides, among other things, whether the bitmap is
            // filtered.
            using (var drawn = bitmap.Image.Clone(c => matrix?.Apply(c, true)))
                m_Bitmap.Image.Mutate(c => c.DrawImage(drawn, new Point(0, 0), 1f));
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        // Null when the bytes are no image, as on Android.
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            try { return new Bitmap(SixLabors.ImageSharp.Image.Load<Rgba32>(data.AsSpan(offset, length))); }
            catch (Exception) { return null; }
        }

        // With InJustDecodeBounds only the size is read; InSampleSize (a power of two) shrinks the image.
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            try
            {
                if (opts?.InJustDecodeBounds == true)
                {
                    var info = SixLabors.ImageSharp.Image.Identify(pathName);
                    opts.OutWidth = info?.Width ?? -1;
                    opts.OutHeight = info?.Height ?? -1;
                    return null;
                }
                var image = SixLabors.ImageSharp.Image.Load<Rgba32>(pathName);
                var sample = 1;
                while (sample * 2 <= (opts?.InSampleSize ?? 1))
                    sample *= 2;
                if (sample > 1)
                    image.Mutate(x => x.Resize(Math.Max(1, image.Width / sample), Math.Max(1, image.Height / sample)));
                if (opts != null)
                {
                    opts.OutWidth = image.Width;
                    opts.OutHeight = image.Height;
                }
                return new Bitmap(image);
            }
            catch (Exception)
            {
                if (opts != null)
                    opts.OutWidth = opts.OutHeight = -1;
                return null;
            }
        }

        public static Task<Bitmap> DecodeFileAsync(string pathName, Options opts) => Ui.Track(() => DecodeFile(pathName, opts));
    }
}

namespace Android.Graphics.Drawables
{
    public class BitmapDrawable : Java.Lang.Object
    {
        public BitmapDrawable(Bitmap bitmap) => Bitmap = bitmap;

        public Bitmap Bitmap { get; }
    }
}

namespace Android.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        readonly ExifProfile m_Exif;

        public ExifInterface(string filename)
        {
            try { m_Exif = SixLabors.ImageSharp.Image.Identify(filename)?.Metadata.ExifProfile; }
            catch (Exception) { }
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            // Only the orientation tag is read in this stub; any other tag gives the default,
            // whereas Android reads every tag present in the EXIF data.
            var orientation = tag == TagOrientation ? m_Exif?.GetValue(ExifTag.Orientation) : null;
            return orientation == null ? defaultValue : orientation.Value;
        }
    }

    // The phone has no Bluetooth headset: SCO stays off.
    public class AudioManager : Java.Lang.Object
    {
        internal static readonly AudioManager Instance = new AudioManager();

        public bool BluetoothScoOn { get; set; }

        public void StartBluetoothSco() => Host.Log("I", "AudioManager", "startBluetoothSco: no headset");

        public void StopBluetoothSco() { }
    }
}
