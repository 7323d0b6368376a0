/*
 * Wraps the Google Mobile Ads banner and interstitial behind one lazily created shared object.
 * Initialize builds both ads and a single AdRequest that every later load reuses, so SetDebugMode
 * must be called before Initialize to have any effect. The load, show and hide calls use the ad
 * objects without null checks, so they need Initialize first. Banner load results set a private
 * flag and are passed on to the public events.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdmobAd
{
	private static AdmobAd _instance = null;

	private InterstitialAd _interstitial = null;
	private BannerView _bannerView = null;
	private AdRequest _request = null;

	private bool _isDebugMode = false;
	private bool _bannerLoaded = false;

	public string bannerAdUnitId = string.Empty;
	public string interstitialAdUnitId = string.Empty;
	
	public event EventHandler<EventArgs> bannerAdLoaded = delegate{};
	public event EventHandler<EventArgs> bannerAdFailedToLoad = delegate{};
	
	public enum BannerPosition { 
		Bottom,
	}
	
	public enum BannerType {
		Universal_SmartBanner
	}
	
	public AdmobAd() {}
	
	/// <summary>
	/// Creates the instance on the first call and returns that same one afterwards; the public
	/// constructor still lets other code make separate instances.
	/// </summary>
	public static AdmobAd Instance() {
		if (_instance == null) {
			_instance = new AdmobAd();
		}
		
		return _instance;
	}
	
	public void Initialize(string bannerAdUnitId, string interstitialAdUnitId, BannerType type, BannerPosition position) {
		this.bannerAdUnitId = bannerAdUnitId;
		this.interstitialAdUnitId = interstitialAdUnitId;
		Initialize(type, position);
	}
	
	public void Initialize(BannerType type, BannerPosition position) {
		// Each BannerType and BannerPosition value maps to one fixed size and position, since
		// GetAdSize and GetAdPosition contain only a default case.
		_bannerView = new BannerView(bannerAdUnitId, GetAdSize(type), GetAdPosition(position));
		_bannerView.AdLoaded += OnBannerAdLoaded;
		_bannerView.AdFailedToLoad += OnBannerAdFailedToLoad;
		_interstitial = new InterstitialAd(interstitialAdUnitId);
		
		if (_isDebugMode) {
			_request = new AdRequest.Builder()
				.AddTestDevice("SIMULATOR")
				.Build();
		} else {
			_request = new AdRequest.Builder()
				.Build();
		}
	}
	
	public void ShowInterstitialAd() {
		// If the interstitial has not finished loading, nothing is shown and nothing is reported,
		// so LoadInterstitialAd has to be called first.
		if (_interstitial.IsLoaded()) {
			_interstitial.Show();
		}
	}
	
	public void LoadInterstitialAd(bool p) {
		_interstitial.LoadAd(_request);
	}
	
	public void LoadBannerAd() {
		_bannerView.LoadAd(_request);
	}
	
	public void ShowBannerAd() {
		_bannerView.Show();
	}
	
	public void HideBannerAd() {
		_bannerView.Hide();
	}
	
	public void DestroyBanner() {
		if (_bannerView != null) {
			_bannerView.Destroy();
		}
	}
	
	public void DestroyInterstitial() {
		if (_interstitial != null) {
			_interstitial.Destroy();
		}
	}

	private void OnBannerAdLoaded(object sender, EventArgs e) {
		_bannerLoaded = true;
		if (bannerAdLoaded != null) {
			bannerAdLoaded(sender, e);
		}
	}
	
	private void OnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs e) {
		_bannerLoaded = false;
		if (bannerAdFailedToLoad != null) {
			bannerAdFailedToLoad(sender, e);
		}
	}
	
	private AdSize GetAdSize(BannerType type) {
		switch(type) {
		default:
			return AdSize.SmartBanner;
		}
	}
	
	private AdPosition GetAdPosition(BannerPosition position) {
		switch(position) {
		default:
			return AdPosition.Bottom;
		}
	}
	
	public void SetDebugMode(bool isDebug) {
		_isDebugMode = isDebug;
	}
}
