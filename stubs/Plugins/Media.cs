// Stand-in for Plugin.Media: the camera and the photo library hand back the file the device was given.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice { Rear, Front }

    public enum PhotoSize { Small, Medium, Large, Full }

    public class StoreCameraMediaOptions
    {
        public string Name { get; set; }
        public string Directory { get; set; }
        public CameraDevice DefaultCamera { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    public class DeviceMedia : IMedia
    {
        public bool IsCameraAvailable => true;
        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> PickPhotoAsync() => Task.FromResult(Take());

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Take());

        // The app gets its own copy (a photo taken, or a picked one copied to its cache), as on Android.
        static MediaFile Take()
        {
            var path = DeviceState.TakeGivenFile();
            if (path == null || !File.Exists(path))
                return null;
            var copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(path));
            File.Copy(path, copy);
            return new MediaFile(copy);
        }
    }

    public static class CrossMedia
    {
        public static IMedia Current { get; } = new DeviceMedia();
    }
}
