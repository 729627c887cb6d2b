/*
 * Covers how a session ends or is renewed: an impersonation that ends, an expired ticket that is
 * renewed, and an expired ticket whose refresh the token endpoint refuses. Each test signs in with
 * its own account, then waits or navigates. It then searches the screens returned by Until for the
 * server calls that prove the outcome.
 */
using Xunit;

namespace WelteFen.Tests
{
    public class SignOutTests : PhoneTest
    {
        [Fact]
        public void WhenTheImpersonationEndsTheAppSignsOutAtTheIdentityServerBackToTheSignInScreen()
        {
            SignIn("imp", "imp-pass");
            Run("tap MainContent_Header_ToggleButton");
            Run("item list 9");
            Assert.Contains("forms page: About Workspace Mobile", Run("item list 1"));
            // The wait 60 command gives the impersonation time to end before the sign-in activity
            // is expected.
            var screens = Until("activity: AMFLoginActivity", "wait 60");
            Assert.StartsWith("activity: AMFLoginActivity (login_view)", Screen);
            Assert.Contains("server: GET /connect/endsession 302", screens);
            Assert.Contains("[btnLogin] Button \"Sign in\"\n", Screen);
        }

        [Fact]
        public void AnExpiredTicketIsRenewedFromTheMobileUsersListAndHandedToThePage()
        {
            SignIn("shortticket", "short-pass");
            // Waiting 6 lets the short-lived ticket expire before the menu is pulled, so the menu
            // configuration call answers 401.
            Run("wait 6");
            Run("tap MainContent_Header_ToggleButton");
            Assert.Contains("menuconfiguration 401", Run("pull list"));
            // A refused refresh is over: the next pull asks again.
            Assert.Contains("menuconfiguration 401", Run("pull list"));
            // The page's reauthentication request must reach authenticateticket and hand the new
            // ticket to the page through updateTicket.
            var screens = Until("updateTicket(", "web amsapi://auth/requestReauthentication?");
            Assert.Contains("js: DorleNex.Native.Authorisation.Overrideable.updateTicket('", screens);
            Assert.Contains("server: POST /service/api/v1/security/authenticateticket 200", screens);
        }

        [Fact]
        public void AnExpiredTicketWithTheRefreshRefusedSignsOutToTheSignInScreen()
        {
            SignIn("norefresh", "norefresh-pass");
            Run("wait 6");
            // This account's refresh is refused with 400, so the app ends on the sign-in screen
            // instead of renewing.
            var screens = Until("activity: AMFLoginActivity", "web amsapi://auth/requestReauthentication?");
            Assert.StartsWith("activity: AMFLoginActivity (login_view)", Screen);
            Assert.Contains("server: POST /connect/token 400 refresh_token refused", screens);
            Assert.Contains("[btnLogin] Button \"Sign in\"\n", Screen);
        }
    }
}
