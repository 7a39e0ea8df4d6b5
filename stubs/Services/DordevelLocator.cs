// Stand-in for the platform's ad plugin (an outside service, not rebuilt): ads are always loaded; showing
// one prints what would be shown and calls the callbacks given (null callbacks are allowed).
using System;
using UnityEngine;

public static class DordevelLocator
{
	private static readonly DordevelPlugin plugin = new DordevelPlugin();

	public static DordevelPlugin getPlugin()
	{
		return plugin;
	}
}

public class DordevelPlugin
{
	public bool IsInterstitialLoaded
	{
		get { return true; }
	}

	public bool IsRewardedVideoLoaded
	{
		get { return true; }
	}

	/// <summary>
	/// Prints "[Ads] interstitial shown".
	/// </summary>
	public void ShowInterstitial()
	{
		Debug.Log("[Ads] interstitial shown");
	}

	/// <summary>
	/// Prints "[Ads] rewarded video shown", then calls onRewarded and onClosed.
	/// </summary>
	public void ShowRewardedVideoAd(Action onRewarded, Action onClosed)
	{
		Debug.Log("[Ads] rewarded video shown");
		if (onRewarded != null)
			onRewarded();
		if (onClosed != null)
			onClosed();
	}
}
