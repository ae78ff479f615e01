/*
 * Plays the game end to end from text commands and checks what it leaves behind. Before each test,
 * GameTest resets Engine, clears PlayerPrefs, sets the store and sign-in flags to unpaid and
 * signed out, and routes Console output into a log. Because that state is global, the assembly
 * attribute runs tests one at a time. Each test hands lines such as touch, tick, hit, key, axis,
 * add and gui to Play.Run. It then asserts on saved prefs, on which objects are active, on widget
 * values and on the calls written to the log.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts at the title with clean PlayerPrefs and goes on through the start's scenes and commands.
public abstract class GameTest {
	/// <summary>
	/// Gathers everything written to Console once the constructor redirects it, so Log holds the
	/// whole output of the current test.
	/// </summary>
	StringWriter log = new StringWriter();

	protected GameTest () {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		GoogleIAB.paid = false;
		PlayGameServices.signedIn = false;
		// Redirection comes before the title loads, so output from the title's start-up is
		// captured too.
		Console.SetOut(log);
		Scenes.Load("StartMenu");
		// One short tick lets the title scene run its start-up, which the first test shows marks
		// cars 0 and 1 as bought.
		Run("tick 0.1");
	}

	protected string Log { get { return log.ToString(); } }
	protected static void Run (params string[] lines) { foreach(string line in lines) Play.Run(line); }
	protected static bool Active (string name) { return GameObject.Find(name) != null; }
	protected static T Find<T> (string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	protected static int Pref (string key) { return PlayerPrefs.GetInt(key); }

	/// <summary>
	/// Coins are saved before ButtonStart so the garage opens with that balance.
	/// </summary>
	protected static void Garage (int coins) {
		PlayerPrefs.SetInt("MYCOIN", coins);
		Run("touch ButtonStart", "tick 0.1");
	}

	// car 0 on the road for 8 s; random is what each item box draws
	protected static PlayerCtrl Race (int random = 100, int coins = 0) {
		UnityEngine.Random.source = new Fixed(random);
		Garage(coins);
		Run("touch ButtonStart", "tick 8");
		return Find<PlayerCtrl>("Player");
	}

	/// <summary>
	/// Only Next(min, max) is overridden, so NextDouble and insideUnitSphere stay random. The value
	/// comes back even when it lies outside the asked range.
	/// </summary>
	protected class Fixed : System.Random {
		int value;
		public Fixed (int value) { this.value = value; }
		public override int Next (int min, int max) { return value; }
	}
}

public class Jobs : GameTest {
	[Fact]
	public void Title_SetsUpTheCarsOnce_AndStartOpensTheGarage () {
		Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { Pref("MYCAR_0_BOUGHT"), Pref("MYCAR_1_BOUGHT"), Pref("MYCAR_2_BOUGHT"), Pref("MYCAR_3_BOUGHT") });
		// Raising a level and reloading the title checks that the start-up does not overwrite
		// saved car data.
		PlayerPrefs.SetInt("MYCAR_0_SPEED", 3);
		Scenes.Load("StartMenu");
		Run("tick 0.1", "touch ButtonStart", "tick 0.1");
		Assert.Equal(3, Pref("MYCAR_0_SPEED"));
		Assert.True(Active("ReadySceneManager"));
	}

	[Fact]
	public void Garage_GoesRoundTheCars_ShowingLevelsAndBuyButtons () {
		Garage(0);
		// The sliders show level over 8: speed level 1 gives 1/8 = 0.125, max speed 5 gives 0.625,
		// and car 2's accel 3 gives 0.375.
		Assert.Equal(0.125f, Find<UISlider>("SpeedInfo").value);
		Assert.Equal(0.625f, Find<UISlider>("MaxSpeedInfo").value);
		// Two rights go from car 0 to car 2, which is unowned and has the coin ButtonBuy. Car 3
		// has the in-app ButtonCarBuy, right from car 3 wraps to car 0, and left from car 0 wraps
		// to car 3.
		Run("touch ButtonRight", "touch ButtonRight", "tick 0.1");
		Assert.True(Active("MyCar_2") && !Active("MyCar_0") && Active("ButtonBuy") && !Active("ButtonCarBuy"));
		Assert.Equal(0.375f, Find<UISlider>("AccelerationInfo").value);
		Run("touch ButtonRight");
		Assert.True(Active("ButtonCarBuy") && !Active("ButtonBuy"));
		Run("touch ButtonRight");
		Assert.True(Active("MyCar_0") && !Active("ButtonCarBuy"));
		Run("touch ButtonLeft");
		Assert.True(Active("MyCar_3"));
	}

	[Theory]
	[InlineData("ButtonSpeed", "MYCAR_0_SPEED", 2000)]
	[InlineData("ButtonAccel", "MYCAR_0_ACCEL", 1000)]
	[InlineData("ButtonMPG", "MYCAR_0_MPG", 3000)]
	public void Upgrade_ShowsThePrice_YesPaysAndRaisesTheLevel (string button, string level, int price) {
		// With 5000 coins each level-1 upgrade is affordable. A one-level rise from 1 to 2 costs
		// the listed price, and the lower balance unlocks no achievement.
		Garage(5000);
		Run("touch " + button, "tick 1");
		Assert.Equal(price.ToString(), Find<UILabel>("Cost").text);
		Run("touch ButtonYes", "tick 2");
		Assert.Equal(5000 - price, Pref("MYCOIN"));
		Assert.Equal(2, Pref(level));
		Assert.False(Active("ButtonYes"));
		Assert.DoesNotContain("unlockAchievement", Log);
	}

	[Fact]
	public void BuyCar2_For20000Coins () {
		// Exactly the car's price, so the balance ends at 0.
		Garage(20000);
		Run("touch ButtonRight", "touch ButtonRight", "touch ButtonBuy", "tick 1");
		Assert.Equal("20000", Find<UILabel>("Cost").text);
		Run("touch ButtonYes", "tick 2");
		Assert.Equal(1, Pref("MYCAR_2_BOUGHT"));
		Assert.Equal(0, Pref("MYCOIN"));
		Assert.False(Active("ButtonBuy"));
	}

	[Fact]
	public void StartRace_OnlyWithAnOwnedCar_WhoseStatsDriveTheRace () {
		Garage(0);
		// Car 3 is unowned, so Start stays in the garage. Two more lefts reach car 1 (3 → 2 → 1),
		// which is owned, and its stats set maxSpeed to 50.
		Run("touch ButtonLeft", "touch ButtonStart", "tick 1");
		Assert.True(Active("ReadySceneManager"));
		Run("touch ButtonLeft", "touch ButtonLeft", "touch ButtonStart", "tick 0.1");
		Assert.Equal(1, Pref("MYCURRENTCAR"));
		Assert.Equal(50f, Find<PlayerManager>("PlayerManager").maxSpeed);
	}

	[Fact]
	public void InappShop_RefusesUnpaid_AndGivesCar3WhenPaid () {
		Garage(0);
		Run("touch ButtonLeft", "touch ButtonCarBuy");
		Assert.Contains("purchaseFailedEvent", Log);
		// The unpaid store stub logs a failure and saves neither the car nor the purchase count.
		Assert.Equal(0, Pref("MYCAR_3_BOUGHT") + Pref("INAPP"));
		GoogleIAB.paid = true;
		Run("touch ButtonCarBuy");
		Assert.Equal(1, Pref("MYCAR_3_BOUGHT"));
		Assert.Equal(1, Pref("INAPP"));
		Assert.False(Active("ButtonCarBuy"));
	}

	[Fact]
	public void LeaderboardsAndAchievements_SignInWhenNeeded_ThenShow () {
		Garage(0);
		Run("touch ButtonLeaderboards", "touch ButtonAchievements");
		// Only one non-silent authenticate line may appear, so the second button reuses the
		// sign-in made by the first.
		Assert.Single(Log.Split('\n'), l => l.Contains("authenticate") && !l.Contains("Silent"));
		Assert.Contains("showLeaderboards", Log);
		Assert.Contains("showAchievements", Log);
	}

	[Fact]
	public void Coins_Reaching100000_UnlockTheCoinAchievement () {
		// 102000 minus the 2000 speed upgrade is exactly 100000, the balance the achievement
		// needs.
		Garage(102000);
		Run("touch ButtonSpeed", "tick 1", "touch ButtonYes");
		Assert.Equal(100000, Pref("MYCOIN"));
		Assert.Contains("unlockAchievement YOUR_ACHIEVEMENT_ID_1", Log);
	}

	[Fact]
	public void Race_ClimbsToTopSpeed_ScrollsTheRoad_AndSteers () {
		// Race defaults to 100, which draws item 0. After 8 s the car sits near its top speed of
		// about 45.
		PlayerCtrl car = Race();
		Assert.InRange(car.speed, 44f, 46f);
		Assert.Contains("Player plays CarDrive", Log);
		Assert.StartsWith("14", Find<UILabel>("LabelKm").text);
		Assert.InRange(GameObject.Find("Road0").transform.position.z, 0f, 300f);
		// An axis of 1 held for a second moves the car more than 5 units to the right.
		Run("axis 1", "tick 1");
		Assert.True(car.transform.position.x > 5f);
	}

	[Fact]
	public void Fuel_RunsOut_ThenNoEndsTheRun_SubmitsTheScore_AndOpensTheGarage () {
		PlayerCtrl car = Race();
		// 8 plus 62 seconds of driving empties the tank. ButtonNo then ends the run and submits a
		// four-digit score starting with 2.
		Run("tick 62");
		Assert.Equal(0f, car.speed);
		Run("touch ButtonNo", "tick 2");
		Assert.Matches(@"submitScore YOUR_LEADERBOARD_ID 2\d{3}\b", Log);
		Assert.True(Active("ReadySceneManager"));
	}

	[Fact]
	public void CheckPoint_Refuels70PercentOfTheTank () {
		Race();
		// The checkpoint comes at 40 s. Landing at about 0.97 after adding 0.70 means about 0.27
		// of the tank was left.
		Run("tick 32", "hit CheckPoint", "tick 0.02");
		Assert.InRange(Find<UISlider>("Fuel").value, 0.96f, 0.98f);
	}

	[Fact]
	public void Booster_SpeedsPastTopSpeed_WithMotionBlurAndItsSound () {
		PlayerCtrl car = Race();
		Run("hit Booster", "tick 1.5");
		Assert.True(car.speed > 55f && Find<MotionBlur>("Main Camera").enabled);
		Assert.Contains("Sound PowerSfx", Log);
		Run("tick 5");
		Assert.True(car.speed < 46f && !Find<MotionBlur>("Main Camera").enabled);
	}

	[Fact]
	public void Crash_SoundShakeSparkAndHardBraking_ThenGoAgain () {
		PlayerCtrl car = Race();
		// Right after the hit, the shake is set and a spark clone exists. 0.3 s later the speed
		// has fallen to 15–30 and the camera is back at (0, 3, -6). After another second the car
		// is in Go again.
		Run("hit Enemy");
		Assert.Equal(0.2f, CameraShake.shake);
		Assert.Contains("Sound CrashSfx", Log);
		Assert.True(Active("Spark(Clone)"));
		Run("tick 0.3");
		Assert.InRange(car.speed, 15f, 30f);
		Assert.Equal("(0.0, 3.0, -6.0)", GameObject.Find("Main Camera").transform.position.ToString());
		Run("tick 1");
		Assert.Equal(PlayerState.Go, car.playerState);
		Assert.True(car.speed > 1f);
	}

	[Theory]
	[InlineData(100, "Item0", 10)]
	[InlineData(300, "Item1", 3)]
	[InlineData(500, "Item2", 6)]
	[InlineData(700, "Item3", 7)]
	[InlineData(900, "Item4", 10)]
	public void ItemBox_GivesItsItem_WithItsIconForItsTime_FromTheLastBox (int random, string icon, int seconds) {
		Race(random);
		Run("hit ItemBox0", "tick 1", "hit ItemBox1", "tick 0.1");
		Assert.True(Active(icon));
		Assert.False(Active("ItemBox0"));
		Run("tick " + (seconds - 1));
		Assert.True(Active(icon));
		Run("tick 1");
		Assert.False(Active(icon));
	}

	[Fact]
	public void GetCoin_AddsOne_OrTwoDuringTheBonus () {
		// Random 100 gives item 0, the bonus: one coin before it and two during it make 3.
		Race(100);
		PlayerManager.Instance.GetCoin();
		Assert.Equal("1", Find<UILabel>("LabelCoin").text);
		Run("hit ItemBox0", "tick 0.1");
		PlayerManager.Instance.GetCoin();
		Assert.Equal(3, Pref("MYCOIN"));
	}

	[Fact]
	public void Escape_ShowsTheAd_ThenTheStorePage_AndQuits () {
		// Split yields one more part than there are matches, so a length of 2 means the
		// interstitial was asked for exactly once.
		Run("key Escape", "tick 0.02", "key Escape", "tick 0.02", "key Escape", "tick 2");
		Assert.Equal(2, Log.Split("displayInterstital").Length);
		Assert.Contains("OpenURL https://play.google.com/store", Log);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void OtherScripts_Bullet_Monster_Example_Test_RotationSelf () {
		// Each add line names an object and optionally a component and fields. Touching Target
		// removes it, the bullet moves forward and is gone by 2.1 s, and Monster spawns a Ghost
		// clone. The bar is compared, to three places, with the sine of the previous frame's time.
		Run("add Bullet Bullet", "add Ghost", "add Target", "add Monster Monster enemy=Ghost", "add Bar UISlider", "add Example Example bars=Bar",
			"add Spin RotationSelf", "add Clock test", "touch Target", "tick 1");
		Assert.True(GameObject.Find("Bullet").transform.position.z > 0.7f);
		Assert.False(Active("Target"));
		Assert.True(Active("Ghost(Clone)"));
		Assert.Equal(Mathf.Sin(Time.time - Time.deltaTime) * 0.5f + 0.5f, Find<UISlider>("Bar").value, 3);
		Assert.NotEqual(0f, GameObject.Find("Spin").transform.rotation.z);
		Assert.Contains("0 : 0 : ", Log);
		Run("tick 1.1");
		Assert.False(Active("Bullet"));
		// Monster is switched off before Spin is touched, and Spin is expected to stay active
		// after that touch.
		GameObject.Find("Monster").SetActive(false);
		Run("touch Spin", "tick 0.1");
		Assert.True(Active("Spin"));
	}

	[Theory]
	[InlineData("add Exit EasyButton", "add Exit ExitButton", "touch Exit")]
	[InlineData("add Layer GuiLayer", "gui Main menu", "tick 0.02")]
	public void ExitButtonAndGuiLayer_GoBackToTheTitle (string first, string second, string third) {
		Garage(0);
		Run(first, second, third, "tick 0.1");
		Assert.True(Active("TitleManager"));
	}
}
