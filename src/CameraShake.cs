using UnityEngine;

public class CameraShake : MonoBehaviour {

	public static float shake;
	public float shakeAmount = 0.7f;

	private Vector3 originalPos;

	// Use this for initialization
	void Start () {

		originalPos = transform.localPosition;
	}

	// Update is called once per frame
	void Update () {

		if(shake > 0)
		{
			transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			shake -= Time.deltaTime;
		}
		else
		{
			shake = 0;
			transform.localPosition = originalPos;
		}
	}
}
