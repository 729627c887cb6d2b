/*
 * Declares the download-file handler, which is asynchronous and receives the container, function
 * delegate and parameter collection.
 */
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System.Threading.Tasks;

namespace DorleNex.Shared.Interfaces.Storage
{
	public interface IFileApi
	{
		Task HandleDownloadFileAsync(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
	}
}
