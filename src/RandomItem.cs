/*
 * Rolls 0–999: 0–200 gives item 0, 201–400 gives 1, and so on up to 801–999, which gives 4.
 */
using UnityEngine;

public class RandomItem : MonoBehaviour {

	public int randomItem;
	
	// Use this for initialization
	void Start () {
	
		int random = Random.Range(0, 1000);
		
		if(random > 0)
		{
			randomItem = 0;	
		}
		if(random > 200)
		{
			randomItem = 1;	
		}
		if(random > 400)
		{
			randomItem = 2;	
		}
		if(random > 600)
		{
			randomItem = 3;	
		}
		if(random > 800)
		{
			randomItem = 4;	
		}

	}
	
}
