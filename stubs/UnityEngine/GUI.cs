// Stand-in for Unity's UnityEngine (not Unity's code): the immediate-mode GUI, whose calls are
// recorded for the screen print, and the input, screen and time that the scripts read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class GUI {
		public static GUISkin skin;
		public static Color color = Color.white;
		public static bool enabled = true;

		public static void Label(Rect position, string text) {
			Label(position, text, null);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Player.Record("label \"" + text.Replace("\n", "\\n") + "\"", position);
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			Player.Record("button " + (text.Length > 0 ? "\"" + text + "\"" : style.name) + (enabled ? "" : " disabled"), position);
			return enabled && Input.released && position.Contains(Event.current.mousePosition);
		}

		public static void DrawTexture(Rect position, Texture2D image) {
			Player.Record("texture", position);
		}
	}

	public class GUISkin {
		private readonly Dictionary<string, GUIStyle> _styles = new Dictionary<string, GUIStyle>();

		// Every style is a blank placeholder, made on first use.
		public GUIStyle GetStyle(string styleName) {
			if (!_styles.ContainsKey(styleName)) {
				_styles[styleName] = new GUIStyle { name = styleName };
			}
			return _styles[styleName];
		}
	}

	public class GUIStyle {
		internal string name;
		/// <summary>
		/// A new style gets a 52 by 52 background here, unlike Unity, where a new GUIStyle has no
		/// background texture.
		/// </summary>
		public GUIStyleState normal = new GUIStyleState { background = new Texture2D(52, 52) };

		// A fixed size for each character and line.
		public Vector2 CalcSize(GUIContent content) {
			string[] lines = content.text.Split('\n');
			return new Vector2(10f * lines.Max(l => l.Length), 20f * lines.Length);
		}
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIContent {
		internal string text;

		public GUIContent(string text) {
			this.text = text;
		}
	}

	public class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		public static Texture2D whiteTexture { get; } = new Texture2D(4, 4);
	}

	public class Event {
		public Vector2 mousePosition;

		public static Event current {
			get { return new Event { mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) }; }
		}
	}

	public enum KeyCode {
		Escape
	}

	public static class Input {
		internal static bool down, released;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static string inputString { get; internal set; } = "";

		public static bool GetMouseButton(int button) {
			return button == 0 && down;
		}

		public static bool GetKey(KeyCode key) {
			return keys.Contains(key);
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1024 by 768 here, unlike Unity, which reports the actual window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts 1/30 of a second here, unlike Unity, which measures how long each
		/// frame took.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; internal set; }
	}
}
