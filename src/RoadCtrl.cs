using UnityEngine;

public class RoadCtrl : MonoBehaviour {

	public float speed;
	private Transform tr;

	// Use this for initialization
	void Start () {
	
		tr = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
	
		speed = PlayerManager.Instance.GameSpeed;
		
		tr.Translate(Vector3.back * speed * Time.deltaTime);
		
		// After passing -100 the piece jumps 400 ahead, for example from -100.5 to 299.5, and x
		// and y reset to 0.
		if(tr.position.z < -100.0f)
		{
			tr.position = new Vector3(0f, 0f, tr.position.z + 400.0f);
		}
		
	}
}
