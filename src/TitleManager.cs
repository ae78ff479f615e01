using UnityEngine;

public class TitleManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		
		// GetInt returns 0 when the key is missing, so car data is reset only on the first launch.
		if(PlayerPrefs.GetInt("FIRSTGAME") == 0)
		{
			PlayerPrefs.SetInt("FIRSTGAME", 1);
			
			CarData.Instance.ResetData();
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void StartGame()
	{
		Application.LoadLevel("ReadyScene");	
	}
}
