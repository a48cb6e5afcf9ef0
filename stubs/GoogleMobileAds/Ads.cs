// Stand-in for the mobile ads plug-in: no ad network here. A load raises AdLoaded, Show raises
// AdOpened then AdClosed, and each request keeps whether it was tagged child-directed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum Gender { Unknown, Male, Female }
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";
		public bool? childDirected;

		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string id) => this;
			public Builder AddKeyword(string keyword) => this;
			public Builder SetGender(Gender gender) => this;
			public Builder SetBirthday(DateTime birthday) => this;
			public Builder TagForChildDirectedTreatment(bool tag) { request.childDirected = tag; return this; }
			public Builder AddExtra(string key, string value) => this;
			public AdRequest Build() => request;
		}
	}

	public class Ad
	{
		readonly string kind;
		protected bool loaded;
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		protected Ad(string kind) { this.kind = kind; }
		/// <summary>
		/// In this stub a load succeeds at once, raising AdLoaded during the call, and
		/// AdFailedToLoad is never raised. The real plug-in loads asynchronously and can fail.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			Debug.Log($"{kind} requested, child-directed: {request.childDirected}");
			loaded = true;
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}
		protected void Open()
		{
			Debug.Log($"{kind} shown");
			AdOpened?.Invoke(this, EventArgs.Empty);
			AdClosing?.Invoke(this, EventArgs.Empty);
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) : base("interstitial") { }
		public bool IsLoaded() => loaded;
		public void Show() { loaded = false; Open(); }
	}

	public class BannerView : Ad
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) : base("banner") { }
		public void Show() => Open();
		public void Hide() => Debug.Log("banner hidden");
	}
}
