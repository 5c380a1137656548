// Stand-in for the rating SDK's Java class com.peltaro.supplementary.RatingSupplementarySDK: it says which store's page
// of the package it opened (there is no store app here).
using UnityEngine;

namespace Android
{
	internal sealed class RatingSupplementarySDK
	{
		internal static string openedPage;

		internal static void LaunchGooglePlayRating(string packageName)
		{
			Open("Google Play", packageName);
		}

		internal static void LaunchTaptapRating(string packageName)
		{
			Open("TapTap", packageName);
		}

		static void Open(string store, string packageName)
		{
			openedPage = store + ": " + packageName;
			Debug.Log("RatingSupplementarySDK: opened the " + store + " page of " + (packageName ?? "(no package)"));
		}
	}
}
