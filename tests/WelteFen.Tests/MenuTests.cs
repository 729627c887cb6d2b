/*
 * Tests the side menu of a signed-in user: opening a feature page, the badge counts and instance
 * rows that come from the server, and back navigation after the menu has been rebuilt.
 */
using Xunit;

namespace WelteFen.Tests
{
    public class MenuTests : PhoneTest
    {
        public MenuTests() => SignIn("ada", "ada-pass");

        [Fact]
        public void AMenuItemOpensItsPageWithTheTicketAndTitle()
        {
            Run("tap MainContent_Header_ToggleButton");
            Run("item list 2");
            Assert.Contains("[MainContent_Header_TitleTV] TextView \"Expenses\"", Screen);
            Assert.Contains("url=http://127.0.0.1:18080/features/expenses?instance=erp-uk-expenses&__ticket=", Screen);
            Assert.Contains("page: Expenses Signed in as Ada Lovelace", Screen);
            Assert.Contains("collector 202 FeatureNavigation expenses", Screen);
        }

        [Fact]
        public void TheMenuShowsTheServersBadgeCountsAndExpandsAFeaturesInstances()
        {
            Run("tap MainContent_Header_ToggleButton");
            // Row 1 is Timesheets with its instance Acme UK and badge 4; tapping its disclosure
            // turns the arrow down and lists the instances below it.
            Assert.Contains("row 1: Timesheets | Acme UK | 4 | <AMFMore_RowDisclosure:arrow_right_white>", Screen);
            Assert.Contains("row 4: Holidays | 2", Screen);
            Assert.Contains("row 1: Timesheets | Acme UK | 4 | <AMFMore_RowDisclosure:arrow_down_white>", Run("tap AMFMore_RowDisclosure 1"));
            Assert.Contains("row 3: Acme US | 1", Screen);
        }

        [Fact]
        public void BackWhenThePageCannotWalksTheHistoryToTheStartPageAfterAMenuRebuild()
        {
            Run("tap MainContent_Header_ToggleButton");
            Run("item list 2");
            Run("tap MainContent_Header_ToggleButton");
            Run("item list 4");
            Run("tap MainContent_Header_ToggleButton");
            // Pulling the list reloads the menu configuration from the server, which is the
            // rebuild that the history has to survive.
            Assert.Contains("menuconfiguration 200", Run("pull list"));
            Run("tap MainContent_Header_ToggleButton");
            Assert.Contains("js: DorleNex.Native.Navigation.Overrideable.goBack()", Run("back"));
            // Each didgoback with handled=false says that the page could not go back, so the app
            // steps back itself: from Holidays to Expenses, then to Timesheets, where it stays on
            // the start page.
            Assert.Contains("TitleTV] TextView \"Expenses\"", Run("web amsapi://nav/didgoback?handled=false"));
            Assert.Contains("TitleTV] TextView \"Timesheets\"", Run("web amsapi://nav/didgoback?handled=false"));
            Assert.Contains("TitleTV] TextView \"Timesheets\"", Run("web amsapi://nav/didgoback?handled=false"));
        }
    }
}
