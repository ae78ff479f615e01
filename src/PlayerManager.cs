/*
 * Holds run-wide state: game speed, fuel, coin multiplier, checkpoint progress and play flags, and
 * refreshes the HUD every frame. Fuel drains one unit per second while isGamePlay is set. When
 * fuel reaches zero, play stops, and once speed is 0.1 or lower a continue popup appears 1.5
 * seconds later. The popup's buttons send their messages to this object. OneMoreTime spends 250
 * coins to refill the tank, otherwise GameOver submits the score and loads ReadyScene after 1.5
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class PlayerManager : MonoSingletonSC<PlayerManager> {
	
	private float speed;
	private float createTime;
	
	public bool isGamePlay;
	public bool isGameOver;
	
	public bool isMagnet;
	public bool isBonus;
	
	private PlayerCtrl playerCtrl;
	private Transform fuelObj;
	private UISlider fuelSlider;
	private UISlider checkPointSlider;
	private UILabel lbKm;
	private UILabel lbCoin;
	
	public GameObject parentObj;
	public GameObject popup;
	private GameObject popupClone;
	
	private Transform checkPointTr;
	
	/// <summary>
	/// Written every frame by PlayerCtrl and read by other objects, such as the road pieces.
	/// </summary>
	public float GameSpeed
	{
		get
		{
			return speed;
		}
		set
		{
			speed = value;
		}
	}
	
	public float CreateObj
	{
		get
		{
			return createTime;
		}
	}
	
	private float fuel;
	private int bonusCoin;
	
	private float checkPointPosZ;
	
	public float maxfuel;
	public float maxSpeed;
	public float carAccel;
	public float handling;
	
	public AudioClip gameOverSfx;
	
	void Awake()
	{
		playerCtrl = GameObject.Find("Player").GetComponent<PlayerCtrl>();
		fuelObj = GameObject.Find("Fuel").GetComponent<Transform>();
		fuelSlider = fuelObj.GetComponent<UISlider>();
		checkPointSlider = GameObject.Find("CHKP").GetComponent<UISlider>();
		lbKm = fuelObj.FindChild("LabelKm").GetComponent<UILabel>();
		lbCoin = GameObject.Find("LabelCoin").GetComponent<UILabel>();
		checkPointTr = GameObject.Find("CheckPoint").GetComponent<Transform>();
	}
	
	// Use this for initialization
	void Start () {
	
		bonusCoin = 1;
		
		lbCoin.text = string.Format("{0}", PlayerPrefs.GetInt("MYCOIN"));

		checkPointPosZ = 2800.0f;
	}
	
	public void SetStat(int count)
	{
		CarData.Instance.SelectCar(count);
		
		// For example, MPG 4 gives maxfuel 70, Speed 4 gives maxSpeed 60, and Accel 3 gives
		// carAccel 11.
		maxfuel = 50 + CarData.Instance.GetCarData().MPG * 5.0f;
		maxSpeed = 40 + CarData.Instance.GetCarData().Speed * 5.0f;
		carAccel = 5 + CarData.Instance.GetCarData().Accel * 2.0f;
		
		fuel = maxfuel;
	}
	
	// Update is called once per frame
	void Update () {
	
		

		// Speed 0 gives 2; speed 80 gives 0.4, which is raised to the 0.5 floor.
		createTime = (100 - speed)* 0.02f;
		
		if(createTime <= 0.5f)
		{
			createTime = 0.5f;
		}
		
		// Displays 3.2 × speed; for example, speed 50 shows "160 Km".
		lbKm.text = string.Format("{0:N0} Km", 320.0f * speed/100f);
		
		CarFuel();
		CheckPoint ();	
		
		if(isBonus)
		{
			bonusCoin = 2;	
		}
		else
		{
			bonusCoin = 1;
		}
		
		
	}
	
	public void GameGo()
	{
		playerCtrl.playerState = PlayerState.Go;	
	}
	
	void CheckPoint()
	{
		
		// Reads 1 when the checkpoint is at z 0 and 0 when it is at checkPointPosZ.
		checkPointSlider.value = (checkPointPosZ - checkPointTr.position.z)/checkPointPosZ;

		
	}
	
	void CarFuel()
	{
		if(isGamePlay) 
		{
			fuel -= Time.deltaTime;
		}
		
		
		// A fixed cap of 100, independent of maxfuel.
		if(fuel >= 100)
		{
			fuel = 100;	
		}
		
		if(fuel <= 0)
		{
			fuel = 0;	
			isGamePlay = false;
			
			if(speed <= 0.1f)
			{
				CreatePopup();
			}
		}
		
		fuelSlider.value = fuel / maxfuel;
	}
	
	/// <summary>
	/// Ensures only one popup per empty tank; it is reset after a paid continue.
	/// </summary>
	bool isPopup;
	
	void CreatePopup()
	{
		if(!isGamePlay && !isPopup)
		{
			isPopup = true;
			
			StartCoroutine(ShowPopup());
		}
	}
	
	IEnumerator ShowPopup()
	{
		yield return new WaitForSeconds(1.5f);
		
		popupClone = NGUITools.AddChild(parentObj, popup);
		popupClone.transform.FindChild("ButtonYes").GetComponent<UIButtonMessage>().target = gameObject;
		popupClone.transform.FindChild("ButtonNo").GetComponent<UIButtonMessage>().target = gameObject;
		
	}
	
	public void GetFuel(float _fuel)
	{
		fuel += _fuel;
		
		if(fuel >= maxfuel)
		{
			fuel = maxfuel;	
		}
	}
	
	public void GetCoin()
	{
		int count = PlayerPrefs.GetInt("MYCOIN");
		// bonusCoin is 2 while isBonus is set, otherwise 1.
		count += 1 * bonusCoin;
		
		lbCoin.text = string.Format("{0}", count);
		
		PlayerPrefs.SetInt("MYCOIN", count);
	}
	
	void OneMoreTime()
	{
		int coin = PlayerPrefs.GetInt("MYCOIN");
		
		if(coin >= 250)
		{
			coin -= 250;
			
			PlayerPrefs.SetInt("MYCOIN", coin);
			
			
			isGamePlay = true;
			// GetFuel clamps this to maxfuel, so it gives a full tank.
			GetFuel(100);
			GameGo();
			
			// The popup is removed after a 1-second delay.
			Destroy(popupClone, 1.0f);
			
			isPopup = false;
			
		}
		else
		{
			GameOver();	
		}
	}
	
	void GameOver()
	{
		int coin = PlayerPrefs.GetInt("MYCOIN");
		
		PlayerPrefs.SetInt("MYCOIN", coin);
		
		GameManager.Instance.GetComponent<AudioSource>().volume = 0.0f;
		
		AudioManager.Instance.Play(gameOverSfx, Vector3.zero);
		
		isGameOver = true;
		
		GameManager.Instance.GameOver();
		StartCoroutine(GoReady());
			
		
	}
	
	IEnumerator GoReady()
	{
		GameManager.Instance.SumitScore();
		
		yield return new WaitForSeconds(1.5f);
		
		Application.LoadLevel("ReadyScene");
	}	
	
	/// <summary>
	/// Sets the denominator for the checkpoint slider.
	/// </summary>
	public void CheckPointPos(float posZ)
	{
		checkPointPosZ = posZ;
	}

}
