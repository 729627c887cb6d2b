/*
 * Base for image acquisition where camera and library capture are left to platform subclasses and
 * file selection is shared. The user picks a file filtered by the request's MIME types. Its bytes
 * are then wrapped in an ImageResult and passed to the callback.
 */
using DorleNex.Shared.DTO.Core.Collections;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Imaging;
using DorleNex.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;

namespace DorleNex.Shared.Providers
{
    public abstract class ImagingProvider : IAMFProvider, IImagingProvider
    {

        #region IImagingProvider

        public abstract List<ImageSources> AvailableSources { get; }

        public abstract Dictionary<ImageSources, String> SourceLabels { get; }

        public abstract void FromCamera(ImageRequest request, Action<ImageResult> callBack);

        public abstract void FromLibrary(ImageRequest request, Action<ImageResult> callBack);

        public void FromFiles(ImageRequest request, Action<ImageResult> callBack)
        {
            IocContainer.Current.UIProvider.ShowFileDialog("Select file", FileSelectionMode.Files, request.MimeTypes, (path, filename) =>
            {
                // A cancelled dialog, an empty path or a file that loads as null all end in
                // callBack(null).
                if (!String.IsNullOrEmpty(path))
                {
                    var data = IocContainer.Current.FileProvider.LoadFileAsByteArray(path);

                    if (data != null)
                    {
                        // The MIME type is looked up from the extension without its dot, so
                        // "photo.png" looks up "png".
                        var image = new ImageResult
                        {
                            Data = data,

                            Name = Path.GetFileName(path),

                            MimeType = MimeMapCollection.StandardMimeTypes.FindMimeType(Path.GetExtension(path).TrimStart('.'))
                        };

                        image.Length = image.Data.Length;

                        callBack(image);

                        // The result is disposed as soon as callBack returns, so the callback must
                        // finish with it, or copy what it needs, before returning.
                        image.Dispose();

                        return;
                    }
                }

                callBack(null);
            }, null);
        }

        #endregion
    }

}
