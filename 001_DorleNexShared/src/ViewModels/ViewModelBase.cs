/*
 * Base view model that raises PropertyChanged and then a dedicated event whenever IsBusy or
 * IsComplete actually changes; LoginViewModel uses it to report progress through its stages.
 */
using DorleNex.Shared.Control;
using System;
using System.ComponentModel;

namespace DorleNex.Shared.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        private bool isBusy;
        private bool isComplete;

        /// <summary>
        /// Events start with an empty delegate so the On methods can call Invoke without a null
        /// check.
        /// </summary>
        public event EventHandler IsBusyChanged = delegate { };

        public event EventHandler IsCompleteChanged = delegate { };

        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public ViewModelBase()
        {
        }

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }

            set
            {
                // Assigning the current value fires nothing; on a change, PropertyChanged is
                // raised before IsBusyChanged.
                if (isBusy != value)
                {
                    isBusy = value;

                    OnPropertyChanged("IsBusy");

                    OnIsBusyChanged();
                }
            }
        }

        public bool IsComplete
        {
            get
            {
                return isComplete;
            }

            set
            {
                if (isComplete != value)
                {
                    isComplete = value;

                    OnPropertyChanged("IsComplete");

                    OnIsCompleteChanged();
                }
            }
        }

        /// <summary>
        /// Virtual hooks let subclasses extend or replace how each notification is raised.
        /// </summary>
        protected virtual void OnIsBusyChanged()
        {
            IsBusyChanged.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnIsCompleteChanged()
        {
            IsCompleteChanged.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged(string name)
        {
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
