/*
 * Shows the credits screen. A title fades in, and once a delay timer reaches six the credit
 * entries are cycled, each drawn for its duration at the position and alpha supplied by a
 * UISlider. A left mouse press replaces this component with the main menu UI.
 */
using UnityEngine;

public class CreditsUI : MonoBehaviour {
	private int _currentText;
	private float _currentTextTimer;
	private UISlider _textSlider;
	private GUISkin _skin;
	private GUIStyle _textStyle;
	private GUIStyle _titleLabelStyle;
	private float _delay;
	private float _alpha;
	private bool _destroying;
	
	/// <summary>
	/// Entries are shown in order and wrap to the first after the last.
	/// </summary>
	private readonly CreditText[] _texts = {
		new CreditText { Text = "Code\nJordan Pike", Duration = 18f },
		new CreditText { Text = "Graphics\nJordan Pike", Duration = 18f },
		new CreditText { Text = "Sounds\nJordan Pike", Duration = 18f },
		new CreditText { Text = "Main menu music\nBluemarsh", Duration = 18f },
		new CreditText { Text = "Game final music\nQuietform", Duration = 18f },
	};
	
	protected void Start() {
		InitSkin();
	}
	
	protected void OnGUI() {
		GUI.skin = _skin;
		
		// Grows on each GUI call until it passes 1, so it may stop slightly above 1.
		if (_alpha <= 1f) {
			_alpha += 0.5f * Time.deltaTime;
		}
		
		Color c = GUI.color;
		GUI.color = new Color(c.r, c.g, c.b, _alpha);
			TitleLabel(_titleLabelStyle);
		GUI.color = c;
		
		if (_delay < 6f) {
			_delay += Time.deltaTime;
			return;
		}		
		
		// Moving to a new entry drops the slider, so Text builds a fresh one for that entry.
		if (_currentTextTimer >= _texts[_currentText].Duration) {
			if (_currentText == _texts.Length - 1) {
				_currentText = 0;
			} else {
				_currentText++;
			}
			
			_currentTextTimer = 0f;
			_textSlider = null;
		}
		Text (_texts[_currentText].Text);
		_currentTextTimer += Time.smoothDeltaTime;
		
		// Destroy takes effect only after the current frame, and OnGUI can run several times in
		// one frame, so the flag stops a second menu component being added.
		if (Input.GetMouseButton(0) && !_destroying) {
			Camera.mainCamera.gameObject.AddComponent<MainMenuUI>();
			Destroy(this);
			_destroying = true;
		}
	}
	
	private void Text(string text) {
		Vector2 size = _textStyle.CalcSize(new GUIContent(text));
		
		Rect newPosition = new Rect(Screen.width / 2 - size.x / 2f, Screen.height / 2 - size.y / 2f, size.x, size.y);
		// The second point lies 10 pixels above the centred one; both points are passed to the
		// slider.
		Rect oldPosition = new Rect(Screen.width / 2 - size.x / 2f, Screen.height / 2 - size.y / 2f - 10, size.x, size.y);
		
		float textAlpha = 0f;
		Rect finalPosition = newPosition;
		
		if (_textSlider == null) {
			_textSlider = new UISlider(new Vector2(newPosition.xMin, newPosition.yMin), new Vector2(oldPosition.xMin, oldPosition.yMin));
		}
		
		textAlpha = _textSlider.Alpha;
		finalPosition = new Rect(_textSlider.Pos.x, _textSlider.Pos.y, newPosition.width, newPosition.height);
				
		GUI.color = new Color(0.5f, 0.5f, 0.5f, textAlpha);
		// The grey copy is drawn first, one pixel down and right, so the white copy over it reads
		// as a drop shadow.
		GUI.Label(new Rect(finalPosition.xMin + 1, finalPosition.yMin + 1, finalPosition.width, finalPosition.height), text, _textStyle);
		GUI.color = new Color(1f, 1f, 1f, textAlpha);
		GUI.Label(finalPosition, text, _textStyle);
		
		_textSlider.Update(1.5f * Time.deltaTime);
	}
	
	/// <summary>
	/// Reuses the current GUI.color alpha for both passes, so a caller fades the title by setting
	/// that alpha first.
	/// </summary>
	public static void TitleLabel(GUIStyle titleLabelStyle) {
		Vector2 size = titleLabelStyle.CalcSize(new GUIContent("uncopy"));
		Rect pos = new Rect(Screen.width / 2f - size.x / 2f, (Screen.height / 4 - 50f), size.x, size.y);

		GUI.color = new Color(0.5f, 0.5f, 0.5f, GUI.color.a);
		GUI.Label(new Rect(pos.xMin + 1, pos.yMin + 1, pos.width, pos.height), "uncopy", titleLabelStyle);
		GUI.color = new Color(1f, 1f, 1f, GUI.color.a);
		GUI.Label(pos, "uncopy", titleLabelStyle);
	}
	
	private void InitSkin() {
		_skin = GameObject.Find("Game").GetComponent<Game>().Skin;		
		_textStyle = _skin.GetStyle("Credits text");
		_titleLabelStyle = _skin.GetStyle("Main menu title");
	}
}

internal struct CreditText {
	public string Text { get; set; }
	public float Duration { get; set; }
}
