/*
 * Downloads a file, whose URL arrives base64-encoded, into the file provider's temp folder and
 * reports the outcome through the file provider. The whole response is buffered in memory before
 * it is saved. Every failure along the way, including a missing URL, is caught and passed to the
 * same finishing call with the exception instead of a file name.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Interfaces.Storage;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Api.Logic
{
    public class FileApi : IFileApi
    {
        private readonly IUIProvider _uiProvider;
        private readonly IFileProvider _fileProvider;

        public FileApi(IUIProvider uiProvider, IFileProvider fileProvider)
        {
            _uiProvider = uiProvider;
            _fileProvider = fileProvider;
        }

        public async Task HandleDownloadFileAsync(IIocContainer container, IAMFFunctionDelegate handler,
            AMFParameterValueCollection parameters)
        {
            try
            {
                var urlValue = parameters.ValueForParameter("url");

                // GetFileName drops any directory part, so "docs/report.pdf" becomes "report.pdf"
                // and only that last name is combined with the temp path.
                var enteredFileName = System.IO.Path.GetFileName(parameters.ValueForParameter("filename"));

                if (string.IsNullOrEmpty(urlValue))
                {
                    throw new Exception("Url not defined for the download");
                }

                var downloadUrl = GeneralHelper.UriFromBase64String(urlValue);

                if (string.IsNullOrWhiteSpace(enteredFileName))
                {
                    // With no usable name, the last URL segment is used; for a path ending
                    // "/files/a.pdf" that segment is "a.pdf".
                    enteredFileName = downloadUrl.Segments[downloadUrl.Segments.Length - 1];
                }

                var filePath = _fileProvider.Combine(_fileProvider.TempPath, enteredFileName);

                _uiProvider.ShowDownloading();

                using var httpClient = new HttpClient();
                using var fileStream = await httpClient.GetStreamAsync(downloadUrl);

                if (fileStream == null)
                {
                    throw new Exception("Unable to download the file");
                }

                using var memStream = new System.IO.MemoryStream();
                await fileStream.CopyToAsync(memStream);

                _fileProvider.SaveStreamAsFile(memStream, filePath);

                // Success reports a null exception together with the saved name; the catch below
                // reports the exception with a null name.
                _fileProvider.HandleFinishedDownload(handler, parameters, null, enteredFileName);
            }
            catch (Exception ex)
            {
                _fileProvider.HandleFinishedDownload(handler, parameters, ex, null);
            }
        }
    }
}
