/*
 * Defines textFromSpeech (type textfromspeech). The page supplies a speech-service key and,
 * optionally, a language. The callback receives a JSON result with Success and Message instead of
 * the standard success value.
 */
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Api.Functions.Comms
{
    public class TextFromSpeech : AMFunctionDefinition
    {
        public TextFromSpeech()
        {
            JSName = "textFromSpeech";
            Description = "Records speech and returns it as text";
            FunctionType = JSName.ToLower();
            Action = async (container, handler, parameters) => await container.NewContainer.Get<ICommsApi>().HandleGetTextFromSpeechAsync(handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("apikey", "The key of the speech service"));
            // Marking language as optional sets no value. The en-gb default named in its
            // description is not applied anywhere in this definition.
            Parameters.Add(new AMFParameterDefinition("language", "The language spoken, default en-gb") { IsOptional = true });
            JSCallBackParameters.Add(new AMFParameterDefinition("result", "JSON {Success, Message}: the text heard, or why there is none"));
        }

        public TextFromSpeech(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
