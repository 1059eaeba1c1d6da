// Stand-in for the Google Mobile Ads plug-in (an ad service): ads are made and can be listened to,
// but nothing is ever loaded or shown, so no event is raised.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

#pragma warning disable CS0067 // never raised: no ad is loaded
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public InterstitialAd(string adUnitId) { }
#pragma warning restore CS0067

        public void Destroy() { }
    }

    public class BannerView { }
}
