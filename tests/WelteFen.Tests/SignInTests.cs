/*
 * Covers signing in: the normal path to the main screen with its device registration call, an
 * account without an organisation being sent back to sign in, and switching the operation mode by
 * tapping the version label.
 */
using System.Linq;
using Xunit;

namespace WelteFen.Tests
{
    public class SignInTests : PhoneTest
    {
        [Fact]
        public void SigningInOpensTheMainScreenWithTheUsersFirstPage()
        {
            var seen = SignIn("ada", "ada-pass", "page: Timesheets");

            Assert.StartsWith("activity: AMFMainContentActivity", Screen);
            Assert.Contains("page: Timesheets Signed in as Ada Lovelace (Acme Ltd)", seen);
            Assert.Contains("server: POST /service/api/v1/mobile/registerdevice 200", seen);
        }

        [Fact]
        public void AnAccountWithoutOrganisationIsToldSoAndAskedToSignInAgain()
        {
            SignIn("noorg", "noorg-pass", "dialog: Account Alert");

            Until("form: POST", "dialog OK");

            // Only the first line of Screen is searched, so prompt=login must appear in that
            // heading.
            Assert.Contains("&prompt=login", Screen.Split('\n').First());
            Assert.Contains("form: POST", Screen);
        }

        [Fact]
        public void TheSeventhTapOnTheVersionSwitchesTheOperationMode()
        {
            // Taps one to six leave the label unchanged. The seventh adds PREPROD, and the label
            // still shows it after Restart, so the mode outlasts a restart.
            for (var tap = 1; tap < 7; tap++)
                Assert.Contains("\"Version: 1.0.0.0\"", Run("tap labelVersion"));

            Assert.Contains("\"Version: 1.0.0.0 PREPROD\"", Run("tap labelVersion"));
            Restart();
            Assert.Contains("\"Version: 1.0.0.0 PREPROD\"", Screen);
        }
    }
}
