/*
 * While enabled, a touch that picks an object destroys it and spawns an enemy copy at a random x
 * along the top screen edge.
 */
using UnityEngine;

public class Monster : MonoBehaviour {

	public GameObject enemy;	
		
	void OnEnable(){
		EasyTouch.On_TouchStart += On_TouchStart;
	}

	void OnDisable(){
		EasyTouch.On_TouchStart -= On_TouchStart;
	}
	

	void On_TouchStart (Gesture gesture){
		
		if (gesture.pickObject != null)
		{
			Destroy(gesture.pickObject);
			CreateMonster();
		}
		
	}
		
	void CreateMonster(){
		if (enemy != null){
			// A depth of twice the near clip distance places the spawn just in front of the
			// camera.
			Instantiate (enemy, Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(0, Screen.width), Screen.height, Camera.main.nearClipPlane * 2)), Quaternion.identity);					
		}		
	}
}
