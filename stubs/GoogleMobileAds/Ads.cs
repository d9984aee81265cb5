// Stand-in for the Google Mobile Ads plugin: no ad service is reached; each request, show, hide
// and destroy is logged. An interstitial is loaded once requested; once shown it closes at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public sealed class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public sealed class AdRequest
	{
		public sealed class Builder
		{
			public Builder AddTestDevice(string deviceId) { Debug.Log("ad test device " + deviceId); return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public sealed class BannerView
	{
		readonly string id;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { id = adUnitId; }
		public void LoadAd(AdRequest request) { Debug.Log("banner request " + id); }
		public void Show() { Debug.Log("banner show"); }
		public void Hide() { Debug.Log("banner hide"); }
		public void Destroy() { Debug.Log("banner destroy"); }
	}

	public sealed class InterstitialAd
	{
		readonly string id;
		bool loaded;
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId) { id = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; Debug.Log("interstitial request " + id); }
		public bool IsLoaded() { return loaded; }
		public void Destroy() { Debug.Log("interstitial destroy"); }

		public void Show()
		{
			Debug.Log("interstitial show");
			loaded = false;
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}
	}
}
