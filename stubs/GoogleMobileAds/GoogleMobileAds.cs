// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): plain types that keep their values.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public bool? TagForChildDirectedTreatment { get; private set; }

        public class Builder
        {
            private bool? childDirected;

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                childDirected = tagForChildDirectedTreatment;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest { TagForChildDirectedTreatment = childDirected };
            }
        }
    }

    public class BannerView
    {
        public bool visible = true;

        public void Hide()
        {
            visible = false;
        }
    }

    public class InterstitialAd
    {
    }

    public class RewardBasedVideoAd
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}
