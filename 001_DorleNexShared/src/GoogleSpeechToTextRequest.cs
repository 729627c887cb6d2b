/*
 * Newtonsoft.Json models for a Google Speech-to-Text recognition request: a config block
 * defaulting to en-gb, one alternative and profanity filtering, and an audio block whose content
 * the API expects as base64 text.
 */
using Newtonsoft.Json;

namespace DorleNex.Shared
{
    public class GoogleSpeechToTextRequest
    {
        [JsonProperty("config")]
        public Config Config;
        [JsonProperty("audio")]
        public Audio Audio;
    }

    public class Config
    {
        [JsonProperty("languageCode")]
        public string LanguageCode { get; set; } = "en-gb";

        [JsonProperty("maxAlternatives")]
        public int MaxAlternatives { get; set; } = 1;

        [JsonProperty("profanityFilter")]
        public bool ProfanityFilter { get; set; } = true;
    }

    public class Audio
    {
        [JsonProperty("content")]
        public string Content;
    }
}
