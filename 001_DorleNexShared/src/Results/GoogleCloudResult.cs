/*
 * Mirrors a speech recognition response: a list of results, each listing alternative transcripts
 * with a confidence score.
 */
using System.Collections.Generic;

namespace DorleNex.Shared.Results
{
    public class GoogleCloudResult
    {
        public List<SpeechRecognitionResult> Results { get; set; }
    }

    public class SpeechRecognitionResult
    {
        public List<SpeechAlternative> Alternatives { get; set; }
    }

    public class SpeechAlternative
    {
        public string Transcript { get; set; }
        public double Confidence { get; set; }
    }
}
