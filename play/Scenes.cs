// The start's scenes: does the part of Unity's scene files, building each scene by name with the objects,
// buttons, prefabs and blank placeholders (art, sound) that the game's scripts look up.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes {

	public static void Load (string name) {
		// Set on each load so the name from Application.LoadLevel, handed on at the end of a
		// frame, comes back here.
		Engine.loader = Load;
		// Any other name is only logged: the current scene stays, since Engine.Load, which wipes
		// it, is never called.
		Action build = name == "StartMenu" ? StartMenu : name == "ReadyScene" ? ReadyScene : name == "MainGame" ? (Action)MainGame : null;
		if(build == null) Debug.Log("Scene " + name + " can't be loaded");
		else Engine.Load(build);
	}

	static void StartMenu () {
		Add<Camera>("Main Camera");
		TitleManager title = Add<TitleManager>("TitleManager");
		// Runs after the wipe, so an AndroidManager found here is one kept across loads, and no
		// second one is added.
		if(Object.FindObjectOfType(typeof(AndroidManager)) == null) Add<AndroidManager>("AndroidManager");
		Button("ButtonStart", title.gameObject, "StartGame");
	}

	static void ReadyScene () {
		Add<Camera>("Main Camera");
		ReadySceneManager ready = Add<ReadySceneManager>("ReadySceneManager");
		// CarData sits on an object built in the scene, so CarData.Instance finds it instead of
		// making a new object.
		ready.gameObject.AddComponent<CarData>();
		for(int i = 0; i < 4; i++) new GameObject("MyCar_" + i);
		foreach(string slider in new[] { "AccelerationInfo", "SpeedInfo", "MPGInfo", "MaxAccelerationInfo", "MaxSpeedInfo", "MaxMPGInfo" }) Add<UISlider>(slider);
		Add<UILabel>("LabelCoin");
		string[] buttons = { "ButtonLeft", "SelectLeft", "ButtonRight", "SelectRight", "ButtonSpeed", "UpgradeSpeed", "ButtonAccel", "UpgradeAccel",
			"ButtonMPG", "UpgradeMPG", "ButtonStart", "StartGame", "ButtonLeaderboards", "ShowLeaderboards", "ButtonAchievements", "ShowAchievemens", "ButtonBuy", "BuyCar" };
		// buttons holds name and function pairs read two at a time, so its length must stay even.
		for(int i = 0; i < buttons.Length; i += 2) Button(buttons[i], ready.gameObject, buttons[i + 1]);
		Bill("ButtonCarBuy", "car_3", "BuyCarInapp", null);
		ready.parentObj = new GameObject("Popups");
		ready.popupUpgrade = Popup("PopupUpgrade", "ButtonYes", "BtYes", "ButtonNo", "BtNo");
		Add<UILabel>("BuyTitle", ready.popupUpgrade);
		Add<UILabel>("Cost", ready.popupUpgrade);
		ready.popupInapp = Popup("PopupInapp", "Exit", "BtNo");
		foreach(string coins in new[] { "10000", "30000", "100000" }) Bill("Buy" + coins, "coin_" + coins, "Buy" + coins, ready.popupInapp);
		// Unlisted after their children are added, so BuyTitle, Cost and the popup buttons leave
		// the scene too; Find no longer sees them, but they can still be cloned.
		ready.popupUpgrade.Unlist();
		ready.popupInapp.Unlist();
	}

	static void MainGame () {
		Camera cam = Add<Camera>("Main Camera");
		cam.transform.position = new Vector3(0f, 3f, -6f);
		cam.gameObject.AddComponent<MotionBlur>();
		cam.gameObject.AddComponent<CameraShake>();
		PlayerCtrl player = Add<PlayerCtrl>("Player");
		player.transform.position = new Vector3(0f, 0.1f, 0f);
		player.gameObject.AddComponent<Rigidbody>();
		player.gameObject.AddComponent<AudioSource>();
		// Hit passes this collider to whatever the player meets; the engine moves the Rigidbody by
		// its velocity each frame.
		player.gameObject.AddComponent<Collider>();
		Add<AudioSource>("SkidSound", player.gameObject);
		player.carIdle = Clip("CarIdle");
		player.carDrive = Clip("CarDrive");
		player.powerSfx = Clip("PowerSfx");
		player.crashSfx = Clip("CrashSfx");
		player.controller = Add<EasyJoystick>("Joystick");
		player.controller.gameObject.AddComponent<ManualControl>().Joystick = player.controller;
		for(int i = 0; i < 5; i++) new GameObject("Item" + i);
		Add<UILabel>("LabelKm", Add<UISlider>("Fuel").gameObject);
		Add<UISlider>("CHKP");
		Add<UILabel>("LabelCoin");
		PlayerManager manager = Add<PlayerManager>("PlayerManager");
		manager.handling = 5f;
		manager.gameOverSfx = Clip("GameOverSfx");
		manager.parentObj = new GameObject("Popups");
		// Built with its buttons, then unlisted at once, so the popup exists only as a prefab.
		manager.popup = Popup("PopupFuel", "ButtonYes", "OneMoreTime", "ButtonNo", "GameOver").Unlist();
		Add<GameManager>("GameManager").gameObject.AddComponent<AudioSource>().clip = Clip("Music");
		GameObject[] road = new GameObject[4];
		for(int i = 0; i < 4; i++)
		{
			road[i] = Add<RoadCtrl>("Road" + i).gameObject;
			// Tiles lie 100 apart along z: Road0 at 0, Road3 at 300.
			road[i].transform.position = new Vector3(0f, 0f, i * 100f);
		}
		OnRoad("CheckPoint", "CHECKPOINT", road[3], 0f, true);
		OnRoad("Booster", "BOOSTER", road[1], 0f, true);
		for(int i = 0; i < 3; i++)
		{
			// Boxes land at x -2, 0 and 2 on Road2, that is world positions (-2, 0, 200), (0, 0,
			// 200) and (2, 0, 200).
			GameObject box = OnRoad("ItemBox" + i, "ITEM", road[2], i * 2f - 2f, true);
			box.AddComponent<RandomItem>();
			box.AddComponent<RotationSelf>();
		}
		// The only road collider made solid, so "hit Enemy" sends OnCollisionEnter; it sits at (2,
		// 0, 100).
		OnRoad("Enemy", "ENEMY", road[1], 2f, false);
		// Kept out of the scene and reachable only through Resources.Load, e.g.
		// Resources.Load("Car_2").
		for(int i = 0; i < 4; i++) Resources.items["Car_" + i] = new GameObject("Car_" + i).Unlist();
		Resources.items["Spark"] = new GameObject("Spark").Unlist();
	}

	static T Add<T> (string name, GameObject parent = null) where T : Component {
		GameObject go = new GameObject(name);
		// The object starts at the origin and the parent setter keeps world position, so callers
		// place children afterwards in world coordinates, as OnRoad does.
		if(parent != null) go.transform.parent = parent.transform;
		// During a scene build AddComponent doesn't wake the script; Awake and OnEnable run once
		// Engine.Load has built everything, so references set after Add are in place by then.
		return go.AddComponent<T>();
	}

	static void Button (string name, GameObject target, string functionName, GameObject parent = null) {
		UIButtonMessage button = Add<UIButtonMessage>(name, parent);
		button.target = target;
		button.functionName = functionName;
	}

	static void Bill (string name, string skuId, string functionName, GameObject parent) {
		itembillBtn button = Add<itembillBtn>(name, parent);
		button.skuId = skuId;
		button.functionName = functionName;
	}

	// a popup prefab with its buttons (name, function); the script sets their target
	static GameObject Popup (string name, params string[] buttons) {
		GameObject popup = new GameObject(name);
		for(int i = 0; i < buttons.Length; i += 2) Button(buttons[i], null, buttons[i + 1], popup);
		return popup;
	}

	static GameObject OnRoad (string name, string tag, GameObject tile, float x, bool trigger) {
		Collider collider = Add<Collider>(name, tile);
		collider.tag = tag;
		collider.isTrigger = trigger;
		collider.transform.position = tile.transform.position + new Vector3(x, 0f, 0f);
		return collider.gameObject;
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}
}
