/*
 * Shows the end-of-level overlay. It darkens the screen, fades in a heading and four image
 * buttons, and on start fades out any level music. OnGUI first raises the shade, then draws the
 * controls with a growing alpha. Each button handler removes the flap plane and this component.
 * Three of the buttons hand the scene change to a TransitionUI: its middle callback calls into the
 * Game object and its end callback sets up the next UI. Styles come from the Game skin, so
 * InitSkin in Start must run before anything is drawn.
 */
using System;
using UnityEngine;

/// <summary>
///     Элементы UI, появляющиеся
///     в конце уровня.
/// </summary>
public class LevelCompleteUI : MonoBehaviour
{
	/// <summary>
	/// Shade strength, rising by 0.25 per second; the controls appear only once it passes 0.7.
	/// </summary>
	private float bgAlpha;
	/// <summary>
	/// Opacity applied to the heading and buttons; it tracks bgAlpha while the shade rises, then
	/// keeps rising toward 1 on its own.
	/// </summary>
	private float alpha;

	private GUISkin skin;
	private GUIStyle labelStyle;
	private GUIStyle levelCompleteLabelStyle;
	private GUIStyle resetButtonStyle;
	private GUIStyle nextButtonStyle;
	private GUIStyle mainMenuButtonStyle;
	private GUIStyle levelSelectButtonStyle;

	public LevelCompleteUI()
	{
		DoShade = true;
	}

	/// <summary>
	/// When false, bgAlpha is set to 0.7 at once, so the controls show on the first OnGUI, fading
	/// in from alpha 0 instead of from 0.7.
	/// </summary>
	public bool DoShade
	{
		get;
		set;
	}

	private void Start()
	{
		InitSkin();
		UITools.CreateFlapPlane();
		// Fades any music component on the camera out over one second.
		var music = Camera.mainCamera.gameObject.GetComponent<LevelMusic>();
		if (music != null)
			music.FadeOutAndDestroy(1);
	}

	private void OnGUI()
	{
		GUI.skin = skin;

		UITools.ShadeScreen(bgAlpha);
		// The centre region gets 1.5 times the full-screen shade value, e.g. 1.05 when bgAlpha is
		// 0.7.
		UITools.ShadeCenter((1.5f) * bgAlpha);

		if (!DoShade)
			bgAlpha = 0.7f;

		// Shade phase: with DoShade, bgAlpha climbs from 0 past 0.7 in about 2.8 seconds, and no
		// controls are drawn until then.
		if (bgAlpha <= 0.7f && DoShade)
		{
			bgAlpha += 0.25f * Time.deltaTime;
			alpha = bgAlpha;
		}
		else
		{
			// The saved colour is put back after the controls so their alpha does not tint GUI
			// drawn afterwards.
			var myColor = GUI.color;
			GUI.color = new Color(myColor.r, myColor.g, myColor.b, alpha);

			if (alpha <= 1)
			{
				// Starting near 0.7, this reaches 1 in roughly 1.2 seconds and may overshoot it by
				// one step.
				alpha += 0.25f * Time.deltaTime;
			}

			LevelCompleteLabel();
			ResetButton();
			LevelSelectButton();
			MainMenuButton();
			NextButton();

			GUI.color = myColor;
		}
	}

