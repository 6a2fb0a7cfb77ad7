/*
 * Draws the fading-in title and three menu buttons on each GUI pass. Each button hands over to
 * another UI component on the main camera and removes this one. Continue also stops the menu's
 * spin and music, then starts a transition that calls Game.Continue at full dark and adds IngameUI
 * once the screen clears.
 */
using UnityEngine;

public class MainMenuUI : MonoBehaviour {
	private GUISkin _skin;
	private GUIStyle _titleLabelStyle;
	private GUIStyle _buttonStyle;
	private float _alpha;
	
	void Start() {
		_skin = GameObject.Find("Game").GetComponent<Game>().Skin;
		_titleLabelStyle = _skin.GetStyle("Main menu title");
		_buttonStyle = _skin.GetStyle("button");
	}
	
	void OnGUI() {
		GUI.skin = _skin;
		
		// Adds 0.5 a second and stops once past 1, so the fade-in takes about two seconds.
		if (_alpha <= 1f) {
			_alpha += 0.5f * Time.deltaTime;
		}
		
		Color c = GUI.color;
		GUI.color = new Color(c.r, c.g, c.b, _alpha);
		CreditsUI.TitleLabel(_titleLabelStyle);
		
		if (MenuButton(0, "Continue")) {
			Continue();
		}
		if (MenuButton(1, "Select level")) {
			Camera.mainCamera.gameObject.AddComponent<LevelSelectUI>().lastUI = LevelSelectUI.LastUI.MainMenu;
			Destroy(this);
		}
		if (MenuButton(2, "Credits")) {
			Camera.mainCamera.gameObject.AddComponent<CreditsUI>();
			Destroy(this);
		}
		GUI.color = c;
	}
	
	private bool MenuButton(int row, string text) {
		// Each row sits 60 below the last; on a 1024 by 768 screen, row 0 is a 200 by 40 rect at
		// (412, 364).
		return GUI.Button(new Rect(Screen.width / 2f - 100f, Screen.height / 2f - 20f + 60f * row, 200f, 40f), text, _buttonStyle);
	}
	
	private void Continue() {
		Destroy(Camera.mainCamera.GetComponent<Rotator>());
		Camera.mainCamera.GetComponent<MainMenu>().StopAndDestroy();
		
		TransitionUI transition = Camera.mainCamera.gameObject.AddComponent<TransitionUI>();
		transition.FirstPartSpeed = transition.SecondPartSpeed = 0.25f;
		transition.MiddleStateCallback = () => {
			GameObject.Find("Game").GetComponent<Game>().Continue();
		};
		transition.EndCallback = () => {
			Camera.mainCamera.gameObject.AddComponent<IngameUI>().ShowNewRealmLabel();
		};
		Destroy(this);
	}
}
