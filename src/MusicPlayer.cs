/*
 * Plays clips through a single shared AudioSource, created on first play on a GameObject that
 * survives scene loads. A new clip replaces the one playing.
 */
using UnityEngine;

public class MusicPlayer
{
		static AudioSource player = null;

		internal static void Play (AudioClip clip, bool loop = false)
		{
				if (player == null) {
						GameObject player_holder = new GameObject ("MusicPlayer");
						GameObject.DontDestroyOnLoad (player_holder);
						player = player_holder.AddComponent<AudioSource> ();
						player.playOnAwake = false;
				}

				player.Stop ();
				player.clip = clip;
				player.loop = loop;
				player.Play ();
		}

		internal static void Stop ()
		{
				if (player != null) {
						player.Stop ();
				}
		}
}
