/*
 * Hands out a shared cancellation token and signals cancellation at once to every holder of a
 * token from the current source.
 */
using System.Threading;

namespace DorleNex.Shared.Control
{
    /// <summary>
    /// Main class providing thread management for the application.
    /// </summary>
    public class ThreadingControl : IThreadingControl
    {
        private CancellationTokenSource m_SharedCancelTokenSource = null;

        public CancellationToken SharedCancelToken
        {
            get
            {
                // The source is created lazily, so reading the token after CancelTasks gives a
                // fresh token that is not cancelled.
                if (m_SharedCancelTokenSource == null)
                {
                    m_SharedCancelTokenSource = new CancellationTokenSource();
                }
                return m_SharedCancelTokenSource.Token;
            }
        }

        public void CancelTasks()
        {
            if (m_SharedCancelTokenSource != null)
            {
                m_SharedCancelTokenSource.Cancel();
                // Tokens handed out before this call stay cancelled. Dropping the source lets
                // later work start with a new one.
                m_SharedCancelTokenSource = null;
            }
        }

    }
}
