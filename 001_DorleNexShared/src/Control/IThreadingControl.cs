/*
 * Exposes a shared CancellationToken and a method to cancel tasks.
 */
using System.Threading;

namespace DorleNex.Shared.Control
{
    public interface IThreadingControl
    {
        CancellationToken SharedCancelToken { get; }
        void CancelTasks();
    }
}
