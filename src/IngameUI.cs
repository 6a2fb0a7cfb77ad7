/*
 * Draws the in-game overlay with IMGUI. It shows a realm and level caption that fades in over 3
 * seconds, holds for 3 and fades out over 3, a pause button, and, on the first level, a pulsing
 * tip once the caption is done. Pressing pause swaps this component for PauseUI on the main camera
 * and copies the caption's timer and alpha into static fields. The next instance's Start reads
 * them back, so the caption resumes where it stopped instead of replaying.
 */
using UnityEngine;

public class IngameUI : MonoBehaviour
{
    /// <summary>
    /// Phase bounds in seconds on _newRealmLabelTimer: fade in up to 3, hold until 6, fade out
    /// until 9.
    /// </summary>
    private const float NewRealmLabel1StPartEnd = 3f;
    private const float NewRealmLabel2NdPartStart = 3f;
    private const float NewRealmLabel2NdPartEnd = 6f;
    private const float NewRealmLabel3RdPartStart = 6f;
    private const float NewRealmLabel3RdPartEnd = 9f;

    bool _showBeginnersTip;
    float _beginnersTipLabelAlpha;

    GUISkin _skin;
    GUIStyle _pauseButtonStyle;
    GUIStyle _labelStyle;
    GUIStyle _newRealmLabelStyle;

    float _newRealmLabelTimer;
    /// <summary>
    /// These statics outlive the component and carry the caption state across the destroy and
    /// re-create around the pause menu.
    /// </summary>
    private static float _newRealmLabelTimerSaved;
    float _newRealmLabelAlpha;
    private static float _newRealmLabelAlphaSaved;

    /// <summary>
    /// Alpha of the pause button, which rises from 0 to just over 1 in about 2 seconds at 0.5 per
    /// second.
    /// </summary>
    float _alpha;

    float _beginnersTipLabelAlphaSpeed = 0.25f;

    /// <summary>
    /// Restarts the caption. The saved copies are set as well, so a Start that runs afterwards
    /// restores the same values.
    /// </summary>
    public void ShowNewRealmLabel()
    {
        _newRealmLabelTimerSaved = _newRealmLabelTimer = 0.0f;
        _newRealmLabelAlphaSaved = _newRealmLabelAlpha = 0.0f;
    }

    /// <summary>
    /// Puts the timer past the 9-second end, so NewRealmLabel draws nothing and the beginner's tip
    /// may show at once.
    /// </summary>
    public void HideNewRealmLabel()
    {
        _newRealmLabelTimerSaved = _newRealmLabelTimer = 100509.0f;
        _newRealmLabelAlphaSaved = _newRealmLabelAlpha = 100509.0f;
    }

    void Start()
    {
        var game = GameObject.Find("Game").GetComponent<Game>();
        // The tip is shown only on level number 0, the first level.
        _showBeginnersTip = game.GetCurrentLevelNumber() == 0;

        InitSkin();

        UITools.DestroyFlapPlane();

        _newRealmLabelTimer = _newRealmLabelTimerSaved;
        _newRealmLabelAlpha = _newRealmLabelAlphaSaved;
    }

    void OnGUI()
    {
        GUI.skin = _skin;

        if (_alpha <= 1)
            _alpha += 0.5f*Time.deltaTime;

        NewRealmLabel();
        PauseButton();
        
        // The tip waits until the caption has finished its last phase.
        if(_showBeginnersTip)
            if (_newRealmLabelTimer >= NewRealmLabel3RdPartEnd)
                BeginnersTipLabel();
    }

