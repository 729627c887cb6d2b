using System.Threading;

namespace DorleNex.Shared.Control
{
    /// <summary>
    /// Main class providing thread management for the application.
    /// </summary>
    public class ThreadingControl : IThreadingControl
    {
        private CancellationTokenSource m_SharedCancelToken = null;

        public CancellationToken SharedCancelToken
        {
            get
            {
                if (m_SharedCancelToken == null)
                {
                    m_SharedCancelToken = new CancellationTokenSource();
                }
                return m_SharedCancelToken.Token;
            }
        }

        public void CancelTasks()
        {
            if (m_SharedCancelToken != null)
            {
                m_SharedCancelToken.Cancel();
                m_SharedCancelToken = null;
            }
        }

    }
}
