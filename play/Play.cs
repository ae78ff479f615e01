// The start: does the host's part of Unity for the game's scripts. It loads the scenes, runs the frames
// and passes on the player's input, read as commands from standard input, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Play {

	/// <summary>
	/// Builds the start menu first, then hands each input line to Run until input ends or quit is
	/// set; prefs reach the file only here, after the loop.
	/// </summary>
	public static void Main () {
		Scenes.Load("StartMenu");
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
		PlayerPrefs.Save();
	}

	public static void Run (string line) {
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return;
		// rest keeps inner spaces, so names like Main Camera work: "touch  Main Camera " gives
		// rest "Main Camera".
		string rest = line.Trim().Substring(words[0].Length).Trim();
		GameObject go = GameObject.Find(rest);
		// A word that is not a number becomes NaN instead of failing, so each command checks its
		// own numbers; "axis 0.5 x" gives [0.5, NaN] and is refused.
		float[] numbers = words.Skip(1).Select(w => { float f; return float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : float.NaN; }).ToArray();
		KeyCode key;
		bool done = true;
		switch(words[0])
		{
		case "tick":
			done = numbers.Length == 1 && numbers[0] >= 0;
			// done is tested first, so numbers[0] is not read when no number was given; seconds
			// become whole frames, e.g. "tick 1" runs round(1 / 0.02) = 50 frames.
			for(int i = 0; done && i < Math.Round(numbers[0] / Time.deltaTime) && !Engine.quit; i++) Engine.Frame();
			break;
		case "touch":
			if(done = go != null)
			{
				EasyTouch.Touch(go);
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			break;
		case "hit":
			done = Hit(rest);
			break;
		case "axis":
			if(done = numbers.Length > 0 && !numbers.Any(float.IsNaN))
			{
				Engine.axes["Horizontal"] = numbers[0];
				if(numbers.Length > 1) Engine.axes["Vertical"] = numbers[1];
			}
			break;
		case "key":
			// Keys last one frame: Frame moves them to held, so GetKeyDown sees each key command
			// once, on the next frame.
			if(done = Enum.TryParse(rest, out key)) Engine.keys.Add(key);
			break;
		case "gui":
			// Always counts as done; the first GUI.Button with this text in the next frame's OnGUI
			// answers true, and Frame clears it after OnGUI either way.
			Engine.clicked = rest;
			break;
		case "add":
			done = words.Length > 1 && Add(words);
			break;
		case "show":
			// Find skips inactive objects, so this falls back to the first object of that name in
			// the whole list, active or not.
			done = Show(go ?? Engine.objects.FirstOrDefault(g => g.name == rest));
			break;
		default:
			done = false;
			break;
		}
		if(!done) Console.WriteLine("Can't do: " + line.Trim());
	}

	// the car meets the object: a trigger collider gives OnTriggerEnter on both sides, a solid one OnCollisionEnter
	static bool Hit (string name) {
		GameObject player = GameObject.Find("Player"), other = GameObject.Find(name);
		// Only the other object needs a collider; the player's is not checked and may be passed on
		// as null.
		Collider theirs = other == null ? null : other.GetComponent<Collider>();
		if(player == null || theirs == null) return false;
		Collider mine = player.GetComponent<Collider>();
		Vector3 point = other.transform.position;
		string message = theirs.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
		player.SendMessage(message, theirs.isTrigger ? (object)theirs : new Collision(theirs, point), SendMessageOptions.DontRequireReceiver);
		other.SendMessage(message, theirs.isTrigger ? (object)mine : new Collision(mine, point), SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// add NAME [SCRIPT [FIELD=OBJECT ...]]: FIELD is set to the object, its component of the field's type, or gets it added to its list
	static bool Add (string[] words) {
		Type type = words.Length > 2 ? typeof(Play).Assembly.GetType(words[2]) ?? typeof(Play).Assembly.GetType("UnityEngine." + words[2]) : null;
		if(words.Length > 2 && (type == null || !typeof(Component).IsAssignableFrom(type))) return false;
		// Reuses an active object of that name, else makes one; without a script name nothing more
		// happens, so "add Marker" makes an empty object.
		GameObject go = GameObject.Find(words[1]) ?? new GameObject(words[1]);
		if(type == null) return true;
		// Outside scene loading this wakes the script at once, so Awake and OnEnable run before
		// the fields below are set; Start, on the next frame, sees them.
		Component script = go.AddComponent(type);
		foreach(string[] set in words.Skip(3).Select(w => w.Split('=')))
		{
			FieldInfo field = set.Length == 2 ? type.GetField(set[0]) : null;
			GameObject target = set.Length == 2 ? GameObject.Find(set[1]) : null;
			if(field == null || target == null) return false;
			bool list = typeof(IList).IsAssignableFrom(field.FieldType);
			Type wanted = list ? field.FieldType.GetGenericArguments()[0] : field.FieldType;
			// For example, a Transform field gets the target's Transform and a GameObject field
			// gets the target itself; a missing component stores null.
			object value = wanted == typeof(GameObject) ? target : (object)target.GetComponent(wanted);
			if(list) ((IList)field.GetValue(script)).Add(value);
			else field.SetValue(script, value);
		}
		return true;
	}

	static bool Show (GameObject go) {
		if(go == null) return false;
		Console.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position + ", rotation " + go.transform.rotation);
		foreach(Component c in go.comps.Where(c => !(c is Transform)))
			Console.WriteLine("  " + c.GetType().Name + string.Concat(c.GetType().GetFields().Select(f => " " + f.Name + "=" + Text(f.GetValue(c)))));
		return true;
	}

	static string Text (object value) {
		if(value is IList) return "[" + string.Join(", ", ((IList)value).Cast<object>()) + "]";
		return value == null ? "null" : value.ToString();
	}
}
