using System;
using System.IO;
using WelteFen.Device;
using Xunit;

// Each phone owns the server's port and the process's HOME: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelteFen.Tests
{
    // A test that starts the app on a new phone with an empty data folder.
    public abstract class PhoneTest : IDisposable
    {
        /// <summary>
        /// The folder is unique to this test, so Restart finds the same data and no other test sees
        /// it.
        /// </summary>
        readonly string m_Data = Path.Combine(Path.GetTempPath(), "weltefen-" + Guid.NewGuid().ToString("N"));

        protected PhoneTest()
        {
            Phone = new Phone(m_Data);
            Screen = Phone.Run("screen");
        }

        protected Phone Phone { get; private set; }

        // The screen after the last command.
        protected string Screen { get; private set; }

        protected string Run(string command) => Screen = Phone.Run(command);

        // Runs the command, then lets time pass until the screens since it show the text (a busy machine can pause between
        // steps); returns those screens.
        protected string Until(string text, string command)
        {
            var seen = Run(command);
            // The loop allows at most 20 waits of half a second, about ten seconds, and then
            // returns what was seen so the caller's assert fails.
            for (var i = 0; i < 20 && !seen.Contains(text); i++)
                seen += Run("wait 0.5");
            return seen;
        }

        protected string SignIn(string user, string password, string landing = "activity: AMFMainContentActivity")
        {
            // The sign-in form must be showing before the credentials are posted.
            Until("form: POST", "tap btnLogin");
            return Until(landing, $"form username={user} password={password}");
        }

        // Stops the app and starts it again on the same data folder, as a new process would.
        protected void Restart()
        {
            Phone.Dispose();
            Phone = new Phone(m_Data);
            Screen = Phone.Run("screen");
        }

        public void Dispose()
        {
            Phone.Dispose();
            // The phone is disposed before its data folder is removed.
            Directory.Delete(m_Data, true);
        }
    }
}
