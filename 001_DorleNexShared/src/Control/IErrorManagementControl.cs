/*
 * Holds error notifications in a collection; adding and clearing return Tasks, and OnErrorsFound
 * uses a parameterless ErrorsFoundHandler.
 */
using System.Threading.Tasks;
using DorleNex.Shared.ErrorManagement.Collections;

namespace DorleNex.Shared.Control
{
    public interface IErrorManagementControl
    {
        event DorleNex.Shared.Delegates.ErrorsFoundHandler OnErrorsFound;
        ErrorNotificationCollection Errors { get; }
        Task AddAsync(DorleNex.Shared.ErrorManagement.ErrorNotification Error);
        Task ClearErrors();
    }
}
