/*
 * Swings each listed slider between 0 and 1 on a sine of game time, running in edit mode too.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Example : MonoBehaviour
{
	public GameObject themeSwitch;
	public List<UISlider> bars = new List<UISlider>();
	public List<Transform> switches = new List<Transform>();

	void Start ()
	{

	}

	void Update ()
	{
		foreach (UISlider slider in bars)
		{
			slider.value = Mathf.Sin(Time.time) * 0.5f + 0.5f;
		}
	}
}
