using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DorleNex.Shared.DTO.Imaging;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Resources.Data.Collections;
using DorleNex.Shared.Resources.Data;

namespace DorleNex.Shared.Resources
{
    /// <summary>
    /// Maps icon keys to locally cached file names and downloads queued icons one at a time.
    /// OnResourcesUpdated is raised once the queue drains.
    /// </summary>
    public class ResourceLocater
    {
        private static ResourceLocater m_SharedInstance;

        /// <summary>
        /// The getter always creates an instance when none exists, so use IsSet to test without
        /// creating one.
        /// </summary>
        public static ResourceLocater SharedInstance
        {
            get
            {
                // If the static varaible is null then initialise it
                if (m_SharedInstance == null)
                {
                    m_SharedInstance = new ResourceLocater();
                }

                // Return the static variable
                return m_SharedInstance;
            }
            set
            {
                // Set the static variable
                m_SharedInstance = value;
            }
        }

        public static bool IsSet
        {
            get
            {
                return m_SharedInstance == null ? false : true;
            }
        }

        /// <summary>
        /// Starting with an empty delegate lets DidUpdateResources raise the event without a null
        /// check.
        /// </summary>
        public event ResourcesUpdatedDelegete OnResourcesUpdated = delegate { };

        /// <summary>
        /// Loaded once in the constructor, and persisted again after each download that returns
        /// data.
        /// </summary>
        protected Dictionary<string, string> Images { get; set; }

        protected void DidUpdateResources()
        {
            OnResourcesUpdated(this);
        }

        /// <summary>
        /// The head item is the request being downloaded. It stays queued until DidFetchIcon
        /// removes it, so registering it again meanwhile adds nothing.
        /// </summary>
        readonly IconRequestCollection m_PendingItems = new IconRequestCollection();
        bool m_Working;

        /// <summary>
        /// This Protected Method is called when the Web API returns its request to 
        /// the HTTP client
        /// </summary>
        /// <param name="Request"></param>
        protected void DidFetchIcon(IconRequest Request)
        {

            // Removing the finished request first makes the next one the head that DownloadIcon
            // reads.
            m_PendingItems.Remove(Request); ;

            if (m_PendingItems.Count > 0)
            {
                // Each completion starts the next fetch, so this queue runs at most one download
                // at a time.
                DownloadIcon();
            }
            else
            {
                Stop();
            }
        }

        /// <summary>
        /// The Icon will be downloaded as soon as possbile
        /// If the class is not already running
        /// </summary>
        /// <param name="Request"></param>
        public void RegisterIconForDownload(IconRequest Request)
        {
            // If the pair is not in the collectyion
            // Add it
            if (!m_PendingItems.ContainsRequest(Request))
            {
                m_PendingItems.Add(Request);
            }

            // If not already working
            // And there is something in the queue
            // Then start the download

            if (!m_Working && m_PendingItems.Count > 0)
            {
                DownloadIcon();
            }
        }

        private void DownloadIcon()
        {
            // Now setting the class to working
            m_Working = true;

            // Get the Icon from the web API
            IconRequest Data = m_PendingItems[0];
            FetchIcon(Data);
        }

        /// <summary>
        /// Stops the web access
        /// Cannot find a routine to close the HTTP Client
        /// </summary>
        private void Stop()
        {
            // Key objects to delete
            m_Working = false;

            // Now this loop has completed
            DidUpdateResources();
        }

        // Call via web service
        public void FetchIcon(IconRequest Request)
        {
            IocContainer.Current.NetworkClient.FetchResourceAsync(Request.IconKey, (int)Request.ColorSet).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    throw new AggregateException(new[] { t.Exception });
                }

                ImageObject item = t.Result;

                // Missing or empty data still counts as done, and the request leaves the queue
                // without changing Images.
                if (item?.Data != null && item.Data.Length > 0)
                {
                    // Add the local filename to the list
                    Images[Request.IconKey] = item.Filename;

                    IocContainer.Current.ResourceControl.WriteResource(item.Filename, item.Data);
                    IocContainer.Current.ResourceControl.SaveImageList(Images);
                }

                DidFetchIcon(Request);
            });
        }

        public Stream FindImageWithKey(string key, ImageSetColor setColor)
        {
            if (Images.ContainsKey(key))
            {
                var filename = Images[key];
                // Load locally cached resource
                var local = IocContainer.Current.ResourceControl.LoadResource(filename);

                // Did we find the resource
                if (local != null)
                    return local;
            }
            // Null means the key is unknown or its cached file could not be loaded.
            return null;
        }

        /*
		 * Async Methods
		 */

        // Call via web service
        public async Task FetchIconAsync(IconRequest Request)
        {
            // This follows the same flow as FetchIcon, but awaited, so a failed fetch throws to
            // the caller.
            ImageObject item = await IocContainer.Current.NetworkClient.FetchResourceAsync(Request.IconKey, (int)Request.ColorSet);
            if (item?.Data != null && item.Data.Length > 0)
            {
                // Add the local filename to the list
                Images[Request.IconKey] = item.Filename;

                IocContainer.Current.ResourceControl.WriteResource(item.Filename, item.Data);
                IocContainer.Current.ResourceControl.SaveImageList(Images);
            }

            // This also runs when the method is called directly, so it removes the request from
            // the queue and may start the next download or raise OnResourcesUpdated.
            DidFetchIcon(Request);
        }

        public async Task<Stream>
        FindImageWithKeyAsync(string aKey, ImageSetColor setColor)
        {
            // The synchronous file lookup runs as a separate task so the caller can await it.
            return await Task.Factory.StartNew(() => FindImageWithKey(aKey, setColor));
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public ResourceLocater()
        {
            // Load any existing data
            Images = IocContainer.Current.ResourceControl.LoadExternalResourceList();
        }
    }
}
