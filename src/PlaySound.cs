/*
 * Plays a clip at a position by creating a new object with a linear-rolloff AudioSource. One-shot
 * sounds destroy it after the clip's length; looped ones keep it.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

	public static void SoundPlay(AudioClip sound, float volume, bool loop, float _3d, float maxDistance, Vector3 pos){
		GameObject g = new GameObject ();
		g.transform.position = pos;
		AudioSource audio = g.AddComponent<AudioSource> ();
		audio.clip = sound;
		audio.volume = volume;
		audio.loop = loop;
		audio.spatialBlend = _3d;
		audio.maxDistance = maxDistance;
		audio.rolloffMode = AudioRolloffMode.Linear;
		audio.Play ();
		if (!loop) Destroy (g, sound.length);
	}
}
