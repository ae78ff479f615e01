// Stand-in for EasyTouch (the touch plug-in): touch start, the joystick and the button, as the scripts use them.
using UnityEngine;

public class Gesture {
	public GameObject pickObject;
}

public class EasyTouch : MonoBehaviour {
	public delegate void TouchStartHandler (Gesture gesture);
	public static TouchStartHandler On_TouchStart;

	// the start: the player touched this object
	public static void Touch (GameObject pickObject) {
		if(On_TouchStart != null) On_TouchStart(new Gesture { pickObject = pickObject });
	}
}

public class EasyJoystick : MonoBehaviour {
	public Vector2 JoystickAxis;
	public bool visible = true;

	public void On_Manual (Vector2 movement) {
		JoystickAxis = movement;
	}
}

// raises On_ButtonUp with its object's name when tapped
public class EasyButton : MonoBehaviour {
	public delegate void ButtonUpHandler (string buttonName);
	public static event ButtonUpHandler On_ButtonUp;

	void OnClick () {
		if(On_ButtonUp != null) On_ButtonUp(name);
	}
}
