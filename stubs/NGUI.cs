// Stand-in for NGUI (the interface plug-in): sliders, labels, button messages and AddChild, as the scripts use them.
using UnityEngine;

public class UISlider : MonoBehaviour {
	public float value;
}

public class UILabel : MonoBehaviour {
	public string text;
}

// sends functionName to target when its object is clicked
public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick () {
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools {
	public static GameObject AddChild (GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab) as GameObject;
		go.transform.parent = parent.transform;
		return go;
	}
}