    /// <summary>
    /// Advances the caption clock by the frame time and draws the caption. Alpha grows by 0.33 per
    /// second, reaching about 1 at 3 seconds, is held at 1 until 6, and then shrinks back towards 0
    /// by 9.
    /// </summary>
    void NewRealmLabel()
    {
        if(_newRealmLabelTimer > NewRealmLabel3RdPartEnd)
            return;

        if (_newRealmLabelTimer <= NewRealmLabel1StPartEnd)
        {
            _newRealmLabelTimer += Time.deltaTime;
            _newRealmLabelAlpha += 0.33f*Time.deltaTime;
        }
        else if (_newRealmLabelTimer > NewRealmLabel2NdPartStart && _newRealmLabelTimer <= NewRealmLabel2NdPartEnd)
        {
            _newRealmLabelTimer += Time.deltaTime;
            _newRealmLabelAlpha = 1;
        }
        else if (_newRealmLabelTimer > NewRealmLabel3RdPartStart && _newRealmLabelTimer <= NewRealmLabel3RdPartEnd)
        {
            _newRealmLabelTimer += Time.deltaTime;
            _newRealmLabelAlpha -= 0.33f*Time.deltaTime;
        }
        else if (_newRealmLabelTimer > NewRealmLabel3RdPartEnd)
        {
            return;
        }

        var game = GameObject.Find("Game").GetComponent<Game>();
        // FullRealmName is used when set, and RealmName when it is null.
        string realmName = game.GetCurrentLevel().FullRealmName ?? game.GetCurrentLevel().RealmName;
        string displayedString = "Realm: " + realmName + "\nLevel " + (game.GetCurrentLevelNumber() + 1);
        float labelWidth = _newRealmLabelStyle.CalcSize(new GUIContent(displayedString)).x;
        // The caption is centred horizontally, 200 pixels tall, with its bottom edge at the middle
        // of the screen.
        Rect newRealmLabel = new
            Rect(Screen.width/2f - labelWidth/2f,
                Screen.height/2f - 200,
                labelWidth,
                200);

        // A grey copy is drawn one pixel down and right, then a white copy on top, which gives a
        // drop shadow.
        GUI.color = new Color(0.5f, 0.5f, 0.5f, _newRealmLabelAlpha);
        GUI.Label(new Rect(newRealmLabel.xMin + 1, newRealmLabel.yMin + 1, newRealmLabel.width, newRealmLabel.height), displayedString, _newRealmLabelStyle);
        GUI.color = new Color(1f, 1f, 1f, _newRealmLabelAlpha);
        GUI.Label(newRealmLabel, displayedString, _newRealmLabelStyle);
    }
    
    void PauseButton()
    {
        var guiColor = GUI.color;
        Color newColor = new Color(guiColor.r, guiColor.g, guiColor.b, _alpha);
        GUI.color = newColor;

        Rect rect = new Rect(Screen.width - 70, Screen.height - 70, 52, 52);
        // Destroy takes effect at the end of the frame, so the lines after it still run and save
        // the caption state.
        if (GUI.Button(rect, string.Empty, _pauseButtonStyle))
        {
            GameObject.Find("Main camera").AddComponent<PauseUI>();
            Destroy(this);

            _newRealmLabelTimerSaved = _newRealmLabelTimer;
            _newRealmLabelAlphaSaved = _newRealmLabelAlpha;
        }
        // When the mouse is over the button, a shadowed "Menu" label is drawn to its left.
        if (rect.Contains(Event.current.mousePosition))
        {
            float width = _labelStyle.CalcSize(new GUIContent("Menu")).x;
            GUI.color = new Color(0.5f, 0.5f, 0.5f, GUI.color.a);
            GUI.Label(new Rect(rect.xMin - width - 4, rect.yMax - rect.height/2 - 9, width, 30), "Menu");
            GUI.color = new Color(1.0f, 1.0f, 1.0f, GUI.color.a);
            GUI.Label(new Rect(rect.xMin - width - 5, rect.yMax - rect.height/2 - 10, width, 30), "Menu");
        }
        GUI.color = guiColor;
    }

    /// <summary>
    /// Pulses the tip's alpha between about 0 and 1 at 0.25 per second, so one full cycle takes
    /// about 8 seconds. The speed flips sign whenever alpha crosses either bound.
    /// </summary>
    void BeginnersTipLabel()
    {
        var guiColor = GUI.color;
        Color newColor = new Color(guiColor.r, guiColor.g, guiColor.b, _beginnersTipLabelAlpha);
        GUI.color = newColor;

        float hintWidth = _labelStyle.CalcSize(new GUIContent("Move and place similar blocks together to destroy them")).x;

        Rect beginnersTipLabel = new Rect(Screen.width/2 - hintWidth/2, Screen.height - 50, hintWidth, 30);
        GUI.Label(beginnersTipLabel, "Move and place similar blocks together to destroy them");

        _beginnersTipLabelAlpha += Time.deltaTime * _beginnersTipLabelAlphaSpeed;

        if (_beginnersTipLabelAlpha >= 1)
            _beginnersTipLabelAlphaSpeed = -0.25f;
        else if (_beginnersTipLabelAlpha <= 0)
            _beginnersTipLabelAlphaSpeed = 0.25f;

        GUI.color = guiColor;
    }

    void InitSkin()
    {
        var game = GameObject.Find("Game").GetComponent<Game>();

        _skin = game.Skin;
        _pauseButtonStyle = _skin.GetStyle("Pause button");
        _labelStyle = _skin.GetStyle("label");
        _newRealmLabelStyle = _skin.GetStyle("New realm label");
    }
}
