/*
 * Drives a signed-in phone through page requests for speech to text, file download, camera photos
 * and maps, and checks the callback each one sends back to the page. Given puts a temporary file
 * on the phone with the give command before the request that uses it, and the tests that make such
 * a file delete it at their end.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace WelteFen.Tests
{
    // The page's comms, file, imaging and mapping functions, each answering through its callback.
    public class CommsFileImagingMappingTests : PhoneTest
    {
        // Signed in as ada, on the first feature's page.
        void OnAPage() => SignIn("ada", "ada-pass", "page: Timesheets");

        /// <summary>
        /// The path is a random prefix followed by the given name; a .png name gets a blank 400x200
        /// PNG, and any other name gets the text that the speech test expects back as its
        /// transcript.
        /// </summary>
        string Given(string name)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + name);
            if (name.EndsWith(".png"))
                new Image<Rgba32>(400, 200).SaveAsPng(path);
            else
                File.WriteAllText(path, "Book two days off");
            Run("give " + path);
            return path;
        }

        [Fact]
        public void SpeechIsRecordedAndItsTranscriptGoesBackToThePage()
        {
            OnAPage();
            var given = Given("speech.txt");
            Assert.Contains("TextView \"Listening...\"", Run("web amsapi://comms/textfromspeech?apikey=k&language=en-gb"));
            Assert.Contains("textFromSpeechCallBack('{\"Success\":true,\"Message\":\"Book two days off\"}')", Until("textFromSpeechCallBack", "wait 1"));
            File.Delete(given);
        }

        [Fact]
        public void ADownloadIsSavedWhereTheUserChoosesUnderItsFileName()
        {
            OnAPage();
            // The icon URL is Base64-encoded and then escaped for the query, and the file name
            // carries a Reports/ folder that the saved name drops.
            var url = Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes("http://127.0.0.1:18080/service/api/v1/mobile/icon?id=expenses")));
            Until("dialog: Save To", $"web amsapi://file/download?url={url}&filename=Reports%2Fexpenses.png&operation=save");
            var seen = Until("downloadCallBack", "tap selectButton");
            Assert.Contains("message: File saved as expenses.png", seen);
            Assert.Contains("downloadCallBack('1')", seen);
        }

        [Fact]
        public void ACameraPhotoIsDecodedAtThePowerOfTwoSampleThatKeepsItAboveTheSize()
        {
            OnAPage();
            Run("web amsapi://imaging/requestphoto?source=camera&types=png&size=120");
            // Nothing taken: the page is told so.
            Assert.Contains("requestPhotoCallBack('0')", Until("requestPhotoCallBack", "dialog 0"));
            var given = Given(".png");
            Run("web amsapi://imaging/requestphoto?source=camera&types=png&size=120");
            // A PNG whose header says 200x100: the sample size that keeps the image above 120x60.
            var seen = Until("requestPhotoCallBack", "dialog 0");
            // Worked number: the 400x200 PNG from Given halves once to 200x100, still above
            // 120x60, while halving again to 100x50 would fall below it, so the sample is 2.
            Assert.Contains("requestPhotoCallBack('1','iVBORw0KGgoAAAANSUhEUgAAAMgAAABk", seen);
            Assert.Contains("','image/png','')", seen);
            File.Delete(given);
        }

        [Fact]
        public void AMapOpensInTheMapsAppAndAnAddressGivesItsCoordinatesWhateverTheDecimalSeparator()
        {
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            // Under de-DE the decimal separator is a comma, yet the asserts expect dots in the geo
            // URI and the coordinates; the finally restores the previous default so that later
            // tests do not run under de-DE.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                OnAPage();
                Run("web amsapi://mapping/showmap?title=Offices&center=%7B'name'%3A'Head'%2C'location'%3A'51.5%2C-0.1'%7D");
                Assert.Contains("data=geo:51.5,-0.1?q=51.5,-0.1(Head) -> com.google.android.apps.maps", Screen);
                Assert.Contains("showMapCallBack('1')", Screen);
                Assert.Contains("getCordinatesCallBack('1','51.9,0.9')", Until("getCordinatesCallBack", "web amsapi://mapping/getcordinates?address=2%20Sample%20Road%2C%20Exampleville"));
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = culture;
            }
        }
    }
}
