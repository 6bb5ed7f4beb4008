// Stand-in for the Chartboost ads plug-in (ChartboostSDK): no ad network here. An interstitial is
// available once one was cached, and showing it uses it up.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public static class CBLocation
	{
		public const string Static = "Static";
	}

	public static class Chartboost
	{
		public static readonly HashSet<string> cached = new HashSet<string> ();

		public static bool hasInterstitial (string location) { return cached.Contains (location); }
		public static void cacheInterstitial (string location) { cached.Add (location); }
		public static void showInterstitial (string location)
		{
			cached.Remove (location);
			Engine.Write ("Chartboost interstitial shows at " + location);
		}
	}
}
