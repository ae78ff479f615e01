/*
 * Runs the car selection screen: Start loads the saved coins and current car and hides all but one
 * of four car models. The arrow handlers cycle the index, CarData copies that car's stats, and
 * Update maps them onto sliders each frame. Purchases share one flow: a request sets btnType and
 * opens a delayed popup that sets price. BtYes then charges coins in PlayerPrefs and applies the
 * change, or queues the in-app offer, and RemovePopup clears the popup state. Coin packs arrive by
 * name through ReturnFunction.
 */
using UnityEngine;
using System.Collections;

public class ReadySceneManager : MonoSingletonSC<ReadySceneManager> {

	/// <summary>
	/// Index of the shown car, 0 to 3, and the car that every upgrade and purchase applies to.
	/// </summary>
	public int count;	
	private GameObject[] carObj;
	private GameObject buttonBuy;
	private GameObject buttonCarBuy;
	public GameObject parentObj;
	public GameObject popupUpgrade;
	private GameObject popupClone;
	public GameObject popupInapp;

	private UISlider AccelSld;
	private UISlider SpeedSld;
	private UISlider MPGSld;
	private UISlider MaxAccelSld;
	private UISlider MaxSpeedSld;
	private UISlider MaxMPGSld;

	private UILabel lbCoin;
	
	private CarData carDataSc;

	private float Speed;
	private float Accel;
	private float MPG;
	private float MaxSpeed;
	private float MaxAccel;
	private float MaxMPG;
	
	/// <summary>
	/// Set while a popup is pending or open, and blocks new popups until RemovePopup clears it one
	/// second after Yes or No.
	/// </summary>
	private bool isPopup;
	private bool isInapp;
	/// <summary>
	/// Stops repeated Yes presses from charging twice before RemovePopup resets it.
	/// </summary>
	private bool isBuy;
	/// <summary>
	/// Set by ShowPopup after its delay, read by BtYes, and zeroed by RemovePopup.
	/// </summary>
	private int price;
	public BtnType btnType;

	private bool achiveCoin;
	
	void Awake () {
		
		
	}
	
	// Use this for initialization
	void Start () {
		
		carDataSc = GetComponent<CarData>();
		
		// Four models named MyCar_0 to MyCar_3 must exist, because calling SetActive on a null
		// result from Find throws.
		carObj = new GameObject[4];
		for(int i = 0; i < 4; i++)
		{
			carObj[i] = GameObject.Find("MyCar_" + i);
			carObj[i].SetActive(false);
		}

		buttonBuy = GameObject.Find("ButtonBuy");
		buttonCarBuy = GameObject.Find("ButtonCarBuy");
		buttonBuy.SetActive(false);
		buttonCarBuy.SetActive(false);

		AccelSld = GameObject.Find("AccelerationInfo").GetComponent<UISlider>();
		SpeedSld = GameObject.Find("SpeedInfo").GetComponent<UISlider>();
		MPGSld = GameObject.Find("MPGInfo").GetComponent<UISlider>();
		MaxAccelSld = GameObject.Find("MaxAccelerationInfo").GetComponent<UISlider>();
		MaxSpeedSld = GameObject.Find("MaxSpeedInfo").GetComponent<UISlider>();
		MaxMPGSld = GameObject.Find("MaxMPGInfo").GetComponent<UISlider>();
		lbCoin = GameObject.Find("LabelCoin").GetComponent<UILabel>();

		// A missing key reads as 0, so car data is reset only on the first run.
		if(PlayerPrefs.GetInt("FIRSTGAME") == 0)
		{
			PlayerPrefs.SetInt("FIRSTGAME", 1);
			carDataSc.ResetData();
		}

		lbCoin.text = string.Format("{0}", PlayerPrefs.GetInt("MYCOIN"));	
		
		// Defaults to 0 when never saved, and must be 0 to 3 to index carObj.
		int Index = PlayerPrefs.GetInt("MYCURRENTCAR");
		carObj[Index].SetActive(true);	
		carDataSc.SelectCar(Index);	
		count = Index;		
		
		Speed = carDataSc.GetCarData().Speed;
		Accel = carDataSc.GetCarData().Accel;
		MPG = carDataSc.GetCarData().MPG;
		MaxSpeed = carDataSc.GetCarData().MaxSpeed;
		MaxAccel = carDataSc.GetCarData().MaxAccel;
		MaxMPG = carDataSc.GetCarData().MaxMPG;

	}
	
