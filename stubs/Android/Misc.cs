// Stand-in for Mono.Android's Android.OS, Util, Net, Text, Manifest and Resource, and AndroidX.Core.Content (see README).
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Runtime;
using AndroidHost;

namespace Android.OS
{
    public interface IParcelable : IJavaObject
    {
    }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public void PutInt(string key, int value) => m_Values[key] = value;
    }

    public class FileUriExposedException : Java.Lang.RuntimeException
    {
        public FileUriExposedException(string message) : base(message) { }
    }

    public enum BuildVersionCodes { Gingerbread = 9, Kitkat = 19, Lollipop = 21, M = 23, Q = 29 }

    // The phone runs Android 10.
    public static class Build
    {
        /// <summary>
        /// A fixed model name, where Android reports the device's own.
        /// </summary>
        public static string Model => "WelteFen Phone";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
            public static string Sdk => "29";
            public static string Release => "10";
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject
    {
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density => Android.Content.Res.Resources.Density;
        /// <summary>
        /// Fixed at 720 by 1280 pixels, where Android reports the real display size.
        /// </summary>
        public int WidthPixels => 720;
        public int HeightPixels => 1280;
    }

    // Writes to the device log, not the screen.
    public static class Log
    {
        /// <summary>
        /// Both methods return 0 here, where Android's Log returns the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg)
        {
            Host.Log("D", tag, msg);
            return 0;
        }

        public static int Info(string tag, string msg)
        {
            Host.Log("I", tag, msg);
            return 0;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string m_Text;

        Uri(string text) => m_Text = text;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public override string ToString() => m_Text;
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { ClassText = 0x1, TextVariationPassword = 0x80 }

    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public static class Html
    {
        sealed class Spanned : Java.Lang.Object, ISpanned
        {
            readonly string m_Text;

            public Spanned(string text) => m_Text = text;

            public override string ToString() => m_Text;
        }

        // The text of the HTML: line breaks kept, tags dropped, entities decoded.
        public static ISpanned FromHtml(string source)
        {
            var text = Regex.Replace(source ?? "", @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
            // Gives plain text with no style spans, where Android's Html keeps the formatting as
            // spans.
            return new Spanned(WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")).Trim());
        }
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod : IJavaObject
    {
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string SendSms = "android.permission.SEND_SMS";
            public const string WriteSms = "android.permission.WRITE_SMS";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
        }
    }

    // The framework resources the app names, with Android's ids.
    public static class Resource
    {
        public static class Id
        {
            public const int List = 0x0102000a;
            public const int Text1 = 0x01020014;
            public const int Home = 0x0102002c;
        }

        public static class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
        }

        public static class Color
        {
            public const int Transparent = 0x0106000d;
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => Package.Color(id);
    }

    /// <summary>
    /// GetUriForFile accepts any path and puts it under files, where Android maps the file through
    /// the provider's configured paths and throws for a file outside them.
    /// </summary>
    public static class FileProvider
    {
        // A content:// uri for the file under the provider's authority.
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse($"content://{authority}/files{new System.Uri(file.AbsolutePath).AbsolutePath}");
    }
}
