/*
 * Refreshes the logged-in user's badge counts from the server and announces the result on the
 * service bus. Both entry points follow the same path: skip if a refresh is running, set IsBusy
 * and show the network indicator, and ask the network client to update the counts. They then clear
 * IsBusy, hide the indicator and, on success, synchronise the user's badge counts and post a
 * kBadgesUpdated event. UpdateBadges schedules the work and returns at once, while
 * UpdateBadgesAsync lets the caller await the whole round trip.
 */
#region

using System;
using System.Threading.Tasks;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Interfaces;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Messaging;
using DorleNex.Shared.Providers;

#endregion

namespace DorleNex.Shared.Control
{
    public class BadgeControl : IBadgeControl
    {
        #region Public Events

        #region kBadgesUpdated

        /// <summary>
        /// Fixed event id placed on the posted ServiceBusEvent; listeners on the bus recognise a
        /// finished badge refresh by comparing against this value.
        /// </summary>
        public const string kBadgesUpdated = "7fde8de6-0f11-4fd0-a1bb-2e520a8224ed";

        #endregion

        #endregion


        #region Private Member Variables

        private readonly ILogProvider _logProvider;
        private readonly IUIProvider _uiProvider;
        private readonly IAMFNetworkClient _networkClient; 
        private readonly IThreadingControl _threadingControl;
        private readonly ISecurityControl _securityControl;
        private readonly IServiceBus _serviceBus;

        #endregion

        #region Constructors

        /// <summary>
        /// All collaborators are injected; the constructor only stores them and starts no work.
        /// </summary>
        public BadgeControl(ILogProvider logProvider,
            IUIProvider uiProvider,
            IAMFNetworkClient networkClient,
            IThreadingControl threadingControl,
            ISecurityControl securityControl,
            IServiceBus serviceBus)
        {
            _logProvider = logProvider;
            _uiProvider = uiProvider;
            _networkClient = networkClient;
            _threadingControl = threadingControl;
            _securityControl = securityControl;
            _serviceBus = serviceBus;
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Returns as soon as the request is scheduled, so the End log line is written before the
        /// network call finishes, and the result is handled later in the continuation.
        /// </summary>
        public void UpdateBadges()
        {
            _logProvider.Log("Shared: BadgeControl.UpdateBadges() : Start", LogLevel.Verbose);
            try
            {
                if (IsBusy)
                    return;

                // Unlike UpdateBadgesAsync, which returns quietly, this version throws when no
                // user is logged in.
                if (!_securityControl.IsLoggedIn)
                    throw new Exception("User is not logged on!");

                // Set before scheduling so that a second call made while the request is in flight
                // hits the IsBusy check above and returns.
                IsBusy = true;
                _uiProvider.SetNetworkActivityIndicatorVisibility(true);
                // Both the outer task and the continuation take the shared cancel token, so
                // cancelling that token can stop the refresh before it starts or before its
                // completion handling runs.
                Task.Factory.StartNew(
                    () =>
                    {
                        _networkClient.UpdateBadgeCountsAsync().ContinueWith(t =>
                                                    {
                                                        // Busy flag and indicator are reset before the
                                                        // result is inspected, so they are cleared whether
                                                        // or not the update succeeded.
                                                        IsBusy = false;
                                                        _uiProvider.SetNetworkActivityIndicatorVisibility(false);
                                                        if (t.Result.Success)
                                                        {
                                                            // Badge counts are synchronised before the event is
                                                            // posted, so handlers of kBadgesUpdated run only
                                                            // after that step.
                                                            _securityControl.CurrentUser.BadgeCounts.Synchronise();
                                                            ServiceBusEvent badgeEvent = new ServiceBusEvent()
                                                                                             {
                                                                                                  Sender = this,
                                                                                                  EventId = kBadgesUpdated
                                                                                             };
                                                            _serviceBus.PostEvent(badgeEvent);
                                                        }
                                                    }, _threadingControl.SharedCancelToken);
                    }, _threadingControl.SharedCancelToken, TaskCreationOptions.None, TaskScheduler.Default);
            }
            finally { _logProvider.Log("Shared: BadgeControl.UpdateBadges() : End", LogLevel.Verbose); }
        }

        public async Task UpdateBadgesAsync()
        {
            _logProvider.Log("Shared: BadgeControl.UpdateBadgesAsync() : Start", LogLevel.Verbose);
            try
            {
                if (IsBusy)
                    return;

                // Not being logged in is treated as nothing to do rather than as an error.
                if (!_securityControl.IsLoggedIn)
                    return;

                IsBusy = true;
                _uiProvider.SetNetworkActivityIndicatorVisibility(true);
                NetworkResult result;
                // The inner finally hides the indicator and clears IsBusy even if the network call
                // throws; the exception then reaches the caller and the success branch is skipped.
                try
                {
                    result = await _networkClient.UpdateBadgeCountsAsync();
                }
                finally
                {
                    _uiProvider.SetNetworkActivityIndicatorVisibility(false);
                    IsBusy = false;
                }
                if (result.Success)
                {
                    _securityControl.CurrentUser.BadgeCounts.Synchronise();
                    ServiceBusEvent badgeEvent = new ServiceBusEvent()
                                                     {
                                                         Sender = this,
                                                         EventId = kBadgesUpdated
                                                     };
                    _serviceBus.PostEvent(badgeEvent);
                }
            }
            finally { _logProvider.Log("Shared: BadgeControl.UpdateBadgesAsync() : End", LogLevel.Verbose); }
        }

        #endregion
        
        #region Public Properties

        /// <summary>
        /// Guards against overlapping refreshes. It is true from just before the request starts
        /// until it completes. It is a plain public property, so callers can also read or set it
        /// directly.
        /// </summary>
        public bool IsBusy { get; set; }

        #endregion
    }
}
