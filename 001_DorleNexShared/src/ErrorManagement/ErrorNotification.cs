/*
 * Groups logged error details under a title and subtitle with a time stamp, and exposes that stamp
 * as separate date and time strings for display.
 */
using DorleNex.Shared.ErrorManagement.Collections;
using System;
using System.Globalization;

namespace DorleNex.Shared.ErrorManagement
{
    public class ErrorNotification
    {
        #region Public Constructor
        public ErrorNotification()
        {
            // Local time at construction; setting TimeStamp later replaces it.
            TimeStamp = DateTime.Now;
            Errors = new ErrorLogDetailCollection();
        }
        #endregion

        #region Public Properties
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public DateTime TimeStamp { get; set; }
        public ErrorLogDetailCollection Errors { get; set; }
        /// <summary>
        /// Invariant culture keeps the day/month/year layout fixed whatever the device locale, and
        /// Time uses a 24-hour clock.
        /// </summary>
        public string Date { get { return TimeStamp.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture); } }
        public string Time { get { return TimeStamp.ToString("HH:mm:ss", CultureInfo.InvariantCulture); } }
        #endregion
    }
}
