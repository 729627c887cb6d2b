/*
 * Checks the Settings screen opened from the side menu: changing the grouping mode, reading and
 * clearing the error log, and the About page. Each test starts with OpenSettings, so every later
 * item index counts within the Settings list.
 */
using Xunit;

namespace WelteFen.Tests
{
    public class SettingsTests : PhoneTest
    {
        // The menu's Settings item (row 9, after GENERAL and Files).
        void OpenSettings()
        {
            SignIn("ada", "ada-pass");
            Run("tap MainContent_Header_ToggleButton");
            Run("item list 9");
        }

        [Fact]
        public void TheGroupingModeRegroupsTheMenu()
        {
            OpenSettings();
            // Item 3 changes the mode. Item 1 re-reads the list so row 3 shows the new value, and
            // reopening the menu shows WORK as its first row.
            Run("item list 3");
            Assert.Contains("row 3: Grouping Mode: Feature Group", Run("item list 1"));
            Assert.Contains("row 0: WORK", Run("tap MainContent_Header_ToggleButton"));
        }

        [Fact]
        public void TheErrorLogListsTheServersErrorShowsItsDetailAndClears()
        {
            OpenSettings();
            Assert.Contains("cell: The payroll service did not answer in time", Run("item list 4"));
            Assert.Contains("cell: Provider | Acme Payroll", Run("cell The payroll service did not answer in time"));
            Run("back");
            // After Clear, the log list holds no section header.
            Assert.DoesNotContain("section:", Run("cell Clear"));
        }

        [Fact]
        public void AboutShowsTheUserAndTheVersion()
        {
            OpenSettings();
            Run("item list 1");
            Assert.Contains("forms page: About Workspace Mobile", Screen);
            // Carriage returns are removed so the newline-joined labels match whatever line
            // endings Screen uses.
            Assert.Contains("label: Ada Lovelace\n  label: ada@acme.example\n  label: Acme Ltd\n  label: 1.0.0.0", Screen.Replace("\r", ""));
        }
    }
}
