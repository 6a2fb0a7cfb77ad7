/*
 * Draws a level picker with Unity's immediate-mode GUI: a centered level number, -10/-1 buttons on
 * its left, +1/+10 buttons on its right, a button that goes to the chosen level, and a back
 * button. The selection is a 0-based index that is kept between 0 and the game's last available
 * level, and it is seeded on the first OnGUI pass, after Start has found the Game component. Each
 * OnGUI pass fades the panel in, works out which step buttons are enabled, then draws every
 * control. Going to a level hands control to a TransitionUI on the main camera, while Back
 * destroys this component and adds the screen named by lastUI.
 */
using System;
using UnityEngine;

public class LevelSelectUI : MonoBehaviour
{
  /// <summary>
  /// Decides which screen Back restores and the starting level. It also decides whether the screen
  /// is shaded, whether labels get a grey shadow, and whether the Goto button can be disabled.
  /// </summary>
  public enum LastUI
  {
    PauseMenu,
    LevelComplete,
    MainMenu
  }

  public LastUI lastUI = LastUI.PauseMenu;

  /// <summary>
  /// -1 means the selection has not been seeded yet. Otherwise this holds a 0-based level index,
  /// which is shown to the player as index + 1.
  /// </summary>
  private int _levelCounter = -1;
  private Game _game;

  /// <summary>
  /// These are recomputed by DetermineAvailability on every OnGUI pass before any step button is
  /// drawn.
  /// </summary>
  private bool _plusable = false;
  private bool _minusable = false;

  private GUISkin _skin;
  private GUIStyle _plusOneButtonStyle;
  private GUIStyle _minusOneButtonStyle;
  private GUIStyle _plusTenButtonStyle;
  private GUIStyle _minusTenButtonStyle;
  private GUIStyle _gotoButtonStyle;
  private GUIStyle _backButtonStyle;

  private GUIStyle _lvlNumberLabelStyle;
  private GUIStyle _lvlSelectLabelStyle;
  private GUIStyle _gotoLabelStyle;

  private const string GotoBtnTip = "Play selected level";

  /// <summary>
  /// Fade-in opacity starts at 0 and rises 0.5 per second, so it reaches full opacity after about
  /// two seconds; the last step can take it slightly above 1.
  /// </summary>
  private float _alpha;

  private void Start()
  {
    InitSkin();
    UITools.CreateFlapPlane();
    _game = GameObject.Find("Game").GetComponent<Game>();
  }

  private void OnGUI()
  {
    if (_levelCounter == -1)
    {
      // Opened from the main menu, the picker starts on the furthest unlocked level; otherwise it
      // starts on the level being played.
      _levelCounter = lastUI == LastUI.MainMenu ? _game.GetLastAvailableLevelNumber() : _game.GetCurrentLevelNumber();
    }

    GUI.skin = _skin;

    if (_alpha <= 1f)
    {
      _alpha += 0.5f * Time.deltaTime;
    }

    if (lastUI != LastUI.MainMenu)
    {
      UITools.ShadeScreen(0.7f);
      UITools.ShadeCenter(1f);
    }

    // The caller's colour is saved here and restored at the end, so the fade alpha does not leak
    // into other GUI code; the helpers below keep GUI.color.a when they change the tint.
    var c = GUI.color;
    GUI.color = new Color(c.r, c.g, c.b, _alpha);

    DetermineAvailability();
    TitleLabel();
    LevelCounterLabel();
    PlusOneLevelButton();
    PlusTenLevelButton();
    MinusOneLevelButton();
    MinusTenLevelButton();
    GotoButton();
    BackButton();

    GUI.color = c;
  }

