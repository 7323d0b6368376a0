// Stand-in for the Google Mobile Ads plug-in. No ad network: a load with an empty ad unit id
// fails, any other loads a blank ad; Show and Hide only record visibility.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public enum AdSize { SmartBanner }

	public enum AdPosition { Bottom }

	public class AdRequest
	{
		public readonly List<string> testDevices = new List<string>();

		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public Builder AddTestDevice(string deviceId)
			{
				request.testDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() => request;
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class BannerView
	{
		readonly string adUnitId;

		public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public bool visible { get; private set; }

		public void LoadAd(AdRequest request)
		{
			if (string.IsNullOrEmpty(adUnitId))
				AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
			else
				AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Show() => visible = true;
		public void Hide() => visible = false;
		public void Destroy() => visible = false;
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public bool visible { get; private set; }
		public void LoadAd(AdRequest request) => loaded = !string.IsNullOrEmpty(adUnitId);
		public bool IsLoaded() => loaded;
		public void Show() => visible = true;
		public void Destroy() => loaded = visible = false;
	}
}
