// Stand-in for the Unity player (not Unity's code): the host side, which registers the assets,
// runs frames, feeds the mouse, typed text and keys, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Player {
		internal static readonly List<Object> pending = new List<Object>();
		private static readonly List<string> _gui = new List<string>();
		private static bool _wasDown;

		// An asset for Resources; a game object registered so leaves the scene, as a prefab.
		public static void Register(string path, Object asset) {
			var prefab = asset as GameObject;
			if (prefab) {
				foreach (Transform t in prefab.transform.Tree()) {
					GameObject.scene.Remove(t.gameObject);
				}
			}
			Resources.assets[path] = asset;
		}

		// A screen point, origin top left.
		public static void SetMouse(float x, float y) {
			Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
		}

		public static void SetButton(bool down) {
			Input.down = down;
		}

		public static void Type(string text) {
			Input.inputString = text;
		}

		public static void Hold(KeyCode key) {
			Input.keys.Add(key);
		}

		public static void Frame() {
			Time.time += Time.deltaTime;
			Input.released = _wasDown && !Input.down;
			List<MonoBehaviour> all = Start();
			// Only Start, Update and OnGUI run here; Unity also calls Awake, FixedUpdate,
			// LateUpdate and more.
			Call(all, "Update");
			// What Update made starts in the same frame, as in Unity, before particles move.
			all = Start();
			List<Component> components = GameObject.scene.SelectMany(g => g.components).ToList();
			components.OfType<AudioSource>().ToList().ForEach(a => a.Advance());
			components.OfType<ParticleEmitter>().Where(p => p.enabled).ToList().ForEach(p => p.Advance());
			_gui.Clear();
			// OnGUI runs once per frame here; Unity calls it once for each GUI event, at least for
			// layout and repaint.
			Call(all, "OnGUI");
			while (pending.Count > 0) {
				Object.DestroyImmediate(pending[0]);
				pending.RemoveAt(0);
			}
			_wasDown = Input.down;
			Input.inputString = "";
			Input.keys.Clear();
		}

		public static void Clear() {
			GameObject.scene.ToList().ForEach(g => g.Kill());
			Resources.assets.Clear();
			pending.Clear();
			_gui.Clear();
			RenderSettings.skybox = null;
			Time.time = 0f;
			Input.down = Input.released = _wasDown = false;
			Input.inputString = "";
			Input.keys.Clear();
		}

		// The skybox, the sound that plays, the lights, the last frame's GUI, what the camera sees and the particles.
		public static string Print() {
			var lines = new List<string> { "sky " + (RenderSettings.skybox ? RenderSettings.skybox.name : "none") };
			List<Component> components = GameObject.scene.SelectMany(g => g.components).ToList();
			foreach (AudioSource a in components.OfType<AudioSource>().Where(a => a.isPlaying)) {
				lines.Add(string.Format("audio {0} volume {1:0.##} mute {2}", a.clip.name, a.volume, a.mute));
			}
			foreach (Light l in components.OfType<Light>()) {
				lines.Add(string.Format("light {0} colour {1} intensity {2:0.##}", l.name, l.color, l.intensity));
			}
			lines.AddRange(_gui);
			Camera camera = Camera.mainCamera;
			foreach (Renderer r in components.OfType<Renderer>().Where(r => r.enabled && camera)) {
				Vector2? p = camera.ToScreen(r.transform.position);
				if (p.HasValue) {
					lines.Add(string.Format("renderer {0} material {1} at ({2:0}, {3:0})",
						r.name, r.material ? r.material.name : "none", p.Value.x, p.Value.y));
				}
			}
			foreach (ParticleEmitter e in components.OfType<ParticleEmitter>().Where(e => e.enabled && e.particleCount > 0)) {
				lines.Add(string.Format("particles {0} count {1} speed {2:0.##}", e.name, e.particleCount, e.localVelocity.magnitude));
			}
			return string.Join("\n", lines);
		}

		internal static void Record(string call, Rect position) {
			_gui.Add(string.Format("{0} {1} alpha {2:0.##}", call, position, GUI.color.a));
		}

		// Starts the behaviours not yet started, and those that their Start makes.
		private static List<MonoBehaviour> Start() {
			List<MonoBehaviour> all = GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			bool startedAny = false;
			foreach (MonoBehaviour b in all.Where(b => !b.started)) {
				if (b && b.enabled) {
					b.started = startedAny = true;
					Call(b, "Start");
				}
			}
			return startedAny ? Start() : all;
		}

		private static void Call(List<MonoBehaviour> behaviours, string method) {
			foreach (MonoBehaviour b in behaviours) {
				if (b && b.enabled && b.started) {
					GUI.color = Color.white;
					GUI.enabled = true;
					Call(b, method);
				}
			}
		}

		private static void Call(MonoBehaviour b, string method) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, System.Type.EmptyTypes, null);
			if (m != null) {
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}
}