	// Update is called once per frame
	void Update () {

		// Sliders take 0 to 1, so a stat of 8 fills a bar and Speed 4 gives 0.5.
		AccelSld.value = Accel * .125f;
		SpeedSld.value = Speed * .125f;
		MPGSld.value = MPG * .125f;
		MaxAccelSld.value = MaxAccel * .125f;
		MaxSpeedSld.value = MaxSpeed *.125f;
		MaxMPGSld.value = MaxMPG * .125f;

	}
	
	public void SelectRight()
	{
		// Wraps 3 to 0, and SelectLeft wraps 0 to 3.
		count += 1;
		if(count >= 4)count = 0;		
		NextCar();
	}
	
	public void SelectLeft()
	{
		count -= 1;
		if(count< 0)count = 3;		
		NextCar();
	}
	
	void NextCar()
	{
		for(int i = 0; i < 4; i++)
		{			
			carObj[i].SetActive(false);	
		}
		carObj[count].SetActive(true);
		
		CarData();
	}
	
	void CarData()
	{
		carDataSc.SelectCar(count);	
		
		Speed = carDataSc.GetCarData().Speed;
		Accel = carDataSc.GetCarData().Accel;
		MPG = carDataSc.GetCarData().MPG;
		MaxSpeed = carDataSc.GetCarData().MaxSpeed;
		MaxAccel = carDataSc.GetCarData().MaxAccel;
		MaxMPG = carDataSc.GetCarData().MaxMPG;
		
		// While unbought, car 2 shows buttonBuy and car 3 shows buttonCarBuy; unbought cars 0 and
		// 1 leave both buttons as they were.
		if(carDataSc.GetCarData().Bought == 0)
		{
			if(count == 2)
			{
				buttonBuy.SetActive(true);
				buttonCarBuy.SetActive(false);
			}
			if(count == 3)
			{
				buttonBuy.SetActive(false);
				buttonCarBuy.SetActive(true);
			}
		}
		else
		{
			buttonBuy.SetActive(false);
			buttonCarBuy.SetActive(false);
		}
	}
	
	void BuyCar()
	{
		btnType = BtnType.Buy;
		CreatePopup();
	}
	
	/// <summary>
	/// Offered only below the maximum, so Speed 5 with MaxSpeed 5 opens nothing.
	/// </summary>
	public void UpgradeSpeed()
	{
		if(Speed < MaxSpeed)
		{
			btnType = BtnType.Speed;
			CreatePopup();
		}
	}
	
	public void UpgradeAccel()
	{
		if(Accel < MaxAccel)
		{
			btnType = BtnType.Accel;
			CreatePopup();
		}
	}
	
	public void UpgradeMPG()
	{
		if(MPG < MaxMPG)
		{
			btnType = BtnType.MPG;
			CreatePopup();
		}
	}
			
	public void StartGame()
	{		
		if(carDataSc.GetCarData().Bought == 1)
		{
			PlayerPrefs.SetInt("MYCURRENTCAR", count);
			Application.LoadLevel("MainGame");
		}
		else
		{
			ShowPopup();
		}
	}
	
	void CreatePopup()
	{
		if(!isPopup)
		{
			isPopup = true;					
			StartCoroutine(ShowPopup());
		}
	}
	
	void CreateInApp()
	{
		if(!isPopup)
		{
			isPopup = true;
			StartCoroutine(ShowInapp());
		}	
	}
	
	IEnumerator ShowInapp()
	{
		yield return new WaitForSeconds(.5f);
		popupClone = NGUITools.AddChild(parentObj, popupInapp);
		popupClone.transform.FindChild("Exit").GetComponent<UIButtonMessage>().target = gameObject;
	}
	
