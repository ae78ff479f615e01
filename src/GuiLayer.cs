using UnityEngine;

public class GuiLayer : MonoBehaviour {

	/// <summary>
	/// Layer sample with Gui buttons and a reserved area
	/// </summary>	
	void OnGUI ()
	{

        // Scales a 1024x768 layout to the screen; a 2048x1536 screen scales by 2.
        GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));


		// background
		GUI.Box(new Rect(0,-4, 1024, 30), string.Empty);
		
		// Title
		GUILayout.Label ("Multi layers/camera example and reserved area");

		// Main Menu
	    if ( GUI.Button(new Rect(412,700, 200,50), "Main menu"))
		{
			Application.LoadLevel("StartMenu");
		}
	}
}
