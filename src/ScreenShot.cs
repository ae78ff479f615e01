/*
 * Has empty Start and Update methods, so it has no effect.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour 
{
	void Start ()  {

	}
	
	void Update () {
		
	}	
}
