/*
 * Presents the error list held by the shared error management control as one flat list for
 * display, and clears that list on request. FlattenedErrors builds a new collection on every read.
 * ClearAsync raises a change for FlattenedErrors after the clear finishes, so a bound view reads
 * the emptied list again.
 */
using System;
using System.Threading.Tasks;

namespace DorleNex.Shared.ViewModels.ErrorManagement
{
    using DorleNex.Shared.ErrorManagement.Collections;
    using System.Collections.ObjectModel;
    using DorleNex.Shared.ErrorManagement;
    using DorleNex.Shared.Providers;
    using DorleNex.Shared.ViewModels.Core;

    public class ErrorLogViewModel : ViewModelBase
    {
        public string Title
        {
            get
            {
                return "Error Log";
            }
        }

        public ErrorNotificationCollection Errors
        {
            get
            {
                return IocContainer.Current.ErrorManagementControl.Errors;
            }
        }

        public ObservableCollection<object> FlattenedErrors
        {
            get
            {
                // Each parent notification comes before its own sub errors, so two parents with
                // one and two sub errors give five entries in this order: parent, sub, parent,
                // sub, sub.
                ObservableCollection<object> flattened = new ObservableCollection<object>();
                foreach (var item in Errors)
                {
                    flattened.Add(item);
                    foreach (var sub in item.Errors)
                    {
                        flattened.Add(sub);
                    }
                }
                return flattened;
            }
        }

        public ErrorLogViewModel()
        {
        }

        public async Task ClearAsync()
        {
            await IocContainer.Current.ErrorManagementControl.ClearErrors();
            OnPropertyChanged(nameof(FlattenedErrors));
        }
    }
}
