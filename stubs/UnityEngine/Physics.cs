// Stand-in for the Unity engine (UnityEngine): box colliders hit-tested by 2D geometry, Physics.Raycast,
// and the camera that maps screen points 1:1 to world x,y.
using System;

namespace UnityEngine {
	// Implemented by components that know their local bounds (tk2d sprites); a BoxCollider added next to one takes them.
	public interface IBoundsSource {
		Bounds GetLocalBounds();
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public abstract class Collider : Component {
		public abstract bool Raycast(Ray ray, out RaycastHit hitInfo, float distance);
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }

		internal override void OnAdded() {
			foreach (Component c in gameObject.components)
				if (c is IBoundsSource) {
					Bounds b = ((IBoundsSource)c).GetLocalBounds();
					center = b.center;
					size = b.size;
					return;
				}
		}

		// The box lies in the plane z = position.z; its x,y extent is size times the lossy scale.
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			if (!gameObject.activeInHierarchy) return false;
			Vector3 c = transform.position + center, s = Vector3.Scale(size, transform.lossyScale);
			float t = (transform.position.z - ray.origin.z) / ray.direction.z;
			Vector3 p = ray.GetPoint(t);
			if (t < 0 || t > distance || Math.Abs(p.x - c.x) > Math.Abs(s.x) / 2 || Math.Abs(p.y - c.y) > Math.Abs(s.y) / 2) return false;
			hitInfo.collider = this;
			hitInfo.distance = t;
			return true;
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			foreach (GameObject go in Host.SceneObjects)
				foreach (Collider c in go.GetComponents<Collider>()) {
					RaycastHit h;
					if (c.Raycast(ray, out h, Mathf.Infinity) && (hitInfo.collider == null || h.distance < hitInfo.distance)) hitInfo = h;
				}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour {
		// The first camera of the scene, else a default one made on demand.
		public static Camera main {
			get {
				foreach (GameObject go in Host.SceneObjects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy) return c;
				}
				return new GameObject("Main Camera").AddComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -10000f), Vector3.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}
}
