using System;

namespace GoogleMobileAds.Api
{
    /// <summary> Extended event arguments for AdFailedToLoad event.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Text describing why the ad failed to load.
        /// </summary>
        public string Message { get; set; }
    }
}
