using UnityEngine;


public class Bullet : MonoBehaviour {
	
	float startTime ;
	
	// Use this for initialization
	void Start () {
		startTime = Time.realtimeSinceStartup ;
		
	}
	
	// Update is called once per frame
	void Update () {
		// Lives two seconds of real time, unaffected by timeScale, then destroys itself.
		if(Time.realtimeSinceStartup - startTime < 2)
			transform.Translate(new Vector3( 0,0,1) * 0.8f * Time.deltaTime);
		else
			Destroy(gameObject);
	}

}