	private void NextButton()
	{
		// Centres the button using its background texture size, e.g. a 64x64 texture on an 800x600
		// screen gives a rect at (368, 268).
		var bounds = new Rect(
			Screen.width / 2f - nextButtonStyle.normal.background.width / 2f,
			Screen.height / 2f - nextButtonStyle.normal.background.height / 2f,
			nextButtonStyle.normal.background.width,
			nextButtonStyle.normal.background.height);

		if (GUI.Button(bounds, string.Empty, nextButtonStyle))
		{
			UITools.DestroyFlapPlane();

			// Destroy takes effect after the current frame, so the transition below is still set
			// up.
			Destroy(this);

			var trans = Camera.mainCamera.gameObject.AddComponent<TransitionUI>();
			trans.FirstPartSpeed = trans.SecondPartSpeed = 0.25f;
			trans.Alpha = 0.7f;
			// Runs at the transition's midpoint, while the screen is covered, to load the next
			// level.
			trans.MiddleStateCallback = () =>
			{
				GameObject.Find("Game").GetComponent<Game>().NextLevel();
			};
			// IngameUI may already be on the camera; it is added only if missing, then the new
			// realm label is shown.
			trans.EndCallback = () =>
			{
				var ingameUI = Camera.mainCamera.GetComponent<IngameUI>();
				if (ingameUI == null)
				{
					ingameUI = Camera.mainCamera.gameObject.AddComponent<IngameUI>();
				}
				ingameUI.ShowNewRealmLabel();
			};
		}

		// Hover caption drawn twice, grey at a one-pixel offset and then white on top as a drop
		// shadow, keeping the current alpha.
		if (bounds.Contains(Input.mousePosition))
		{
			var labelSize = labelStyle.CalcSize(new GUIContent("Next level")).x;
			GUI.color = new Color(.5f, .5f, .5f, GUI.color.a);
			GUI.Label(new Rect(
				bounds.x + bounds.width / 2 - labelSize / 2 + 1,
				Screen.height / 2f + 41,
				labelSize,
				30),
				"Next level");

			GUI.color = new Color(1, 1, 1, GUI.color.a);
			GUI.Label(new Rect(
				bounds.x + bounds.width / 2 - labelSize / 2,
				Screen.height / 2f + 40,
				labelSize,
				30),
				"Next level");
		}
	}

	private void LevelCompleteLabel()
	{
		var labelSize = levelCompleteLabelStyle.CalcSize(new GUIContent("Level complete!")).x;
		var bounds = new Rect(
			Screen.width / 2f - labelSize / 2,
			Screen.height / 2f - 200,
			labelSize,
			70);

		// Same grey-then-white shadow, with the heading placed 200 pixels above screen centre.
		GUI.color = new Color(.5f, .5f, .5f, GUI.color.a);
		GUI.Label(new Rect(
			bounds.xMin + 1,
			bounds.yMin + 1,
			bounds.width,
			bounds.height),
			"Level complete!",
			levelCompleteLabelStyle);

		GUI.color = new Color(1, 1, 1, GUI.color.a);
		GUI.Label(
			bounds,
			"Level complete!",
			levelCompleteLabelStyle);
	}

	private void ResetButton()
	{
		// Sits 100 pixels right of centre; LevelSelectButton mirrors it 100 pixels left.
		var bounds = new Rect(
			Screen.width / 2f + 100 - resetButtonStyle.normal.background.width / 2,
			Screen.height / 2f - resetButtonStyle.normal.background.height / 2f,
			resetButtonStyle.normal.background.width,
			resetButtonStyle.normal.background.height);

		if (GUI.Button(bounds, string.Empty, resetButtonStyle))
		{
			UITools.DestroyFlapPlane();

			var trans = Camera.mainCamera.gameObject.AddComponent<TransitionUI>();
			trans.FirstPartSpeed = trans.SecondPartSpeed = 0.25f;
			trans.Alpha = 0.7f;
			// Same transition as NextButton, but the level is restarted and the new realm label is
			// hidden afterwards.
			trans.MiddleStateCallback = () =>
			{
				GameObject.Find("Game").GetComponent<Game>().ResetLevel();
			};
			trans.EndCallback = () =>
			{
				var ingameUI = Camera.mainCamera.GetComponent<IngameUI>();
				if (ingameUI == null)
				{
					ingameUI = Camera.mainCamera.gameObject.AddComponent<IngameUI>();
				}
				ingameUI.HideNewRealmLabel();
			};

			Destroy(this);
		}

		if (bounds.Contains(Input.mousePosition))
		{
			var labelSize = labelStyle.CalcSize(new GUIContent("Reset level")).x;
			GUI.color = new Color(.5f, .5f, .5f, GUI.color.a);
			GUI.Label(new Rect(
				bounds.x + bounds.width / 2 - labelSize / 2 + 1,
				Screen.height / 2f + 41,
				labelSize,
				30),
				"Reset level");

			GUI.color = new Color(1, 1, 1, GUI.color.a);
			GUI.Label(new Rect(
				bounds.x + bounds.width / 2 - labelSize / 2,
				Screen.height / 2f + 40,
				labelSize,
				30),
				"Reset level");
		}
	}

