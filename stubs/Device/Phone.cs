// The phone the tests drive: each Phone is a fresh app process (its own load context) with its own data folder and server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace WelteFen.Device
{
    public sealed class Phone : IDisposable
    {
        readonly Func<string, string> m_Run;
        readonly IDisposable m_Runner;

        // Starts the server stand-in and boots the app, with HOME (the app's Personal folder) at dataDir; returns once settled.
        public Phone(string dataDir)
        {
            var self = typeof(Phone).Assembly.Location;
            var device = new PhoneContext(Path.GetDirectoryName(self)).LoadFromAssemblyPath(self);
            var runner = device.GetType("WelteFen.Device.Runner");
            try
            {
                m_Runner = (IDisposable)Activator.CreateInstance(runner, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, new object[] { Path.GetFullPath(dataDir) }, null);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
            m_Run = (Func<string, string>)Delegate.CreateDelegate(typeof(Func<string, string>), m_Runner, runner.GetMethod("Run"));
        }

        // Runs one device command, waits until the app has settled, and returns the screen.
        public string Run(string command) => m_Run(command);

        public void Dispose() => m_Runner.Dispose();

        // Loads the program's own assemblies afresh (new statics, as a new process would have); the runtime's are shared.
        sealed class PhoneContext : AssemblyLoadContext
        {
            readonly string m_Dir;
            readonly HashSet<string> m_Shared;

            public PhoneContext(string dir) : base("phone")
            {
                m_Dir = dir;
                m_Shared = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
                    .Where(p => Path.GetDirectoryName(p) != dir).Select(Path.GetFileNameWithoutExtension).ToHashSet();
            }

            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(m_Dir, name.Name + ".dll");
                return !m_Shared.Contains(name.Name) && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