  private void GotoButton()
  {
    // Centered horizontally, with its top edge half a texture height below the screen's middle.
    var rect = new Rect(Screen.width / 2f - _gotoButtonStyle.normal.background.width / 2f,
      Screen.height / 2f + _gotoButtonStyle.normal.background.height / 2f,
      _gotoButtonStyle.normal.background.width,
      _gotoButtonStyle.normal.background.height);

    // Outside the main menu, Goto is disabled while the selection equals the level already being
    // played; from the main menu it always stays enabled.
    if (lastUI != LastUI.MainMenu)
      GUI.enabled = _levelCounter != _game.GetCurrentLevelNumber();

    if (GUI.Button(rect, string.Empty, _gotoButtonStyle))
    {
      UITools.DestroyFlapPlane();

      Destroy(Camera.mainCamera.GetComponent<Rotator>());

      var transition = Camera.mainCamera.gameObject.AddComponent<TransitionUI>();
      // The transition runs at 0.25 for both halves; outside the main menu it starts from 0.7
      // alpha.
      transition.FirstPartSpeed = transition.SecondPartSpeed = 0.25f;

      if (lastUI != LastUI.MainMenu)
      {
        transition.Alpha = 0.7f;
      }

      if (lastUI == LastUI.MainMenu)
      {
        Camera.mainCamera.GetComponent<MainMenu>().StopAndDestroy();
      }

      // Runs midway through the transition, which is where the selected level is loaded.
      transition.MiddleStateCallback = () =>
      {
        GameObject.Find("Game")
          .GetComponent<Game>()
          .ToLevel(_levelCounter);

        GUI.Label(new Rect(Screen.width - 100, Screen.height - 50, 100, 100),
          "Loading...");

      };

      // Runs when the transition ends; it reuses the camera's IngameUI if one exists, otherwise it
      // adds one.
      transition.EndCallback = () =>
      {
        IngameUI ingameUI = Camera.mainCamera.GetComponent<IngameUI>()
                            ?? Camera.mainCamera.gameObject.AddComponent<IngameUI>();

        ingameUI.ShowNewRealmLabel();
      };

      var music = Camera.mainCamera.gameObject.GetComponent<LevelMusic>();
      if (music != null)
      {
        music.FadeOutAndDestroy(0.5f);
      }

      Destroy(this);
    }

    // GUI.enabled is false here only when Goto was disabled above. It is switched on briefly so
    // the hint draws at full strength, then switched off again until the reset at the end of this
    // method.
    if (!GUI.enabled)
    {
      // The text is measured so the hint can be centered under the button.
      float labelWidth = _gotoLabelStyle.CalcSize(new GUIContent("You are on this level")).x;

      GUI.enabled = true;
      if (lastUI == LastUI.MainMenu)
      {
        GUI.color = Color.grey;
        GUI.Label(new Rect(rect.x + rect.width / 2f - labelWidth / 2f + 1f, rect.yMax + 1f, labelWidth, 30f),
          "You are on this level");
      }

      GUI.color = Color.white;
      GUI.Label(new Rect(rect.x + rect.width / 2f - labelWidth / 2f, rect.yMax, labelWidth, 30f),
          "You are on this level");
      GUI.enabled = false;
    }
    else
    {
      // The tooltip is shown only while the pointer is over the enabled button.
      if (rect.Contains(Event.current.mousePosition))
      {
        float labelWidth = _gotoLabelStyle.CalcSize(new GUIContent(GotoBtnTip)).x;
        if (lastUI == LastUI.MainMenu)
        {
          GUI.color = Color.grey;
          GUI.Label(new Rect(rect.x + rect.width / 2f - labelWidth / 2f + 1f, rect.yMax + 1f, labelWidth, 30f),
            GotoBtnTip);
        }

        GUI.color = Color.white;
        GUI.Label(new Rect(rect.x + rect.width / 2f - labelWidth / 2f, rect.yMax, labelWidth, 30f),
          GotoBtnTip);
      }
    }


    GUI.enabled = true;
  }

  private void DetermineAvailability()
  {
    // Example: if the last available index is 5, a counter of 5 disables both plus buttons, and a
    // counter of 0 disables both minus buttons.
    _plusable = _levelCounter < _game.GetLastAvailableLevelNumber();
    _minusable = _levelCounter > 0;
  }

