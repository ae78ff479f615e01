using UnityEngine;

public class test : MonoBehaviour {

	private int sec;
	private int min;
	private int hour;
	
	private float timer;
	
	// Use this for initialization
	void Start () {
	
		
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// The timer counts 1000 units per real second. sec and min wrap at 60, while hour grows
		// without limit.
		timer += Time.deltaTime * 1000;
		
		sec = (int)timer % 60;
		min = (int)(timer / 60) % 60;
		hour = (int)timer / 3600;
		
		print(hour + " : " + min + " : " + sec);

	}
}
