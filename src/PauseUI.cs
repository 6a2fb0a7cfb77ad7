/*
 * Shows the pause menu over a shaded screen: a fading Pause title and five image buttons, each
 * showing a tip while hovered. Start creates the flap plane so the field cannot pick items while
 * paused. Every way out removes the plane, then hands over to another UI component and removes
 * this one. Reset level and Main menu go through Leave, which runs a Game method at full dark.
 */
using System;
using UnityEngine;

/// <summary>
///     Меню паузы.
/// </summary>
public class PauseUI : MonoBehaviour
{
	private float alpha;

	private Game game;
	private GUISkin skin;
	private GUIStyle labelStyle;
	private GUIStyle pauseLabelStyle;

	private void Start()
	{
		game = GameObject.Find("Game").GetComponent<Game>();
		skin = game.Skin;
		labelStyle = skin.GetStyle("label");
		pauseLabelStyle = skin.GetStyle("Level complete label");
		UITools.CreateFlapPlane();
	}

	private void OnGUI()
	{
		GUI.skin = skin;

		UITools.ShadeScreen(0.7f);
		// Draws the centre band fully black over the 0.7 shade.
		UITools.ShadeCenter(1f);

		if (alpha <= 1)
		{
			alpha += 0.5f * Time.deltaTime;
		}

		var myColor = GUI.color;
		GUI.color = new Color(myColor.r, myColor.g, myColor.b, alpha);

		PauseLabel();

		// The three main buttons sit 100 apart across the centre; Main menu and Sound sit 44 in
		// from the bottom corners.
		if (ImageButton(Screen.width / 2f, Screen.height / 2f, "Back button", "Back"))
		{
			UITools.DestroyFlapPlane();
			Camera.mainCamera.gameObject.AddComponent<IngameUI>();
			Destroy(this);
		}

		if (ImageButton(Screen.width / 2f + 100, Screen.height / 2f, "Reset button", "Reset level"))
		{
			Leave(game.ResetLevel, () => Camera.mainCamera.gameObject.AddComponent<IngameUI>().HideNewRealmLabel());
		}

		if (ImageButton(Screen.width / 2f - 100, Screen.height / 2f, "Level select button", "Select level"))
		{
			UITools.DestroyFlapPlane();
			Camera.mainCamera.gameObject.AddComponent<LevelSelectUI>().lastUI = LevelSelectUI.LastUI.PauseMenu;
			Destroy(this);
		}

		if (ImageButton(44, Screen.height - 44, "Main menu button", "Main menu"))
		{
			Leave(game.ToMainMenu, () =>
			{
				Camera.mainCamera.gameObject.AddComponent<MainMenuUI>();
				Camera.mainCamera.gameObject.AddComponent<MainMenu>();
			});
		}

		if (ImageButton(Screen.width - 44, Screen.height - 44, "Sound button", game.Mute ? "Sound: off" : "Sound: on"))
		{
			game.Mute = !game.Mute;
			game.SaveConfig();
		}

		GUI.color = myColor;
	}

	private void PauseLabel()
	{
		var labelSize = pauseLabelStyle.CalcSize(new GUIContent("Pause")).x;
		var bounds = new Rect(Screen.width / 2f - labelSize / 2, Screen.height / 2f - 200, labelSize, 70);

		// Draws a grey copy 1 pixel down and right, then white on top, both at the current fade
		// alpha.
		GUI.color = new Color(.5f, .5f, .5f, GUI.color.a);
		GUI.Label(new Rect(bounds.xMin + 1, bounds.yMin + 1, bounds.width, bounds.height), "Pause", pauseLabelStyle);
		GUI.color = new Color(1, 1, 1, GUI.color.a);
		GUI.Label(bounds, "Pause", pauseLabelStyle);
	}

	/// <summary>
	///     Кнопка-картинка с центром в данной точке и подсказкой над ней.
	/// </summary>
	private bool ImageButton(float centerX, float centerY, string styleName, string tip)
	{
		var style = skin.GetStyle(styleName);
		// The button takes the size of its style's background texture and is centred on the point:
		// a 64 by 64 texture at (100, 100) gives a rect starting at (68, 68).
		var bounds = new Rect(
			centerX - style.normal.background.width / 2f,
			centerY - style.normal.background.height / 2f,
			style.normal.background.width,
			style.normal.background.height);

		bool pressed = GUI.Button(bounds, string.Empty, style);

		if (bounds.Contains(Event.current.mousePosition))
		{
			var labelSize = labelStyle.CalcSize(new GUIContent(tip)).x;
			// The tip is centred over the button but kept 5 pixels inside the screen. A 100-wide
			// tip over the Main menu button at x 44 would start at -6, so it starts at 5.
			var x = Mathf.Min(Mathf.Max(bounds.x + bounds.width / 2 - labelSize / 2, 5), Screen.width - labelSize - 5);
			GUI.color = new Color(.5f, .5f, .5f, GUI.color.a);
			GUI.Label(new Rect(x + 1, bounds.yMin - 29, labelSize, 30), tip);
			GUI.color = new Color(1, 1, 1, GUI.color.a);
			GUI.Label(new Rect(x, bounds.yMin - 30, labelSize, 30), tip);
		}

		return pressed;
	}

	/// <summary>
	///     Уход с уровня: музыка затихает, экран затемняется.
	/// </summary>
	private void Leave(Action middle, Action end)
	{
		UITools.DestroyFlapPlane();

		var music = Camera.mainCamera.gameObject.GetComponent<LevelMusic>();
		if (music != null)
			music.FadeOutAndDestroy(0.5f);

		var trans = Camera.mainCamera.gameObject.AddComponent<TransitionUI>();
		trans.FirstPartSpeed = trans.SecondPartSpeed = 0.25f;
		// Starting at 0.7 continues from this menu's shade; at 0.25 a second the screen reaches
		// full dark in 1.2 seconds, then clears in 4.
		trans.Alpha = 0.7f;
		trans.MiddleStateCallback = middle;
		trans.EndCallback = end;

		Destroy(this);
	}
}
