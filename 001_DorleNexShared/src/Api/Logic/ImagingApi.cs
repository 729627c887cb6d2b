/*
 * Handles a photo request by offering the user only the image sources that are both supported by
 * the imaging provider and named in the request. Once a choice is made, it builds an image request
 * from the types, compression and size parameters. The chosen source fetches the image and returns
 * it through a callback. Every outcome, including cancellation and errors, ends in one completion
 * call on the handler carrying the JavaScript callback data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Imaging;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Providers;
using DorleNex.Shared.DTO.Core.Collections;

namespace DorleNex.Shared.Api.Logic
{
    public class ImagingApi
    {
        private readonly IImagingProvider _imagingProvider;
        private readonly IUIProvider _uiProvider;

        public ImagingApi(IImagingProvider imagingProvider, IUIProvider uiProvider)
        {
            _imagingProvider = imagingProvider;
            _uiProvider = uiProvider;
        }

        public void HandleRequestPhoto(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var supportedSources = _imagingProvider.AvailableSources;

            var availableChoices = new List<string>();
            var offeredSources = new List<ImageSources>();
            var enteredChoices = parameters.ValueForParameter("source").Split(',');

            foreach (var item in supportedSources)
            {
                // Matching is a case-insensitive substring test on the source name, so "cam, lib"
                // offers Camera and Library. An empty entry, as from a trailing comma, is
                // contained in every name and so offers all supported sources.
                if (enteredChoices.Any(y => item.ToString().ToLower().Contains(y.Trim().ToLower())))
                {
                    // Labels and sources are added together, so a selected index points to the
                    // same position in offeredSources.
                    availableChoices.Add(_imagingProvider.SourceLabels[item]);
                    offeredSources.Add(item);
                }
            }

            _uiProvider.PresentChoice("Choose source", availableChoices.ToArray(), (selectedIndex) =>
            {
                ImageRequest imageRequest = new ImageRequest();

                // Parse the file types parameter
                string valueFileTypes = parameters.ValueForParameter("types");

                if (string.IsNullOrEmpty(valueFileTypes))
                {
                    valueFileTypes = "png";
                }

                List<string> mimeTypesToAppend = new List<string>();

                foreach (string fileType in valueFileTypes.Split(',').Select(t => t.Trim()))
                {
                    // Entries containing a slash are kept as MIME types, and the rest are looked
                    // up as extensions; "png, image/jpeg" yields the png lookup result followed by
                    // "image/jpeg".
                    mimeTypesToAppend.Add(fileType.Contains("/") ? fileType : MimeMapCollection.StandardMimeTypes.FindMimeType(fileType));
                }

                imageRequest.MimeTypes = mimeTypesToAppend.ToArray();
                
                // Parse the compression setting
                string valueCompression = parameters.ValueForParameter("compression");

                if (string.IsNullOrEmpty(valueCompression))
                {
                    valueCompression = "85";
                }

                // An empty value means 85, and a value that is not an integer leaves the request's
                // compression as it was.
                int outValueCompression = 0;
                if (int.TryParse(valueCompression, out outValueCompression))
                {
                    imageRequest.Compresssion = outValueCompression;
                }

                // Now parse the size parameter
                string valueSizing = parameters.ValueForParameter("size");
                imageRequest.CalulateResizeMode(valueSizing);

                // A null image from the provider is passed on as a cancellation.
                Action<ImageResult> handleSelection = (data) =>
                {
                    HandleImageSelection(handler, parameters, (data == null), data);
                };

                // An index equal to the number of offered sources, or -1, is treated as cancelled
                // and answered without asking any provider.
                if (selectedIndex == offeredSources.Count || selectedIndex == -1)
                {
                    HandleImageSelection(handler, parameters, true, null);
                    return;
                }

                // A source value outside these three cases makes no provider call, so no
                // completion is sent for it.
                switch (offeredSources[selectedIndex])
                {
                    case ImageSources.Camera:
                        _imagingProvider.FromCamera(imageRequest, handleSelection);
                        break;
                    case ImageSources.Library:
                        _imagingProvider.FromLibrary(imageRequest, handleSelection);
                        break;
                    case ImageSources.Files:
                        _imagingProvider.FromFiles(imageRequest, handleSelection);
                        break;
                }
            });
        }

        /// <summary>
        /// Builds the result sent back to JavaScript. Without a callback name, the handler gets an
        /// empty result, and a cancellation sends only "0". A selected image sends the success
        /// flag, its base64 data, length, MIME type and name, in that order.
        /// </summary>
        private void HandleImageSelection(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters,
            bool didCancel, ImageResult data)
        {
            var lActionResult = new ActionResult();

            try
            {
                var callBackName = parameters.JSCallBackName;

                if (string.IsNullOrEmpty(callBackName))
                {
                    handler.DidCompleteFunction(lActionResult);
                    return;
                }

                lActionResult.JSCallBackName = callBackName;
                
                if(didCancel)
                {
                    lActionResult.JSCallBackDataItems.Add("0");
                    handler.DidCompleteFunction(lActionResult);
                    return;
                }

                var success = lActionResult.ErrorID == ErrorCode.OK ? "1" : "0";

                lActionResult.JSCallBackDataItems.Add(success);
                // An image with null data or zero length sends an empty string in place of the
                // base64 data, while its length is still sent.
                lActionResult.JSCallBackDataItems.Add(data.Data != null && data.Length != 0 ? data.Data.ToBase64String() : string.Empty);
                lActionResult.JSCallBackDataItems.Add(data.Length.ToString());
                lActionResult.JSCallBackDataItems.Add(data.MimeType);
                lActionResult.JSCallBackDataItems.Add(data.Name);
                handler.DidCompleteFunction(lActionResult);
            }
            catch (Exception ex)
            {
                // On an exception, the result is marked as an error with its message and carries
                // the failure success item for the callback.
                lActionResult.ErrorID = ErrorCode.Error;
                lActionResult.ErrorMessage = ex.Message;
                lActionResult.JSCallBackName = parameters.JSCallBackName;
                lActionResult.JSCallBackDataItems.Add(parameters.JSSuccessDataItem(false));
                handler.DidCompleteFunction(lActionResult);
            }
        }
    }
}
