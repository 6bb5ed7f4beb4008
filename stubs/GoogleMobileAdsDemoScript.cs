// Stand-in for the AdMob plug-in's script on the AdMob object: no ad network here. It prints what
// it would show and keeps whether the banner is visible.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public bool bannerVisible = true;

	public void ShowInterstitial ()
	{
		Engine.Write ("AdMob interstitial shows");
	}

	public void HideAd ()
	{
		bannerVisible = false;
		Engine.Write ("AdMob banner hidden");
	}
}
