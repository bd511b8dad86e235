/*
 * Plays one-shot clips through a single shared AudioSource, created on first play on a GameObject
 * that survives scene loads.
 */
using UnityEngine;

public class SoundEffectPlayer
{
		static AudioSource fxPlayer = null;

		internal static void PlaySoundEffect (AudioClip clip)
		{
				if (fxPlayer == null) {
						GameObject fxplayer_holder = new GameObject ("SoundEffectPlayer");
						GameObject.DontDestroyOnLoad (fxplayer_holder);
						fxPlayer = fxplayer_holder.AddComponent<AudioSource> ();
						fxPlayer.playOnAwake = false;
				}
		
				fxPlayer.PlayOneShot (clip);
		}

		internal static void SetVolume (float vol)
		{
				// Before any clip has played there is no source: setting volume does nothing and
				// reading it returns 0.
				if (fxPlayer != null) {
						fxPlayer.volume = vol;
				}
		}

		internal static float GetVolume ()
		{
				if (fxPlayer != null) {
						return fxPlayer.volume;
				} else {
						return 0;
				}
		}
}
