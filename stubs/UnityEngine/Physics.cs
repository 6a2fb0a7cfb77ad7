// Stand-in for Unity's UnityEngine (not Unity's code): the camera, rays and box colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fov = 60f;

		public static Camera mainCamera {
			// Gives the first object holding a Camera, unlike Unity, which gives the first enabled
			// camera tagged MainCamera.
			get { return GameObject.scene.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}

		public Ray ScreenPointToRay(Vector3 screenPoint) {
			float tan = Mathf.Tan(fov * Mathf.PI / 360f);
			var local = new Vector3(
				(2f * screenPoint.x / Screen.width - 1f) * tan * Screen.width / Screen.height,
				(2f * screenPoint.y / Screen.height - 1f) * tan,
				1f);
			return new Ray(transform.position, transform.rotation * local.normalized);
		}

		// The screen point (origin top left) of a world point, or null where it is behind or outside.
		internal Vector2? ToScreen(Vector3 world) {
			Vector3 p = transform.InverseTransformDirection(world - transform.position);
			float tan = Mathf.Tan(fov * Mathf.PI / 360f);
			float x = (p.x / (p.z * tan * Screen.width / Screen.height) + 1f) / 2f * Screen.width;
			float y = (1f - p.y / (p.z * tan)) / 2f * Screen.height;
			if (p.z <= 0f || x < 0f || x > Screen.width || y < 0f || y > Screen.height) {
				return null;
			}
			return new Vector2(x, y);
		}
	}

	public struct Ray {
		internal Vector3 origin, direction;

		internal Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		internal float distance;
	}

	public class Collider : Behaviour {
		public Bounds bounds {
			get {
				var box = (BoxCollider) this;
				Vector3 h = box.size / 2f;
				var result = new Bounds(transform.TransformPoint(Vector3.zero), Vector3.zero);
				foreach (int i in Enumerable.Range(0, 8)) {
					result.Encapsulate(transform.TransformPoint(new Vector3(
						(i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
				}
				return result;
			}
		}
	}

	public class BoxCollider : Collider {
		internal Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = RaycastAll(ray).OrderBy(h => h.distance).FirstOrDefault();
			return hitInfo.collider != null;
		}

		public static RaycastHit[] RaycastAll(Ray ray) {
			var hits = new List<RaycastHit>();
			foreach (BoxCollider box in GameObject.scene.SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled)) {
				// The ray in the box's own space, where the box is centred and square to the axes.
				Transform t = box.transform;
				Vector3 o = t.InverseTransformPoint(ray.origin);
				Vector3 d = Vector3.Scale(t.InverseTransformDirection(ray.direction), Vector3.Inverse(t.lossyScale));
				float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { box.size.x / 2f, box.size.y / 2f, box.size.z / 2f };
				// near starts at 0, so a ray that starts inside a box hits it at distance 0,
				// unlike Unity, whose raycasts miss colliders they start inside.
				float near = 0f, far = float.MaxValue;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Math.Abs(dir[i]) < 1e-9f) {
						far = Math.Abs(origin[i]) <= half[i] ? far : -1f;
						continue;
					}
					float t1 = (-half[i] - origin[i]) / dir[i], t2 = (half[i] - origin[i]) / dir[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far) {
					hits.Add(new RaycastHit { collider = box, point = ray.origin + ray.direction * near, distance = near });
				}
			}
			return hits.ToArray();
		}
	}
}
