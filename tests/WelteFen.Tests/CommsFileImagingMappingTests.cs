using System;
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
        // Runs the command, then lets time pass until the screen shows the text (a busy machine can pause between steps).
        void Until(string text, string command)
        {
            Run(command);
            for (var i = 0; i < 20 && !Screen.Contains(text); i++)
                Run("wait 0.5");
        }

        // Signed in as ada, on the first feature's page.
        void OnAPage()
        {
            Until("form: POST", "tap btnLogin");
            Until("page: Timesheets", "form username=ada password=ada-pass");
        }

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
            Until("textFromSpeechCallBack", "wait 1");
            Assert.Contains("textFromSpeechCallBack('{\"Success\":true,\"Message\":\"Book two days off\"}')", Screen);
            File.Delete(given);
        }

        [Fact]
        public void ADownloadIsSavedWhereTheUserChooses()
        {
            OnAPage();
            var url = Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes("http://127.0.0.1:18080/service/api/v1/mobile/icon?id=expenses")));
            Until("dialog: Save To", $"web amsapi://file/download?url={url}&filename=expenses.png&operation=save");
            Until("downloadCallBack", "tap selectButton");
            Assert.Contains("message: File saved as expenses.png", Screen);
            Assert.Contains("downloadCallBack('1')", Screen);
        }

        [Fact]
        public void ALandscapePhotoIsScaledToItsLongestSide()
        {
            OnAPage();
            var given = Given(".png");
            Run("web amsapi://imaging/requestphoto?source=camera&types=png&size=120");
            // A PNG whose header says 200x100: the sample size that keeps the image above 120x60.
            Until("requestPhotoCallBack", "dialog 0");
            Assert.Contains("requestPhotoCallBack('1','iVBORw0KGgoAAAANSUhEUgAAAMgAAABk", Screen);
            Assert.Contains("','image/png','')", Screen);
            File.Delete(given);
        }

        [Fact]
        public void AMapOpensInTheMapsAppAndAnAddressGivesItsCoordinates()
        {
            OnAPage();
            Run("web amsapi://mapping/showmap?title=Offices&center=%7B'name'%3A'Head'%2C'location'%3A'51.5%2C-0.1'%7D");
            Assert.Contains("data=geo:51.5,-0.1?q=51.5,-0.1(Head) -> com.google.android.apps.maps", Screen);
            Assert.Contains("showMapCallBack('1')", Screen);
            Until("getCordinatesCallBack", "web amsapi://mapping/getcordinates?address=2%20Sample%20Road%2C%20Exampleville");
            Assert.Contains("getCordinatesCallBack('1','51.9,0.9')", Screen);
        }
    }
}
