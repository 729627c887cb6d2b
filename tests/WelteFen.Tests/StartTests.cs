/*
 * Checks that a fresh start shows the sign-in screen with its button and version label.
 */
using Xunit;

namespace WelteFen.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void TheAppStartsOnTheSignInScreenWithItsVersion()
        {
            Assert.StartsWith("activity: AMFLoginActivity (login_view)", Screen);
            Assert.Contains("[btnLogin] Button \"Sign in\"", Screen);
            Assert.Contains("[labelVersion] TextView \"Version: 1.0.0.0\"", Screen);
        }
    }
}
