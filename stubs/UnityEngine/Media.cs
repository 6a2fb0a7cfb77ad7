// Stand-in for Unity's UnityEngine (not Unity's code): sound, particles, lights, renderers and the
// assets that the scripts load by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		internal float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		private float _time;

		public bool isPlaying { get; private set; }

		public void Play() {
			_time = 0f;
			isPlaying = clip;
		}

		public void Stop() {
			isPlaying = false;
		}

		internal void Advance() {
			_time += Time.deltaTime;
			isPlaying = isPlaying && _time < clip.length;
		}
	}

	public struct Particle {
		public Vector3 position;
		public float energy;
	}

	public class ParticleEmitter : Behaviour {
		private const float Energy = 3f;

		public bool emit = true;
		public Vector3 localVelocity;
		private List<Particle> _particles = new List<Particle>();

		public Particle[] particles {
			get { return _particles.ToArray(); }
			set { _particles = value.ToList(); }
		}

		public int particleCount { get { return _particles.Count; } }

		public void Emit(int count) {
			// Each emitted particle starts at the origin with energy 3, unlike Unity's emitter,
			// which draws energy between its minimum and maximum settings.
			_particles.AddRange(Enumerable.Repeat(new Particle { energy = Energy }, count));
		}

		public void ClearParticles() {
			_particles.Clear();
		}

		// Particles move, lose energy and go at none; emitting, it adds one a frame.
		internal void Advance() {
			_particles = _particles
				.Select(p => new Particle { position = p.position + localVelocity * Time.deltaTime, energy = p.energy - Time.deltaTime })
				.Where(p => p.energy > 0f).ToList();
			if (emit) {
				Emit(1);
			}
		}

		internal override Component Clone() {
			var copy = (ParticleEmitter) base.Clone();
			copy._particles = _particles.ToList();
			return copy;
		}
	}

	public class Light : Behaviour {
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class Animation : Behaviour {
	}

	public class Renderer : Behaviour {
		public Material material;
	}

	public class Material : Object {
		public Material(string name) {
			this.name = name;
		}
	}

	public static class RenderSettings {
		public static Material skybox;
	}

	public enum PrimitiveType {
		Plane
	}

	public static class Resources {
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			Object asset;
			return assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance) {
			return assets.Where(a => a.Key.StartsWith(path + "/") && systemTypeInstance.IsInstanceOfType(a.Value))
				.Select(a => a.Value).ToArray();
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application {
		/// <summary>
		/// Always false here, unlike Unity, which gives true when running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
	}
}