  private void LevelCounterLabel()
  {
    var size = _lvlNumberLabelStyle.CalcSize(new GUIContent(_levelCounter.ToString()));
    var rect = new Rect(Screen.width / 2f - size.x / 2f,
      Screen.height / 2f - size.y / 2f,
      size.x,
      size.y);

    // A grey copy is drawn 1 px down and right as a shadow, then a white copy on top of it; both
    // use the current fade alpha.
    GUI.color = new Color(0.5f,0.5f,0.5f, GUI.color.a);
    GUI.Label(new Rect(rect.xMin + 1, rect.yMin + 1, rect.width, rect.height), (_levelCounter + 1).ToString(), _lvlNumberLabelStyle);
    GUI.color = new Color(1.0f, 1.0f, 1.0f, GUI.color.a);
    GUI.Label(rect, (_levelCounter + 1).ToString(), _lvlNumberLabelStyle);
  }

  private void PlusOneLevelButton()
  {
    float lvlNumberWidth = _lvlNumberLabelStyle.CalcSize(new GUIContent(_levelCounter.ToString())).x;
    // The +1 button sits 10 px right of half the number's width, and that half-width is treated as
    // at least 40 px, so the layout stays put for short numbers.
    float xpos = Screen.width / 2f + Mathf.Max(lvlNumberWidth / 2f, 40f) + 10;

    var rect = new Rect(xpos, Screen.height / 2f -
                              _plusOneButtonStyle.normal.background.height / 2f,
      _plusOneButtonStyle.normal.background.width,
      _plusOneButtonStyle.normal.background.height);

    GUI.enabled = _plusable;

    if (GUI.Button(rect, string.Empty, _plusOneButtonStyle))
    {
      _levelCounter++;
    }

    GUI.enabled = true;
  }

  private void MinusOneLevelButton()
  {
    float lvlNumberWidth = _lvlNumberLabelStyle.CalcSize(new GUIContent(_levelCounter.ToString())).x;
    // This mirrors the +1 placement, so the button's right edge ends 10 px left of the number's
    // padded half-width.
    float xpos = Screen.width / 2f - 
        Mathf.Max(lvlNumberWidth / 2f, 40f) 
        - _minusOneButtonStyle.normal.background.width
        - 10;

    var rect = new Rect(xpos, Screen.height / 2f -
                              _minusOneButtonStyle.normal.background.height / 2f,
      _minusOneButtonStyle.normal.background.width,
      _minusOneButtonStyle.normal.background.height);

    GUI.enabled = _minusable;

    if (GUI.Button(rect, string.Empty, _minusOneButtonStyle))
    {
      _levelCounter--;
    }

    GUI.enabled = true;
  }

  private void PlusTenLevelButton()
  {
    float lvlNumberWidth = _lvlNumberLabelStyle.CalcSize(new GUIContent(_levelCounter.ToString())).x;
    // The +10 button is placed just right of the +1 button by adding the +1 texture width.
    float xpos = Screen.width / 2f + Mathf.Max(lvlNumberWidth / 2f, 40f) + _plusOneButtonStyle.normal.background.width + 10;

    var rect = new Rect(xpos, Screen.height / 2f -
                              _plusTenButtonStyle.normal.background.height / 2f,
      _plusTenButtonStyle.normal.background.width,
      _plusTenButtonStyle.normal.background.height);

    GUI.enabled = _plusable;

    if (GUI.Button(rect, string.Empty, _plusTenButtonStyle))
    {
      // The ten-step is clamped at the last level: with last = 23 and counter = 17, diff is 6, so
      // the counter becomes 23.
      int diff = _game.GetLastAvailableLevelNumber() - _levelCounter;
      _levelCounter += Mathf.Min(diff, 10);
    }

    GUI.enabled = true;
  }

