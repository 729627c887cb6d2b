/*
 * Defines the requestPhoto JavaScript function: its JS name, its lowercase function type, the
 * action that runs it, the arguments the page passes in, and the arguments handed back to the
 * page's callback. Each invocation builds a new ImagingApi from the imaging and UI providers
 * resolved from container.NewContainer, then forwards the handler and parameters to
 * HandleRequestPhoto. The parameterless constructor fills in everything, and the Category overload
 * chains to it first.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Api.Functions.Imaging
{
    public class RequestPhotoFunction : AMFunctionDefinition
    {
        public RequestPhotoFunction()
        {
            JSName = "requestPhoto";
            Description = "Request a photo from the camera or library on the device";
            // Derived from the JS name, so "requestPhoto" gives the function type "requestphoto".
            // Renaming JSName changes the type as well.
            FunctionType = JSName.ToLower();
            // The providers are looked up at call time rather than held by this definition, and a
            // fresh ImagingApi is created on every call.
            Action = (container, handler, parameters) => new ImagingApi(container.NewContainer.Get<IImagingProvider>(), container.NewContainer.Get<IUIProvider>()).HandleRequestPhoto(handler, parameters);

            // Parameters are listed in call order. The example below supplies callback, source,
            // types, size, compression and rotate in exactly this sequence.
            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("source", "the source of the photo - comma seperated string containing one or more defined values (camera/library/files) e.g camera,library")
            {
                AcceptedValues = new AMFParameterValueDefinitionCollection()
                {
                    new AMFParameterValueDefinition("camera", "Camera can be used as a source"),
                    new AMFParameterValueDefinition("library", "Photo library can be used as a source"),
                    new AMFParameterValueDefinition("files", "Local files can be used as a source"),
                }
            });
            Parameters.Add(new AMFParameterDefinition("types", "the acceptable types of images - comma seperated string - e.g Image/png, image/jpeg, application/pdf"));
            // The four accepted forms are explicit width and height, a single longest-side size,
            // or one fixed side with AUTO for the other. The example's '120,120' uses the width,
            // height form.
            Parameters.Add(new AMFParameterDefinition("size", "Optional - The desired dimensions of the image based on the values provided.  Will only be used if file type supports resizing on the devices(png/jpeg)")
            {
                AcceptedValues = new AMFParameterValueDefinitionCollection()
                {
                    new AMFParameterValueDefinition("[width], [height]", "Comma seperatre float values of the required dimensions of the image(width and height)"),
                    new AMFParameterValueDefinition("[size]", "Single float value to proportionally scale the image to the specified size on its longest side"),
                    new AMFParameterValueDefinition("[width], AUTO", "Comma seperatre float values to proprotion scale the image to the speficied width"),
                    new AMFParameterValueDefinition("AUTO, [height]", "Comma seperatre float values to proprotion scale the image to the speficied height"),
                },
            }); 
            Parameters.Add(new AMFParameterDefinition("compression", "Optional - The desired compression of the image - int value representing the percentage of compression e.g. 85 = 85%.   Will only be used if file type supports compression(jpeg)"));
            Parameters.Add(new AMFParameterDefinition("rotate", "Optional - rotate the image to the device orientation - (true/false)"));

            // Callback arguments are listed in the order the page's callback receives them,
            // matching function(result, data, length, type, name) in the example.
            JSCallBackParameters.Add(StandardParameters.JSSuccessParameter);
            JSCallBackParameters.Add(StandardParameters.DataParameter);
            JSCallBackParameters.Add(new AMFParameterDefinition("length", "size of the image"));
            JSCallBackParameters.Add(new AMFParameterDefinition("type", "mime type of the image"));
            JSCallBackParameters.Add(new AMFParameterDefinition("name", "name of the image, if known"));

            ExampleParameters = new Dictionary<string, string>()
            {
                { "Request a Photo", "function(result, data, length,type,name){alert(result);}, 'camera,library,files', 'jpg,png','120,120', 85, 'false'" }
            };
        }

        /// <summary>
        /// Runs the parameterless constructor first, so Category is set after all the defaults.
        /// </summary>
        public RequestPhotoFunction(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