	IEnumerator ShowPopup()
	{
		yield return new WaitForSeconds(.5f);
		popupClone = NGUITools.AddChild(parentObj, popupUpgrade);
				
		popupClone.transform.FindChild("ButtonYes").GetComponent<UIButtonMessage>().target = gameObject;
		popupClone.transform.FindChild("ButtonNo").GetComponent<UIButtonMessage>().target = gameObject;

		UILabel buyTitle = popupClone.transform.FindChild("BuyTitle").GetComponent<UILabel>();
		UILabel cost = popupClone.transform.FindChild("Cost").GetComponent<UILabel>();

		// Price is the integer part of the stat times a rate: Speed 3 costs 6000, Accel 3 costs
		// 3000 and MPG 3 costs 9000.
		switch(btnType)
		{
		case BtnType.Buy:
			buyTitle.text = "Buy Car ?";
			cost.text = "20000";
			price = 20000;
			break;
		case BtnType.Speed:
			buyTitle.text = "Upgrade Speed ?";
			cost.text = string.Format("{0}", Speed * 2000);
			price = (int)Speed * 2000;
			break;
		case BtnType.Accel:
			buyTitle.text = "Upgrade Accel ?";
			cost.text = string.Format("{0}", Accel * 1000);
			price = (int)Accel * 1000;
			break;
		case BtnType.MPG:
			buyTitle.text = "Upgrade MPG ?";
			cost.text = string.Format("{0}", MPG * 3000);
			price = (int)MPG * 3000;
			break;
		}
	}
	
	void BtYes()
	{
		
		int coin = PlayerPrefs.GetInt("MYCOIN");
		
		// Example: 5000 coins against a price of 6000 fails, so the in-app offer is queued
		// instead.
		if(coin >= price && !isBuy)
		{
			isBuy = true;
			coin -= price;
			
			PlayerPrefs.SetInt("MYCOIN", coin);
			CoinUpdate();
			
			switch(btnType)
			{
			case BtnType.Buy:
				carDataSc.SetBuyCar(count);
				break;
			case BtnType.Speed:
				carDataSc.SetSpeed(count);
				break;
			case BtnType.Accel:
				carDataSc.SetAccel(count);
				break;
			case BtnType.MPG:
				carDataSc.SetMPG(count);
				break;
			}
		}
		else
		{					
			// The 1.5 s wait outlasts RemovePopup's 1 s, so isPopup is already false and
			// CreateInApp can open the offer.
			StartCoroutine(InappPopup());	
		}
		StartCoroutine(RemovePopup());
		// Rereads the car's stats and bought flag so the sliders and buy buttons show the
		// purchase.
		CarData();
	}
	
	IEnumerator InappPopup()
	{
		yield return new WaitForSeconds(1.5f);
		CreateInApp();
	}
	
	IEnumerator RemovePopup()
	{		
		yield return new WaitForSeconds(1);
		Destroy(popupClone);
		price = 0;
		isBuy = false;
		isPopup = false;
	}
	
	void BtNo()
	{
		StartCoroutine(RemovePopup());
	}
		
		
	void CoinUpdate()
	{
		lbCoin.text = string.Format("{0}", PlayerPrefs.GetInt("MYCOIN"));
		
		// achiveCoin lives only on this instance, so the unlock is requested at most once per
		// scene load.
		if(PlayerPrefs.GetInt("MYCOIN") >= 100000 && !achiveCoin)
		{
			achiveCoin = true;
			AndroidManager.Instance.UnlockCoin();
		}
					
	}	
	
	public void BuyCarInapp()
	{
		carDataSc.SetBuyCar(count);
		CarData();								
		CoinUpdate();
	}
	
	public void Buy10000()
	{
		int coin = PlayerPrefs.GetInt("MYCOIN");
		coin += 10000;
		PlayerPrefs.SetInt("MYCOIN", coin);
					
		CoinUpdate();
	}
	
	public void Buy30000()
	{
		int coin = PlayerPrefs.GetInt("MYCOIN");
		coin += 30000;
		PlayerPrefs.SetInt("MYCOIN", coin);
					
		CoinUpdate();
	}
	
	public void Buy100000()
	{
		int coin = PlayerPrefs.GetInt("MYCOIN");
		coin += 100000;
		PlayerPrefs.SetInt("MYCOIN", coin);
						
		CoinUpdate();
	}
	
	public void ReturnFunction(string name)
	{
		// Names that match no case are ignored.
		switch(name)
		{
		case "BuyCarInapp":
			BuyCarInapp();
			break;
		case "Buy10000":
			Buy10000();
			break;
		case "Buy30000":
			Buy30000();
			break;
		case "Buy100000":
			Buy100000();
			break;
		}
	}
	
	public void ShowLeaderboards()
	{
		AndroidManager.Instance.ShowLeaderboards();		
	}
	
	public void ShowAchievemens()
	{
		AndroidManager.Instance.ShowAchievemens();
	}
}

/// <summary>
/// Selects which purchase the shared popup prices and BtYes applies.
/// </summary>
public enum BtnType { Buy, Speed, Accel, MPG }
