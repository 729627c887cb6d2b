// Counts the app's HTTP requests in progress (any HttpClient in the process), so the phone waits for them to settle.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace WelteFen.Device
{
    internal sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
    {
        readonly List<IDisposable> m_Subscriptions = new List<IDisposable>();
        int m_InFlight;

        public HttpWatch() => m_Subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));

        public int InFlight => Volatile.Read(ref m_InFlight);

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                lock (m_Subscriptions)
                    m_Subscriptions.Add(listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut")));
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref m_InFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref m_InFlight);
        }

        public void OnCompleted() { }

        public void OnError(Exception error) { }

        public void Dispose()
        {
            lock (m_Subscriptions)
                m_Subscriptions.ForEach(s => s.Dispose());
        }
    }
}
