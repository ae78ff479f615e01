/*
 * Spins this object about its local z axis at ten degrees per second.
 */
using UnityEngine;

public class RotationSelf : MonoBehaviour
{
	private Transform tr;
	void Start ()
	{
		tr = GetComponent<Transform>();
	}
	
	void Update ()
	{
		tr.Rotate(new Vector3(0f, 0f, 10f * Time.deltaTime));
	}
}
