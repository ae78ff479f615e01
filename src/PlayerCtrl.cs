/*
 * Drives the player's car. Each frame, speed is integrated from accel and published to
 * PlayerManager.GameSpeed, and a four-state machine (Go, Accel, Crash, Stop) picks the next accel.
 * FixedUpdate turns the joystick's x axis into sideways velocity and yaw, and pushes the car
 * forward in z once speed exceeds maxSpeed. Enemy collisions switch to Crash. Triggers handle
 * checkpoint refuelling, boosters and item pickups, and each pickup starts a timed coroutine that
 * shows one of five HUD icons.
 */
using UnityEngine;
using System.Collections;

public class PlayerCtrl : MonoBehaviour {

	public float speed;
	public float speedUp;
	public float carAccel;

	public PlayerState playerState;
	
	private Transform tr;
	private GameObject myCar;
	
	private float halfScreen;
	private float maxSpeed;
	private float accel;
	private float handling;
	/// <summary>
	/// Forward offset: zero up to maxSpeed, then half of the excess, capped at 8.
	/// </summary>
	private float posZ;
	
	/// <summary>
	/// While true, the Crash state hands control straight back to Go.
	/// </summary>
	private bool isInvincible;
	
	private MotionBlur motionBlur;
	
	/// <summary>
	/// HUD icons, one per item kind: 0 bonus coin, 1 fuel, 2 speed up, 3 magnet, 4 invincible; only
	/// one is shown at a time.
	/// </summary>
	private GameObject item0;
	private GameObject item1;
	private GameObject item2;
	private GameObject item3;
	private GameObject item4;

	public AudioClip carIdle;
	public AudioClip carDrive;
	public AudioClip powerSfx;
	public AudioClip crashSfx;

	private AudioSource audioSrc;
	private AudioSource skidSrc;
	
	public EasyJoystick controller;
	
	private GameObject sparkEffect;
	
	void Awake()
	{
		tr = GetComponent<Transform>();
		sparkEffect = Resources.Load("Spark") as GameObject;
		motionBlur = Camera.main.GetComponent<MotionBlur>();
		motionBlur.enabled = false;
		audioSrc = GetComponent<AudioSource>();
		skidSrc = tr.FindChild("SkidSound").GetComponent<AudioSource>();
		item0 = GameObject.Find("Item0");
		item1 = GameObject.Find("Item1");
		item2 = GameObject.Find("Item2");
		item3 = GameObject.Find("Item3");
		item4 = GameObject.Find("Item4");
		
		item0.SetActive(false);
		item1.SetActive(false);
		item2.SetActive(false);
		item3.SetActive(false);
		item4.SetActive(false);

	}
	
	// Use this for initialization
	void Start () {
	
		halfScreen = Screen.width * 0.5f;
		
		// An unset key gives 0, so the car prefab Car_0 and stat row 0 are used.
		int count = PlayerPrefs.GetInt("MYCURRENTCAR");
		
		myCar = Resources.Load("Car_" + count) as GameObject;
		
		// Must run before the stat reads below, because SetStat fills in carAccel and maxSpeed on
		// PlayerManager.
		PlayerManager.Instance.SetStat(count);
		
		GameObject car = Instantiate(myCar, tr.position, myCar.transform.rotation) as GameObject;

		car.transform.parent = tr;
		
		isInvincible = false;
		speed = 0;
		accel = 0;
		posZ = 0;
		
		carAccel = PlayerManager.Instance.carAccel;
		maxSpeed = PlayerManager.Instance.maxSpeed;
		handling = PlayerManager.Instance.handling;
		
		rigidbody.WakeUp();
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// Euler integration; for example, accel 10 at deltaTime 0.02 adds 0.2 to speed.
		speed += accel * Time.deltaTime;
		
		PlayerManager.Instance.GameSpeed = speed;
		
		if(speed < maxSpeed)
		{
			posZ = 0.0f;	
		}
		else
		{
			// With maxSpeed 60, speed 70 gives posZ 5, and speed 80 gives 10, which is capped to 8
			// below.
			posZ = (speed - maxSpeed) * 0.5f;
		}
		
		if(posZ > 8.0f)
		{
			posZ = 8.0f;	
		}
		
		GamePlay();
		CurrentState();
		
		if(playerState == PlayerState.Go)
		{
			audioSrc.volume = speed/100.0f;
		}
		
	}
	
	void GamePlay()
	{
		// Once play stops, Stop is forced every frame, overriding any other state or coroutine.
		if(!PlayerManager.Instance.isGamePlay) 
		{
			playerState = PlayerState.Stop;	
		}
	}
	
	void CurrentState()
	{
		switch(playerState)
		{
		case PlayerState.Go:
			PlayerGo();
			break;
		case PlayerState.Accel:
			PlayerAccel();
			break;
		case PlayerState.Crash:
			PlayerCrash();
			break;
		case PlayerState.Stop:
			PlayerStop();
			break;
		}
	}
	
