/*
 * Defines download (type download), which takes a base64-encoded url, an optional file name and an
 * optional operation of open or save. Its async Action resolves IFileApi at call time and passes
 * container, handler and parameters to HandleDownloadFileAsync.
 */
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.Interfaces.Storage;

namespace DorleNex.Shared.Api.Functions.FileOperations
{
    public class Download : AMFunctionDefinition
    {
        public Download()
        {
            JSName = "download";
            Description = "Downloads a file, then opens it or saves it";
            FunctionType = JSName.ToLower();
            Action = async (container, handler, parameters) => await container.NewContainer.Get<IFileApi>().HandleDownloadFileAsync(container, handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("url", "The url of the file, base64 encoded"));
            Parameters.Add(new AMFParameterDefinition("filename", "The name to give the file") { IsOptional = true });
            // Only the description names save as the default; the definition stores no default
            // value, so choosing save when operation is absent happens outside this definition.
            Parameters.Add(new AMFParameterDefinition("operation", "open or save, default save") { IsOptional = true });
            JSCallBackParameters.Add(StandardParameters.JSSuccessParameter);
        }

        public Download(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
