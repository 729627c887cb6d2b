// Stand-in for the Android system: the UI thread and its message queue, and what the screen shows besides views (see README).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace AndroidHost
{
    // The app's main thread: one message loop with delayed posts and a SynchronizationContext, so `await` comes back to it.
    internal static class Ui
    {
        sealed class Message
        {
            public long Due, Seq;
            public Action Action;
        }

        sealed class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Ui.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });
            public override SynchronizationContext CreateCopy() => this;
        }

        static readonly List<Message> s_Queue = new List<Message>();
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static Thread s_Thread;
        static bool s_Running, s_Executing;
        static long s_Seq;
        static int s_Pending;

        internal static long Now => s_Clock.ElapsedMilliseconds;
        internal static long LastActivity { get; private set; }
        internal static bool IsUiThread => Thread.CurrentThread == s_Thread;

        internal static void Start()
        {
            s_Running = true;
            s_Thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            s_Thread.Start();
        }

        internal static void Stop()
        {
            lock (s_Queue)
            {
                s_Running = false;
                Monitor.PulseAll(s_Queue);
            }
        }

        internal static void Post(Action action, long delayMs = 0)
        {
            lock (s_Queue)
            {
                s_Queue.Add(new Message { Due = Now + delayMs, Seq = s_Seq++, Action = action });
                Monitor.PulseAll(s_Queue);
            }
        }

        // Runs on the UI thread and waits for the result (the device's commands and screen).
        internal static T Invoke<T>(Func<T> func)
        {
            if (IsUiThread)
                return func();
            T result = default;
            Exception error = null;
            var done = new ManualResetEventSlim();
            Post(() =>
            {
                try { result = func(); }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            });
            if (!done.Wait(TimeSpan.FromSeconds(20)))
                throw new TimeoutException("the app is not responding: its main thread has been blocked for 20 s");
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        // Host work off the UI thread (page loads, decoding) whose result comes back as a post; the device waits for it.
        internal static void Background<T>(Func<Task<T>> work, Action<T> then)
        {
            Interlocked.Increment(ref s_Pending);
            Task.Run(work).ContinueWith(t =>
            {
                Post(() => then(t.Result));
                Interlocked.Decrement(ref s_Pending);
            });
        }

        internal static Task<T> Track<T>(Func<T> work)
        {
            Interlocked.Increment(ref s_Pending);
            return Task.Run(() =>
            {
                try { return work(); }
                finally { Interlocked.Decrement(ref s_Pending); }
            });
        }

        // Busy: a message is running or due within a second, or host work is pending.
        internal static bool Busy
        {
            get
            {
                lock (s_Queue)
                    return s_Executing || s_Pending > 0 || s_Queue.Any(m => m.Due <= Now + 1000);
            }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new Context());
            while (true)
            {
                Message next;
                lock (s_Queue)
                {
                    while (true)
                    {
                        if (!s_Running)
                            return;
                        next = s_Queue.OrderBy(m => m.Due).ThenBy(m => m.Seq).FirstOrDefault();
                        var wait = next == null ? Timeout.Infinite : next.Due - Now;
                        if (next != null && wait <= 0)
                            break;
                        Monitor.Wait(s_Queue, (int)Math.Min(wait, int.MaxValue));
                    }
                    s_Queue.Remove(next);
                    s_Executing = true;
                }
                try
                {
                    next.Action();
                }
                catch (Exception ex)
                {
                    // Unlike Android, where an uncaught exception on the main thread ends the
                    // app's process, this stub records the crash as a screen event and a log line.
                    // The loop then goes on to the next message.
                    Host.Crash(ex);
                }
                finally
                {
                    lock (s_Queue)
                    {
                        s_Executing = false;
                        LastActivity = Now;
                    }
                }
            }
        }
    }

    // What the screen shows besides the view tree: open dialogs, the popup menu, the HUD, and events since the last screen.
    internal static class Host
    {
        static readonly List<string> s_Events = new List<string>();

        internal static readonly List<Android.App.Dialog> Dialogs = new List<Android.App.Dialog>();
        internal static Android.Widget.PopupMenu Popup;
        internal static string Hud;
        internal static string LogPath;

        // A line for the screen; a long one (a script with image data) is cut short in the middle.
        internal static void Event(string line)
        {
            line = line.Replace("\r", "").Replace("\n", " ");
            if (line.Length > 500)
                line = line.Substring(0, 400) + $"... ({line.Length} chars) ..." + line.Substring(line.Length - 100);
            lock (s_Events)
                s_Events.Add(line);
        }

        internal static List<string> TakeEvents()
        {
            lock (s_Events)
            {
                var events = s_Events.ToList();
                s_Events.Clear();
                return events;
            }
        }

        internal static void Crash(Exception ex)
        {
            while ((ex is TargetInvocationException || ex is AggregateException) && ex.InnerException != null)
                ex = ex.InnerException;
            var frames = (ex.StackTrace ?? "").Split('\n').Select(l => l.Trim())
                .Where(l => l.Length > 0 && !l.StartsWith("at AndroidHost.") && !l.StartsWith("at System.")).Take(4);
            lock (s_Events)
            {
                s_Events.Add($"! crash: {ex.GetType().FullName}: {ex.Message}".Replace("\n", " "));
                s_Events.AddRange(frames.Select(f => "    " + f));
            }
            Log("E", "AndroidRuntime", ex.ToString());
        }

        internal static void Log(string level, string tag, string message)
        {
            if (LogPath == null)
                return;
            lock (s_Events)
                File.AppendAllText(LogPath, $"{DateTime.Now:HH:mm:ss.fff} {level}/{tag}: {message}\n");
        }
    }
}
