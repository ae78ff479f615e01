/*
 * Plays a clip once at a world position through AudioSource.PlayClipAtPoint.
 */
using UnityEngine;

public class AudioManager : MonoSingletonSC<AudioManager> {

	public void Play(AudioClip clip, Vector3 position)
	{
		AudioSource.PlayClipAtPoint(clip, position);
	}
}
