using System;
using DorleNex.Shared.Models;
using DorleNex.Shared.Logging;
namespace DorleNex.Shared.UI
{


    /// <summary>
    /// Represents a button item on a menu page
    /// </summary>
    public class AMFMenuButtonItem : AMFMenuItem
    {
        #region Members
        /// <summary>
        /// The button command
        /// </summary>
        private Action m_Command;
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the action to invoke when this button is pressed
        /// </summary>
        public Action Command
        {
            get
            {
                return m_Command;
            }
            set
            {
                // Notification is raised only when a different delegate is assigned. Reassigning
                // the same instance stays silent.
                if (m_Command != value)
                {
                    m_Command = value;
                    OnPropertyChanged("Command");
                }
            }
        }

        /// <summary>
        /// If true, appends a `right caret` image in the cell representing this menu item
        /// </summary>
        public bool IsDrillDown { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AMFMenuButtonItem"/> class
        /// </summary>
        public AMFMenuButtonItem(ILogProvider log)
            : base(log)
        {
            this.ItemType = AMFMenuItemType.Action;
            // The default is a no-op, so a new item has a non-null command until a caller replaces
            // it.
            this.Command = () => { };
            this.AutoDeselect = true;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AMFMenuButtonItem"/> class
        /// </summary>
        /// <param name="title">The title to set</param>
        public AMFMenuButtonItem(ILogProvider log, string title)
            : this(log)
        {
            // The title is set after the chained constructor, so item type, command and
            // auto-deselect defaults are already applied.
            this.Title = title;
        }
        #endregion
    }



}
