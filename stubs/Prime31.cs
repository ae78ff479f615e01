// Stand-in for the Prime31 plug-ins: Google In-App Billing, AdMob and Play Game Services.
// No store, ad or sign-in service is reached: each call prints a line, and billing answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase {
	public string productId;
}

public static class GoogleIABManager {
	public static event Action billingSupportedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported () { billingSupportedEvent?.Invoke(); }
	internal static void Purchased (string sku) { purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku }); }
	internal static void PurchaseFailed (string error) { purchaseFailedEvent?.Invoke(error); }
	internal static void Consumed (string sku) { consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku }); }
	internal static void ConsumeFailed (string error) { consumePurchaseFailedEvent?.Invoke(error); }
}

public static class GoogleIAB {
	// set only by a test's own call: the next purchase is paid
	public static bool paid;
	static List<string> owned = new List<string>();

	public static void init (string publicKey) {
		Debug.Log("GoogleIAB.init");
		// Raises billingSupportedEvent at once, inside init, whatever key is given; the plug-in
		// reports billing support only after connecting to the store.
		GoogleIABManager.BillingSupported();
	}

	public static void purchaseProduct (string sku) {
		Debug.Log("GoogleIAB.purchaseProduct " + sku);
		if(!paid) {
			GoogleIABManager.PurchaseFailed("not paid: " + sku);
			return;
		}
		paid = false;
		owned.Add(sku);
		GoogleIABManager.Purchased(sku);
	}

	public static void consumeProduct (string sku) {
		Debug.Log("GoogleIAB.consumeProduct " + sku);
		if(owned.Remove(sku)) GoogleIABManager.Consumed(sku);
		else GoogleIABManager.ConsumeFailed("not owned: " + sku);
	}
}

public enum AdMobAndroidAd { smartBanner }

public enum AdMobAdPlacement { TopCenter }

public static class AdMobAndroid {
	public static void init (string publisherId) { Debug.Log("AdMobAndroid.init"); }
	public static void createBanner (AdMobAndroidAd type, AdMobAdPlacement placement) { Debug.Log("AdMobAndroid.createBanner " + type + " " + placement); }
	/// <summary>
	/// Always false here, so no interstitial is ever ready; the plug-in answers true once one has
	/// loaded.
	/// </summary>
	public static bool isInterstitalReady () { return false; }
	public static void displayInterstital () { Debug.Log("AdMobAndroid.displayInterstital"); }
}

public static class PlayGameServices {
	// no earlier sign-in is kept, so only authenticate signs in
	public static bool signedIn;

	public static void attemptSilentAuthentication () { Debug.Log("PlayGameServices.attemptSilentAuthentication"); }
	public static void authenticate () {
		Debug.Log("PlayGameServices.authenticate");
		signedIn = true;
	}
	public static bool isSignedIn () { return signedIn; }
	public static void showLeaderboards () { Debug.Log("PlayGameServices.showLeaderboards"); }
	public static void showAchievements () { Debug.Log("PlayGameServices.showAchievements"); }
	public static void unlockAchievement (string achievementId, bool showsCompletionNotification) { Debug.Log("PlayGameServices.unlockAchievement " + achievementId); }
	public static void submitScore (string leaderboardId, long score) { Debug.Log("PlayGameServices.submitScore " + leaderboardId + " " + score); }
}
