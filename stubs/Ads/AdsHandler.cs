// Stand-ins for the ad services: no ad network is linked here, so a banner or an interstitial is
// printed as a line. houseadslink is a setting (HOUSEADS_LINK) that points at this machine.
using System;
using System.Collections;
using UnityEngine;

public class AdsHandler : MonoBehaviour
{
	public static AdsHandler Instance;

	void Awake()
	{
		Instance = this;
	}

	public void ShowBanner() => Debug.Log("AdsHandler: banner shown");
	public void HideBanner() => Debug.Log("AdsHandler: banner hidden");
	public void LoadAd() => Debug.Log("AdsHandler: interstitial shown");
}

public class vg_interstitial : MonoBehaviour
{
	public static string houseadslink = Environment.GetEnvironmentVariable("HOUSEADS_LINK") ?? "http://localhost:8080";
	public static string GBundleId = "com.example.clawmachine";

	public IEnumerator loadbanner(int index)
	{
		Debug.Log("vg_interstitial: house interstitial " + index + " shown");
		yield break;
	}
}
