/*
 * Plays random background tracks for the current realm and can fade them out. A static clip list
 * shared by all instances is loaded once from Resources under Music/<realm>/Background. It is
 * emptied after a fade-out, so the next instance reloads it. Each instance waits five seconds,
 * plays one random clip, and replaces itself with a fresh instance when the clip ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelMusic : MonoBehaviour
{
	private Game game;

	private float fadeOutTimer;
	/// <summary>
	/// A negative value means no fade was requested; FadeOutAndDestroy sets the length.
	/// </summary>
	private float fadeOutDuration = -1;

	private float startupDelayTimer = 5;

	private static List<UnityEngine.Object> music = new List<UnityEngine.Object>();

	/// <summary>
	///     Начать затухание музыки на протяжении стольки секунд.
	/// </summary>
	/// <param name="duration">Длительность затухания музыки в секундах.</param>
	public void FadeOutAndDestroy(float duration)
	{
		fadeOutTimer = 0;
		fadeOutDuration = duration;
	}

	private void Start()
	{
		game = GameObject.Find("Game").GetComponent<Game>();

		if (music.Count == 0)
		{
			var path = "Music/" + game.GetCurrentLevel().RealmName + "/Background";
			music = new List<UnityEngine.Object>(Resources.LoadAll(path, typeof(AudioClip)));
		}

		audio.mute = game.Mute;
	}

	private static void UnloadResources()
	{
		while (music.Count > 0)
		{
			var item = music[music.Count - 1];
			music.Remove(item);
		}
	}

	private void Update()
	{
		if (startupDelayTimer > 0)
		{
			startupDelayTimer -= Time.deltaTime;
			if (startupDelayTimer < 0)
			{
				PickNextClip();
			}
			return;
		}

		if (fadeOutDuration > 0)
		{
			fadeOutTimer += Time.deltaTime;
			// Linear fade: with a one-second duration, the volume is 0.75 at 0.25 seconds.
			audio.volume = 1 - (fadeOutTimer / fadeOutDuration);

			audio.mute = game.Mute;

			if (fadeOutTimer >= fadeOutDuration)
			{
				audio.Stop();
				Destroy(this);
				UnloadResources();
			}

			return;
		}
		else
		{
			audio.volume = 1;
			audio.mute = game.Mute;
			fadeOutTimer = 0;

			if (!audio.isPlaying)
			{
				// Replacing the component restarts the five-second delay before the next random
				// clip.
				gameObject.AddComponent<LevelMusic>();
				Destroy(this);
			}
		}
	}

	/// <summary>
	///     Запрашивает случайный трек из пула.
	/// </summary>
	private void PickNextClip()
	{
		// Returns once a fade has been requested, so a fade during the startup delay never starts
		// a track.
		if (audio.isPlaying || fadeOutDuration >= 0)
			return;

		if (music.Count > 0)
		{
			var index = game.Rnd.Next(0, music.Count);
			audio.clip = (AudioClip)music[index];
			audio.Play();
		}
	}
}