	private void MainMenuButton()
	{
		// Anchored near the bottom-left corner, 18 pixels in and 70 up from the bottom edge.
		var bounds = new Rect(
			18,
			Screen.height - 70,
			mainMenuButtonStyle.normal.background.width,
			mainMenuButtonStyle.normal.background.height);

		if (GUI.Button(bounds, string.Empty, mainMenuButtonStyle))
		{
			UITools.DestroyFlapPlane();
			Destroy(this);

			var trans = Camera.mainCamera.gameObject.AddComponent<TransitionUI>();
			trans.FirstPartSpeed = trans.SecondPartSpeed = 0.25f;
			trans.Alpha = 0.7f;
			trans.MiddleStateCallback = () =>
			{
				GameObject.Find("Game").GetComponent<Game>().ToMainMenu();
			};
			// The main menu components are added only once the transition has finished.
			trans.EndCallback = () =>
			{
				Camera.mainCamera.gameObject.AddComponent<MainMenuUI>();
				Camera.mainCamera.gameObject.AddComponent<MainMenu>();
			};
		}

		// Uses the GUI event's mouse position, which shares the top-left origin of GUI rects; the
		// caption sits right of the button, centred vertically.
		if (bounds.Contains(Event.current.mousePosition))
		{
			GUI.color = new Color(.5f, .5f, .5f, GUI.color.a);
			GUI.Label(new Rect(
				bounds.xMax + 6, bounds.yMax - bounds.height / 2 - 9,
				100, 30),
				"Main menu");

			GUI.color = new Color(1, 1, 1, GUI.color.a);
			GUI.Label(new Rect(
				bounds.xMax + 5, bounds.yMax - bounds.height / 2 - 10,
				100, 30),
				"Main menu");
		}
	}

	private void LevelSelectButton()
	{
		var bounds = new Rect(
			Screen.width / 2f - 100 - levelSelectButtonStyle.normal.background.width / 2,
			Screen.height / 2f - levelSelectButtonStyle.normal.background.height / 2f,
			levelSelectButtonStyle.normal.background.width,
			levelSelectButtonStyle.normal.background.height);

		if (GUI.Button(bounds, string.Empty, levelSelectButtonStyle))
		{
			// No transition here: the level-select UI is added straight away and told it was
			// opened from this screen.
			Destroy(this);
			UITools.DestroyFlapPlane();

			var ui = GameObject.Find("Main camera").AddComponent<LevelSelectUI>();
			ui.lastUI = LevelSelectUI.LastUI.LevelComplete;
		}

		if (bounds.Contains(Input.mousePosition))
		{
			var labelSize = labelStyle.CalcSize(new GUIContent("Select level")).x;
			GUI.color = new Color(.5f, .5f, .5f, GUI.color.a);
			GUI.Label(new Rect(
				bounds.x + bounds.width / 2 - labelSize / 2 + 1,
				Screen.height / 2f + 41,
				labelSize,
				30),
				"Select level");

			GUI.color = new Color(1, 1, 1, GUI.color.a);
			GUI.Label(new Rect(
				bounds.x + bounds.width / 2 - labelSize / 2,
				Screen.height / 2f + 40,
				labelSize,
				30),
				"Select level");
		}
	}

	private void InitSkin()
	{
		// Styles are looked up by name in the Game object's skin, so those names must exist in it.
		skin = GameObject.Find("Game").GetComponent<Game>().Skin;

		labelStyle = skin.GetStyle("label");
		levelCompleteLabelStyle = skin.GetStyle("Level complete label");
		resetButtonStyle = skin.GetStyle("Reset button");
		nextButtonStyle = skin.GetStyle("Next button");
		mainMenuButtonStyle = skin.GetStyle("Main menu button");
		levelSelectButtonStyle = skin.GetStyle("Level select button");
	}
}