	void PlayerGo()
	{
		if(audio.clip != carDrive)
		{
			// tr.rotation.y is a quaternion component, so it is zero only when the car has no yaw;
			// the clip swap waits until steering is centred.
			if(tr.rotation.y == 0)
			{
				audio.clip = carDrive;
				audio.Play();
			}
		}
		
		// Below maxSpeed the car gains carAccel per second; above it, it loses 10 per second, so
		// speed hovers around maxSpeed.
		if(speed <= maxSpeed)
		{
			accel = carAccel;	
		}
		else if(speed > maxSpeed)
		{
			accel = -10.0f;	
		}
		else
		{
			accel = 0;
		}
		
		motionBlur.enabled = false;
	}
	
	void PlayerAccel()
	{
		// Accelerates at 10 until speed reaches maxSpeed + 20, then returns to Go, which brakes it
		// back down; blur shows only while speed is more than 5 over maxSpeed.
		speedUp = 20.0f;
		
		if(speed < maxSpeed + speedUp)
		{
			accel = 10.0f;	
		}
		else
		{
			playerState = PlayerState.Go;
		}
		
		if(maxSpeed + 5.0f < speed)
		{
			motionBlur.enabled = true;	
		}	
	}
	
	void PlayerStop()
	{		
		if(audio.clip != carIdle)
		{
			if(tr.rotation.y == 0)
			{
				audio.clip = carIdle;
				audio.Play();
			}
		}
		
		// Brakes at 10 per second; because a frame can overshoot, speed is snapped to exactly 0
		// once it is no longer positive.
		if(speed > 0)
		{
			accel = -10.0f;	
		}
		else
		{
			accel = 0;
			speed = 0;
		}

		motionBlur.enabled = false;
	}
	
	void PlayerCrash()
	{
		
		if(isInvincible)
		{
			playerState = PlayerState.Go;	
		}
		
		// A crash brakes at 80 per second until stopped, then resumes in Go.
		if(speed > 0)
		{
			accel = -80;	
		}
		else
		{
			accel = 0;
			speed = 0;
			playerState = PlayerState.Go;
		}
		motionBlur.enabled = false;
	}
	
	
	void FixedUpdate()
	{
		
		// At speeds of 1 or below, the rigidbody is left untouched, so neither steering nor the z
		// pinning is applied.
		if(speed <= 1.0f)
		{
			return;	
		}
		
		float xpos = controller.JoystickAxis.x;
		
		Vector3 xMove = new Vector3(xpos, 0.0f, 0.0f);
		
		// For example, a stick x of 0.5 with handling 3 gives a sideways velocity of 3.
		rigidbody.velocity = xMove * 2 * handling;

		// Height is pinned at 0.1 and z is set to posZ on every physics step.
		rigidbody.position = new Vector3(rigidbody.position.x, 0.1f, posZ);

		// Yaw is 2 degrees per unit of sideways velocity, so a velocity of 3 tilts the car 6
		// degrees.
		rigidbody.rotation = Quaternion.Euler(0, rigidbody.velocity.x * 2, 0);
	
		skidSrc.volume = Mathf.Abs(xpos);
		
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.tag == "ENEMY")
		{
			// The first contact point positions the spark effect.
			ContactPoint cp = collision.contacts[0];
			
			CameraShake.shake = 0.2f;
			
			AudioManager.Instance.Play(crashSfx, tr.position);
			
			playerState = PlayerState.Crash;

			Instantiate(sparkEffect, cp.point, Quaternion.identity);

		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.collider.tag == "CHECKPOINT")
		{
			// Refuels 70% of maxfuel; GetFuel clamps the total to maxfuel.
			PlayerManager.Instance.GetFuel(PlayerManager.Instance.maxfuel * 0.7f);
			other.collider.SendMessage("CheckPoint", SendMessageOptions.DontRequireReceiver);
		}

		if(other.collider.tag == "BOOSTER")
		{
			AudioManager.Instance.Play(powerSfx, tr.position);
			
			playerState = PlayerState.Accel;
		}
		
