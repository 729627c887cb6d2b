// Stand-in for Mono.Android's Java.* and Android.Runtime types the app uses (see README).
using System;
using System.Collections.Generic;
using System.IO;
using Android.Runtime;

namespace Java.Lang
{
    public interface ICharSequence : IJavaObject
    {
    }

    public class Object : IJavaObject, IDisposable
    {
        readonly object m_Value;

        public Object()
        {
        }

        /// <summary>
        /// The handle and ownership are ignored, so this wraps no Java object, unlike Mono.Android,
        /// where this constructor binds the wrapper to an existing JNI reference.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        internal Object(object value) => m_Value = value;

        /// <summary>
        /// The value is kept as it is, not boxed into a Java.Lang.Integer or Java.Lang.String as
        /// Mono.Android does, so ToString gives the value's own text.
        /// </summary>
        public static implicit operator Object(int value) => new Object(value);

        public static implicit operator Object(string value) => value == null ? null : new Object(value);

        public override string ToString() => m_Value?.ToString() ?? base.ToString();

        public void Dispose() => Dispose(true);

        /// <summary>
        /// Does nothing here; in Mono.Android disposing releases the JNI reference.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Throwable : Exception
    {
        public Throwable(string message = null, Exception cause = null) : base(message, cause) { }
    }

    public class RuntimeException : Throwable
    {
        public RuntimeException(string message = null, Exception cause = null) : base(message, cause) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class OutOfMemoryError : Throwable
    {
    }
}

namespace Java.IO
{
    public interface ISerializable : IJavaObject
    {
    }

    public class File : Java.Lang.Object
    {
        public File(string path) => Path = path;

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);

        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

        // Permission bits are not kept; like Java, these fail for a missing file.
        public bool SetReadable(bool readable) => Exists();
        public bool SetWritable(bool writable) => Exists();

        public bool Mkdir()
        {
            var parent = System.IO.Path.GetDirectoryName(AbsolutePath);
            if (Exists() || !Directory.Exists(parent))
                return false;
            Directory.CreateDirectory(Path);
            return true;
        }

        public override string ToString() => Path;
    }
}

namespace Java.Util
{
    public class ArrayList : Java.Lang.Object, Java.IO.ISerializable
    {
        readonly List<object> m_Items = new List<object>();

        public bool Add(Java.Lang.Object item)
        {
            m_Items.Add(item);
            return true;
        }

        public int Size() => m_Items.Count;

        public override string ToString() => "[" + string.Join(", ", m_Items) + "]";
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public interface IJavaObject
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class Extensions
    {
        /// <summary>
        /// A plain `as` cast that throws on mismatch; Mono.Android instead checks the Java type
        /// through JNI and can return a new wrapper of the requested type.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject =>
            instance == null ? null : instance as TResult ?? throw new InvalidCastException($"Unable to convert instance of type '{instance.GetType().Name}' to type '{typeof(TResult).Name}'.");
    }
}
