/*
 * Plays the menu theme, muted according to Game.Mute, until StopAndDestroy stops it, disables the
 * animation and removes this component.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	void Start() {
		audio.clip = (AudioClip) Resources.Load("Main menu theme");
		audio.volume = 1f;
		audio.mute = GameObject.Find("Game").GetComponent<Game>().Mute;
		audio.Play();
	}
	
	public void StopAndDestroy() {
		audio.Stop();
		animation.enabled = false;
		Destroy(this);
	}
}
