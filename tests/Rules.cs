/*
 * Checks garage and race rules at their edges, using the same command-driven setup and fixed
 * number source as the other tests.
 */
using UnityEngine;
using Xunit;

public class Rules : GameTest {
	[Fact]
	public void Upgrade_NoLeavesAll_TooFewCoinsOpensTheInappPopup_TopLevelHasNoPopup () {
		// One coin under the 2000 speed price. No closes the popup. Yes keeps coins and level
		// unchanged and opens the Buy10000 popup. With speed at level 5, moving right then left
		// reloads car 0, and no popup opens.
		Garage(1999);
		Run("touch ButtonSpeed", "tick 1", "touch ButtonNo", "tick 1.5");
		Assert.False(Active("ButtonYes"));
		Run("touch ButtonSpeed", "tick 1", "touch ButtonYes", "tick 3");
		Assert.Equal(1999, Pref("MYCOIN"));
		Assert.Equal(1, Pref("MYCAR_0_SPEED"));
		Assert.True(Active("Buy10000"));
		Run("touch Exit", "tick 1.5");
		PlayerPrefs.SetInt("MYCAR_0_SPEED", 5);
		Run("touch ButtonRight", "touch ButtonLeft", "touch ButtonSpeed", "tick 1");
		Assert.False(Active("ButtonYes"));
	}

	[Fact]
	public void CarData_LaterCarsStartHigher_UnderTopLevels_LevelUpRaisesOneStat () {
		CarData data = CarData.Instance;
		// Car 2 reads accel 4 after SetAccel(2) and 3 after ResetData, so that call raised only
		// car 2's accel by one level.
		data.SetAccel(2);
		data.SelectCar(2);
		CarData.Car car2 = data.GetCarData();
		Assert.Equal(new[] { 3, 4, 3 }, new[] { car2.Speed, car2.Accel, car2.MPG });
		data.SelectCar(1);
		CarData.Car car1 = data.GetCarData();
		Assert.True(car1.Speed < car2.Speed && car1.MaxSpeed < car2.MaxSpeed && car2.MaxSpeed <= 8);
		data.ResetData();
		data.SelectCar(2);
		Assert.Equal(3, data.GetCarData().Accel);
	}

	[Fact]
	public void Fuel_NeverPastTheTank () {
		Race(300);
		// A checkpoint and an item box together still leave the fuel slider at most 1.
		Run("hit CheckPoint", "hit ItemBox0", "tick 0.02");
		Assert.InRange(Find<UISlider>("Fuel").value, 0.99f, 1f);
	}

	[Fact]
	public void OneMoreTime_With250Coins_RefuelsAndGoesOn_WithoutThemEndsTheRun () {
		// One more time costs all 250 coins and refills the tank. With no coins left, the second
		// Yes ends the run and reopens the garage.
		PlayerCtrl car = Race(coins: 250);
		Run("tick 62", "touch ButtonYes", "tick 3");
		Assert.Equal(0, Pref("MYCOIN"));
		Assert.InRange(Find<UISlider>("Fuel").value, 0.9f, 1f);
		Assert.True(car.speed > 10f);
		Run("tick 60", "touch ButtonYes", "tick 2");
		Assert.True(Active("ReadySceneManager"));
	}

	[Fact]
	public void Invincible_CarDoesNotBrakeOnACrash () {
		// Random 900 gives item 4; after a crash the speed stays above 40 instead of falling to
		// 15–30.
		PlayerCtrl car = Race(900);
		Run("hit ItemBox0", "tick 0.1", "hit Enemy", "tick 0.3");
		Assert.True(car.IsInvincible());
		Assert.True(car.speed > 40f);
	}

	[Fact]
	public void RandomItem_FiveThresholds () {
		// Values sit in pairs on each band edge, so i / 2 is the expected item: 0 and 200 give 0,
		// and 801 and 999 give 4.
		int[] randoms = { 0, 200, 201, 400, 401, 600, 601, 800, 801, 999 };
		for(int i = 0; i < randoms.Length; i++)
		{
			UnityEngine.Random.source = new Fixed(randoms[i]);
			Run("add Box" + i + " RandomItem", "tick 0.02");
			Assert.Equal(i / 2, Find<RandomItem>("Box" + i).randomItem);
		}
	}

	[Fact]
	public void Inapp_FifthPurchase_AndAPurchaseWithACarBought_UnlockAchievements () {
		// Three purchases already counted: the car makes the fourth and unlocks nothing, and the
		// Buy10000 pack makes the fifth.
		PlayerPrefs.SetInt("INAPP", 3);
		Garage(0);
		GoogleIAB.paid = true;
		Run("touch ButtonLeft", "touch ButtonCarBuy");
		Assert.DoesNotContain("unlockAchievement", Log);
		Run("touch ButtonSpeed", "tick 1", "touch ButtonYes", "tick 3");
		GoogleIAB.paid = true;
		Run("touch Buy10000");
		Assert.Equal(10000, Pref("MYCOIN"));
		Assert.Contains("unlockAchievement YOUR_ACHIEVEMENT_ID_1", Log);
		Assert.Contains("unlockAchievement YOUR_ACHIEVEMENT_ID_2", Log);
	}
}
