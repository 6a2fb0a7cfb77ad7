/*
 * Central game controller. It owns the shared random generator, tracks the current level, builds
 * each level from its realm's resources, removes those objects by name, and returns to the main
 * menu. Progress persists in a profile file in the user's home folder, which holds an MD5 hex of a
 * fixed prefix plus the highest unlocked level, followed by the mute flag. Start reads that file
 * and records the menu camera pose that ToMainMenu later restores.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class Game : MonoBehaviour {
	public GUISkin Skin;
	
	private string _profileFilePath;
	private System.Random _rnd;
	/// <summary>
	/// The field is static, so its value is shared by all instances.
	/// </summary>
	private static int _currentLevel;
	private GameField _field;
	private Vector3 _cameraMainMenuPosition;
	private Quaternion _cameraMainMenuRotation;

	public System.Random Rnd {
		get {
			return _rnd;
		}
	}
	
	public bool Mute { get; set; }
	
	public void NextLevel() {
		if (_currentLevel == LevelStorage.LevelCount - 1) {
			return;
		}

		InitLevel(_currentLevel + 1);
	}
	
	public void ToLevel(int number) {
		if (number < 0 || number > GetLastAvailableLevelNumber()) {
			return;
		}
		
		InitLevel(number);
	}
	
	public void ResetLevel() {
		InitLevel(_currentLevel);
	}
	
	public void Continue() {
		InitLevel(GetLastAvailableLevelNumber());
	}
	
	/// <summary>
	/// Returns the first level whose Progress is 0, or the last index when every earlier level is
	/// done; returns 0 when there are no levels.
	/// </summary>
	public int GetLastAvailableLevelNumber() {
		for (int i = 0; i < LevelStorage.LevelCount; i++) {
			if (LevelStorage.Levels[i].Progress == 0 || i == LevelStorage.LevelCount - 1) {
				return i;
			}
		}
		
		return 0;
	}
	
	public Level GetCurrentLevel() {
		return LevelStorage.Levels[_currentLevel];
	}
	
	public int GetCurrentLevelNumber() {
		return _currentLevel;
	}
	
	public void OpenAllLevels() {
		foreach (var l in LevelStorage.Levels) {
			l.Progress = 1;
		}
		
		SaveConfig();
	}
	
	public void ToMainMenu() {
		_field.Cleanup(); 
		Cleanup();
		Material skyboxMat = (Material) Resources.Load("Main menu", typeof(Material));
		RenderSettings.skybox = skyboxMat;
		
		Camera.mainCamera.animation.enabled = true;
		Camera.mainCamera.transform.position = _cameraMainMenuPosition;
		Camera.mainCamera.transform.rotation = _cameraMainMenuRotation;
	}
	
	public void SaveConfig() {
		const string constString = "Dis is da leval numba ";
		string levelNumberString = constString + GetLastAvailableLevelNumber();
		
		MD5 md5 = MD5.Create();
		
		// The first line is 32 lowercase hex characters, and the second is Mute written as True or
		// False.
		File.WriteAllText(_profileFilePath, HashToString(md5.ComputeHash(Encoding.UTF8.GetBytes(levelNumberString))) + "\n" + Mute);
	}
	
	void Start () {
		_profileFilePath = Path.Combine(GetUserHomeDirectory(), ".uncopy_game_profile.conf");
		_field = GameObject.Find("Game field").GetComponent<GameField>();
		// The seed comes from the millisecond field, so only 1000 distinct seeds occur.
		_rnd = new System.Random(System.DateTime.Now.Millisecond);
		ReadConfig();
		
		_cameraMainMenuPosition = Camera.mainCamera.transform.position;
		_cameraMainMenuRotation = Camera.mainCamera.transform.rotation;
	}
	
	private void InitLevel(int level) {
		// Cleanup finds objects by the current level's realm names, so it must run before the next
		// line changes _currentLevel.
		Cleanup();
		_field.Init(LevelStorage.Levels[_currentLevel = level].GetParsedData());
		Camera.mainCamera.FaceToField();
		
		CreateLights();
		CreateSky();
		CreateEnvironment();
		SetupMouseLight();
		
		Camera.mainCamera.gameObject.AddComponent<LevelMusic>();
	}
	
	private void CreateLights() {
		GameObject lights = (GameObject) Instantiate(Resources.Load(GetCurrentLevel().RealmName + ".Lights"));
		lights.name = GetCurrentLevel().RealmName + ".Lights";	
	}
	
	private void CreateSky() {
		Material m = (Material) Resources.Load(GetCurrentLevel().RealmName + ".Skybox", typeof(Material));
		RenderSettings.skybox = m;
	}
	
	private void CreateEnvironment() {
		// Instantiating a null load throws, so a realm with no environment resource still loads
		// without one.
		try {
			GameObject environment = (GameObject) Instantiate(Resources.Load(GetCurrentLevel().RealmName + ".Environment"));
			environment.name = GetCurrentLevel().RealmName + ".Environment";
		} catch {
			
		}
	}
	
	private void SetupMouseLight() {
		Light mouseLight = GameObject.Find("Mouse light").light;
		mouseLight.color = RealmGlobalsStorage.Globals[GetCurrentLevel().RealmName].MouseLightColor;
		mouseLight.intensity = RealmGlobalsStorage.Globals[GetCurrentLevel().RealmName].MouseLightIntensity;
	}
	
	public void Cleanup() {		
		Destroy(GameObject.Find(GetCurrentLevel().RealmName + ".Lights"));
		Destroy(GameObject.Find(GetCurrentLevel().RealmName + ".RootPositions"));
		Destroy(GameObject.Find(GetCurrentLevel().RealmName + ".Environment"));
	}
	
	private void ReadConfig() {
		_currentLevel = 0;
		if (!File.Exists(_profileFilePath)) {
			Debug.Log("No profile file found!");
			Mute = false;
			return;
		}
		
		string[] lines = File.ReadAllLines(_profileFilePath);
		if (lines.Length < 2) {
			Debug.Log("Invalid config file content");
		} else {
			// Both lines must be present; with fewer lines the level stays 0 and Mute keeps its
			// value.
			_currentLevel = ReadLevelProgress(lines[0]);
			bool mute = false;
			bool.TryParse(lines[1], out mute);
			Mute = mute;
		}
		
		if (_currentLevel >= LevelStorage.LevelCount) {
			Debug.Log("Current level number is greater than the allowed maximum. Resetting to 0.");
			_currentLevel = 0;
		}
		
		// Marking earlier levels as done makes GetLastAvailableLevelNumber land on the saved
		// level: for a saved 3, levels 0 to 2 get Progress 1, and it returns 3 while level 3 is
		// still at 0.
		for (int i = 0; i < _currentLevel; i++) {
			LevelStorage.Levels[i].Progress = 1;
		}
	}
	
	private int ReadLevelProgress(string text) {
		int number;
		// In the editor, a plain integer is accepted as the level number.
		if (Application.isEditor && int.TryParse(text, out number)) {
			return number;
		}

		const string constString = "Dis is da leval numba ";
		MD5 md5 = MD5.Create();
		// Compares the stored text with the hash of each index in turn; if none matches, the level
		// falls back to 0.
		for (int i = 0; i < LevelStorage.LevelCount; i++) {
			string levelNumberString = constString + i;
			string levelNumberHashString = HashToString(md5.ComputeHash(Encoding.UTF8.GetBytes(levelNumberString)));
			
			if (levelNumberHashString == text) {
				return i;
			}
		}

		return 0;
	}
	
	private string GetUserHomeDirectory() {
		if (System.Environment.OSVersion.Platform == System.PlatformID.Unix
			|| System.Environment.OSVersion.Platform == System.PlatformID.MacOSX) {
			return System.Environment.GetEnvironmentVariable("HOME");
		} else {
			// On other platforms, the path is built from HOMEDRIVE and HOMEPATH.
			return System.Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%");
		}
	}
	
	private string HashToString(System.Collections.Generic.IEnumerable<byte> hash) {
		StringBuilder builder = new StringBuilder();
		foreach (var b in hash) {
			// Two lowercase hex digits per byte, so a 16-byte MD5 hash gives 32 characters.
			builder.Append(b.ToString("x2"));
		}
		
		return builder.ToString();
	}
}
