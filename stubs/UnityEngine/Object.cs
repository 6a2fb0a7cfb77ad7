// Stand-in for Unity's UnityEngine (not Unity's code): objects and their lifetime, game objects,
// components and the transform hierarchy, with only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			return a ? ReferenceEquals(a, b) : !b;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original) {
			if (!original) {
				throw new ArgumentException("The thing you want to instantiate is null.");
			}
			// Only game objects can be copied here, because any other object fails the cast,
			// whereas Unity copies a component's game object and returns the copied component.
			GameObject copy = ((GameObject) original).Copy(null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static void Destroy(Object o) {
			if (o) {
				Player.pending.Add(o);
			}
		}

		public static void DestroyImmediate(Object o) {
			if (o) {
				o.Kill();
			}
		}

		internal virtual void Kill() {
			destroyed = true;
		}
	}

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			transform = Add(new Transform());
			scene.Add(this);
		}

		public Transform transform { get; private set; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public static GameObject Find(string name) {
			return scene.FirstOrDefault(g => g.name == name);
		}

		public static GameObject CreatePrimitive(PrimitiveType type) {
			var plane = new GameObject(type.ToString());
			// Every primitive type gets the same flat 10 by 10 box collider and a bare renderer
			// here, whereas Unity gives each type its own mesh and collider.
			plane.AddComponent<BoxCollider>().size = new Vector3(10f, 0f, 10f);
			plane.AddComponent<Renderer>();
			return plane;
		}

		public T AddComponent<T>() where T : Component, new() {
			return Add(new T());
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		internal T Add<T>(T component) where T : Component {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		internal GameObject Copy(Transform parent) {
			var copy = new GameObject(name) { tag = tag };
			copy.transform.Link(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => c != transform)) {
				copy.Add(c.Clone());
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}

		/// <summary>
		/// No OnDisable or OnDestroy is called here, unlike Unity.
		/// </summary>
		internal override void Kill() {
			transform.Link(null);
			foreach (Transform t in transform.Tree().ToList()) {
				t.gameObject.destroyed = true;
				scene.Remove(t.gameObject);
				t.gameObject.components.ForEach(c => c.destroyed = true);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return gameObject.GetComponentsInChildren<T>();
		}

		internal virtual Component Clone() {
			// A shallow copy: fields still point at the same objects, while Unity points
			// references within the copied hierarchy at their copies.
			return (Component) MemberwiseClone();
		}

		internal override void Kill() {
			base.Kill();
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		private Transform _parent;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 pos = position;
				Quaternion rot = rotation;
				// World position and rotation are kept, but local scale is left as it was, whereas
				// Unity also keeps the world scale.
				Link(value);
				position = pos;
				rotation = rot;
			}
		}

		public Vector3 position {
			get { return _parent ? _parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = _parent ? _parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation {
			get { return _parent ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}

		internal Vector3 lossyScale {
			get { return _parent ? Vector3.Scale(_parent.lossyScale, localScale) : localScale; }
		}

		public int GetChildCount() {
			return children.Count;
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform FindChild(string name) {
			return children.FirstOrDefault(c => c.name == name);
		}

		public void DetachChildren() {
			children.ToList().ForEach(c => c.parent = null);
		}

		public void RotateAroundLocal(Vector3 axis, float angle) {
			localRotation = localRotation * Quaternion.AngleAxis(angle * 180f / Mathf.PI, axis);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			return Vector3.Scale(InverseTransformDirection(point - position), Vector3.Inverse(lossyScale));
		}

		public Vector3 InverseTransformDirection(Vector3 direction) {
			return Quaternion.Inverse(rotation) * direction;
		}

		internal Vector3 TransformPoint(Vector3 point) {
			return position + rotation * Vector3.Scale(point, lossyScale);
		}

		internal IEnumerable<Transform> Tree() {
			return new[] { this }.Concat(children.SelectMany(c => c.Tree()));
		}

		internal void Link(Transform newParent) {
			if (_parent) {
				_parent.children.Remove(this);
			}
			_parent = newParent;
			if (newParent) {
				newParent.children.Add(this);
			}
		}
	}
}