  private void MinusTenLevelButton()
  {
    float lvlNumberWidth = _lvlNumberLabelStyle.CalcSize(new GUIContent(_levelCounter.ToString())).x;
    float xpos = Screen.width / 2f - 
        Mathf.Max(lvlNumberWidth / 2f, 40f)
        - _minusOneButtonStyle.normal.background.width 
        - _minusTenButtonStyle.normal.background.width 
        - 10;

    var rect = new Rect(xpos, Screen.height / 2f -
                              _minusTenButtonStyle.normal.background.height / 2f,
      _minusTenButtonStyle.normal.background.width,
      _minusTenButtonStyle.normal.background.height);

    GUI.enabled = _minusable;

    if (GUI.Button(rect, string.Empty, _minusTenButtonStyle))
    {
      // The ten-step is clamped at zero: a counter of 4 subtracts 4 and lands on 0.
      _levelCounter -= Mathf.Min(_levelCounter, 10);
    }

    GUI.enabled = true;
  }

  private void BackButton()
  {
    // A fixed 52 px square, 18 px from the left edge and 70 px above the bottom edge.
    var rect = new Rect(18, Screen.height - 70, 52, 52);
    if (GUI.Button(rect, string.Empty, _backButtonStyle))
    {
      UITools.DestroyFlapPlane();
      Destroy(this);
      GameObject mainCamera = GameObject.Find("Main camera");
      // The object is looked up by the name "Main camera" and gets the screen that opened the
      // picker; LevelCompleteUI is added with shading turned off.
      switch (lastUI)
      {
        case LastUI.PauseMenu:
          mainCamera.AddComponent<PauseUI>();
          break;
        case LastUI.LevelComplete:
          var levelCompleteUI = mainCamera.AddComponent<LevelCompleteUI>();
          levelCompleteUI.DoShade = false;
          break;
        case LastUI.MainMenu:
          mainCamera.AddComponent<MainMenuUI>();
          break;
      }
    }

    // On hover, "Back" is drawn to the right of the button, roughly level with its middle.
    if (rect.Contains(Event.current.mousePosition))
    {
      if (lastUI == LastUI.MainMenu)
      {
        GUI.color = Color.grey;
        GUI.Label(new Rect(rect.xMax + 6, rect.yMax - rect.height / 2f - 9, 100, 30), "Back");
      }

      GUI.color = Color.white;
      GUI.Label(new Rect(rect.xMax + 5, rect.yMax - rect.height / 2f - 10, 100, 30), "Back");
    }
  }

  private void TitleLabel()
  {
    // The title is centered horizontally, 200 px above the screen's middle, in a 70 px tall box.
    float width = _lvlSelectLabelStyle.CalcSize(new GUIContent("Select level")).x;
    var titleRect = new Rect(Screen.width / 2f - width / 2f,
      Screen.height / 2f - 200,
      width,
      70);

    GUI.color = new Color(0.5f,0.5f,0.5f, GUI.color.a);
    GUI.Label(new Rect(titleRect.xMin + 1, titleRect.yMin + 1, titleRect.width, titleRect.height), "Select level",
      _lvlSelectLabelStyle);
    GUI.color = new Color(1.0f, 1.0f, 1.0f, GUI.color.a);
    GUI.Label(titleRect, "Select level", _lvlSelectLabelStyle);
  }

  private void InitSkin()
  {
    // Start calls this before the first OnGUI, so every style is fetched from the Game's skin by
    // name before anything is drawn.
    _skin = GameObject.Find("Game").GetComponent<Game>().Skin;
    _lvlNumberLabelStyle = _skin.GetStyle("Level number label");
    _lvlSelectLabelStyle = _skin.GetStyle("Level select label");
    _gotoLabelStyle = _skin.GetStyle("label");
    _plusOneButtonStyle = _skin.GetStyle("Level number +1 button");
    _minusOneButtonStyle = _skin.GetStyle("Level number -1 button");
    _plusTenButtonStyle = _skin.GetStyle("Level number +10 button");
    _gotoButtonStyle = _skin.GetStyle("Goto button");
    _backButtonStyle = _skin.GetStyle("Back button");
    _minusTenButtonStyle = _skin.GetStyle("Level number -10 button");
  }
}
