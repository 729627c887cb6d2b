/*
 * Declares image acquisition from camera, files or library, each taking a request and a result
 * callback.
 */
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Imaging;
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Providers
{
	public interface IImagingProvider
	{
		List<ImageSources> AvailableSources { get; }
		/// <summary>
		/// Labels are keyed by ImageSources, alongside the list of sources that are available.
		/// </summary>
		Dictionary<ImageSources, string> SourceLabels { get; }

		void FromCamera(ImageRequest request, Action<ImageResult> callBack);
		void FromFiles(ImageRequest request, Action<ImageResult> callBack);
		void FromLibrary(ImageRequest request, Action<ImageResult> callBack);
	}
}