		if(other.collider.tag == "ITEM")
		{
			// Any pickup first clears the magnet and invincibility flags before its own effect
			// starts.
			PlayerManager.Instance.isMagnet = false;
			isInvincible = false;
			
			// Values outside 0–4 match no case, and the item is only destroyed.
			int randomItem = other.collider.GetComponent<RandomItem>().randomItem;
			
			switch(randomItem)
			{
			case 0:
				// Stopping by name before starting restarts the effect's timer instead of running
				// two copies.
				StopCoroutine("BonusCoin");
				StartCoroutine("BonusCoin");
				break;
			case 1:
				Fuel();
				break;
			case 2:
				StopCoroutine("SpeedUp");
				StartCoroutine("SpeedUp");
				break;
			case 3:
				StopCoroutine("Magnet");
				StartCoroutine("Magnet");
				break;
			case 4:
				StopCoroutine("Invincible");
				StartCoroutine("Invincible");
				break;
			}
			
			Debug.Log(randomItem);
			
			Destroy(other.gameObject);
		}
	}
	
	/// <summary>
	/// Doubles coin pickups for 10 seconds through isBonus, showing icon 0.
	/// </summary>
	IEnumerator BonusCoin()
	{
		item0.SetActive(false);
		item1.SetActive(false);
		item2.SetActive(false);
		item3.SetActive(false);
		item4.SetActive(false);
		
		PlayerManager.Instance.isBonus = true;
		
		item0.SetActive(true);
		
		yield return new WaitForSeconds(10.0f);
		
		PlayerManager.Instance.isBonus = false;
		
		item0.SetActive(false);

		yield return null;
	}
	
	/// <summary>
	/// Adds 10 fuel at once; the icon is shown for 3 seconds.
	/// </summary>
	void Fuel()
	{
		item0.SetActive(false);
		item1.SetActive(false);
		item2.SetActive(false);
		item3.SetActive(false);
		item4.SetActive(false);
		
		PlayerManager.Instance.GetFuel(10.0f);
		
		StopCoroutine("DisAbleFuel");
		StartCoroutine("DisAbleFuel");
	}
	
	IEnumerator DisAbleFuel()
	{
		item0.SetActive(false);
		item1.SetActive(false);
		item2.SetActive(false);
		item3.SetActive(false);
		item4.SetActive(false);
		
		item1.SetActive(true);
		
		yield return new WaitForSeconds(3.0f);
		
		item1.SetActive(false);
		
		yield return null;
	}
	
	/// <summary>
	/// Sets isMagnet for 7 seconds, showing icon 3.
	/// </summary>
	IEnumerator Magnet()
	{
		item0.SetActive(false);
		item1.SetActive(false);
		item2.SetActive(false);
		item3.SetActive(false);
		item4.SetActive(false);
		
		PlayerManager.Instance.isMagnet = true;
		
		item3.SetActive(true);
		
		yield return new WaitForSeconds(7.0f);

		PlayerManager.Instance.isMagnet = false;
		
		item3.SetActive(false);
		
		yield return null;
	}
	
	/// <summary>
	/// Reasserts Accel once a second for about six seconds, so the boost resumes even after
	/// PlayerAccel has switched back to Go or a crash has intervened.
	/// </summary>
	IEnumerator SpeedUp()
	{
		item0.SetActive(false);
		item1.SetActive(false);
		item2.SetActive(false);
		item3.SetActive(false);
		item4.SetActive(false);
		
		playerState = PlayerState.Accel;
		
		item2.SetActive(true);
		
		yield return new WaitForSeconds(1.0f);
		
		playerState = PlayerState.Accel;
		
		yield return new WaitForSeconds(1.0f);
		
		playerState = PlayerState.Accel;
		
		yield return new WaitForSeconds(1.0f);
		
		playerState = PlayerState.Accel;
		
		yield return new WaitForSeconds(1.0f);
		
		playerState = PlayerState.Accel;
		
		yield return new WaitForSeconds(1.0f);
		
		playerState = PlayerState.Accel;
		
		yield return new WaitForSeconds(1.0f);
		
		playerState = PlayerState.Accel;
		
		item2.SetActive(false);

		yield return null;
	}
	
	/// <summary>
	/// Grants 10 seconds of invincibility and reasserts Accel every 2 seconds.
	/// </summary>
	IEnumerator Invincible()
	{
		item0.SetActive(false);
		item1.SetActive(false);
		item2.SetActive(false);
		item3.SetActive(false);
		item4.SetActive(false);
		
		isInvincible = true;
		
		item4.SetActive(true);
		
		playerState = PlayerState.Accel;
		
		yield return new WaitForSeconds(2.0f);
		
		playerState = PlayerState.Accel;
		
		yield return new WaitForSeconds(2.0f);
		
		playerState = PlayerState.Accel;
		
		yield return new WaitForSeconds(2.0f);
		
		playerState = PlayerState.Accel;
		
		yield return new WaitForSeconds(2.0f);
		
		playerState = PlayerState.Accel;
		
		yield return new WaitForSeconds(2.0f);
		
		isInvincible = false;
		
		item4.SetActive(false);
		
		yield return null;
	}

	public bool IsInvincible()
	{
		return isInvincible;	
	}

}

/// <summary>
/// The order matters only through the switch in CurrentState.
/// </summary>
public enum PlayerState { Go, Accel, Crash, Stop }
