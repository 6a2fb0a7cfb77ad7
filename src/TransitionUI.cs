/*
 * Darkens the screen from Alpha to opaque and calls MiddleStateCallback once. It then clears the
 * screen, calls EndCallback and removes itself; both callbacks must be set before they are
 * reached.
 */
using System;
using UnityEngine;

public class TransitionUI : MonoBehaviour {
	public float FirstPartSpeed;
	public float SecondPartSpeed;
	public float Alpha;
	public Action MiddleStateCallback;
	public Action EndCallback;
	
	private bool _secondPart;
	
	void OnGUI() {
		UITools.ShadeScreen(Alpha);
		
		if (!_secondPart) {
			Alpha = Mathf.Min(1f, Alpha + FirstPartSpeed * Time.deltaTime);
			if (Alpha >= 1f) {
				_secondPart = true;
				MiddleStateCallback();
			}
		} else {
			Alpha = Mathf.Max(0f, Alpha - SecondPartSpeed * Time.deltaTime);
			if (Alpha <= 0f) {
				EndCallback();
				Destroy(this);
			}
		}
	}
}
