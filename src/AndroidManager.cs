/*
 * Connects the game to Google Play billing, AdMob ads and Play Games, and its object survives
 * scene loads. A purchase runs in three steps. BuyItem stores the sku and a callback name, then
 * requests the purchase. On success the INAPP counter is incremented, achievements are checked,
 * and the stored sku is consumed. When consumption succeeds, ReadySceneManager.ReturnFunction is
 * called with the stored name and both fields are cleared. Pressing Escape shows an interstitial
 * ad, then one second later opens a store search page and quits.
 */
using UnityEngine;
using System.Collections;

public class AndroidManager : MonoSingletonSC<AndroidManager> {

	/// <summary>
	/// Set only by billingSupportedEvent; while it is false, both Start and BuyItem call Init
	/// again.
	/// </summary>
	private bool isInit;
	
	/// <summary>
	/// skuId and functionName hold the single pending purchase between BuyItem and the asynchronous
	/// billing callbacks; a second BuyItem before the first completes overwrites them.
	/// </summary>
	private string skuId = string.Empty;
	private string functionName = string.Empty;
	
	/// <summary>
	/// Subscriptions are paired with the removals in OnDisable, so a disabled instance receives no
	/// billing callbacks.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;	
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		
	}
	
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		
		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
		AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
		AdMobAndroid.isInterstitalReady();
		
		Init();
	}
	
	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		if(!isInit)
		{
			Init ();	
		}
	}
	
	void Init()
	{
		string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
							
		GoogleIAB.init(base64EncodedPublicKey);
		
		PlayGameServices.attemptSilentAuthentication();
	}
	
	void billingSupportedEvent()
	{
		isInit = true;
	}
	
	public void BuyItem(string sku, string func)
	{
		if(!isInit)
		{
			Init();	
		}
		
		skuId = sku;
		functionName = func;

		// The outcome arrives later through purchaseSucceededEvent or purchaseFailedEvent, not as
		// a return value.
		GoogleIAB.purchaseProduct(skuId);
	}
	
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase.productId);
		
		int count = PlayerPrefs.GetInt("INAPP");
		count++;
		
		PlayerPrefs.SetInt("INAPP", count);
		
		InappTimeCheck();
		
		// Consumes by the stored skuId, not by purchase.productId, so skuId must still hold the
		// item at this point.
		GoogleIAB.consumeProduct(skuId);		
	}
	
	void purchaseFailedEvent(string error)
	{
		Debug.Log("purchaseFailedEvent: " + error);
		skuId = string.Empty;
	}
	
	void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase.productId);
		
		// functionName is passed through as given to BuyItem; clearing both fields afterwards ends
		// the purchase.
		ReadySceneManager.Instance.ReturnFunction(functionName);

		functionName = string.Empty;
		skuId = string.Empty;
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))	
		{
			GameExit ();
		}
	}
	
	void GameExit()
	{
		AdMobAndroid.displayInterstital();
		StartCoroutine("Exit");
	}
	
	IEnumerator Exit()
	{
		yield return new WaitForSeconds(1.0f);
		
		Application.OpenURL("https://play.google.com/store/search?q=example%20studio");
		Application.Quit();
	}
	
	void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
		// Requests consumption again with the same stored sku, which therefore must not have been
		// cleared.
		GoogleIAB.consumeProduct(skuId);
	}

	void InappTimeCheck()
	{
		if(PlayerPrefs.GetInt("MYCAR_3_BOUGHT") == 1 || PlayerPrefs.GetInt("MYCAR_2_BOUGHT") == 1)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_1", true);
		}
		
		// The comparison is an exact match, so the second achievement is unlocked on the fifth
		// purchase and not on later ones.
		if(PlayerPrefs.GetInt("INAPP") == 5)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_2", true);	
		}
	}
	
	public void SumitScore(int score)
	{
		PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", score);
	}
	
	public void UnlockScore()
	{
		PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_1", true);
	}
	
	public void UnlockCoin()
	{
		PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_1", true);
	}
	
	public void ShowLeaderboards()
	{
		// Authentication is started but not awaited before the leaderboard UI is requested.
		if(!PlayGameServices.isSignedIn())
		{
			PlayGameServices.authenticate();
		}
		
		PlayGameServices.showLeaderboards();
	}
	
	public void ShowAchievemens()
	{
		if(!PlayGameServices.isSignedIn())
		{
			PlayGameServices.authenticate();
		}
		
		PlayGameServices.showAchievements();
	}
}
