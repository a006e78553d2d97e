// Stand-in for the Unity engine (UnityEngine): Camera (perspective projection, no rendering),
// Physics.Raycast against collider bounds, Collider. Plain; see README.
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60.0f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000.0f;
		public float depth;

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The view direction (camera space, z = 1) through a screen point.
		private Vector3 ViewDirection(Vector3 _vScreen)
		{
			float fTan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float fX = (2.0f * _vScreen.x / Screen.width - 1.0f) * fTan * aspect;
			float fY = (2.0f * _vScreen.y / Screen.height - 1.0f) * fTan;
			return new Vector3(fX, fY, 1.0f);
		}

		public Ray ScreenPointToRay(Vector3 _vScreen)
		{
			Vector3 vDir = transform.rotation * ViewDirection(_vScreen);
			return new Ray(transform.position + vDir * nearClipPlane, vDir);
		}

		// z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 _vScreen)
		{
			return transform.position + transform.rotation * (ViewDirection(_vScreen) * _vScreen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 _vWorld)
		{
			Vector3 vLocal = Quaternion.Inverse(transform.rotation) * (_vWorld - transform.position);
			float fTan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float fX = (vLocal.x / (vLocal.z * fTan * aspect) + 1.0f) * 0.5f * Screen.width;
			float fY = (vLocal.y / (vLocal.z * fTan) + 1.0f) * 0.5f * Screen.height;
			return new Vector3(fX, fY, vLocal.z);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// Its renderer's bounds, else a unit cube through the transform.
		public virtual Bounds bounds
		{
			get
			{
				Renderer rend = GetComponent<Renderer>();
				if (rend != null)
					return rend.bounds;
				return transform.WorldBounds(Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
	}

	public static class Physics
	{
		// The nearest active, enabled collider whose world bounds the ray meets.
		public static bool Raycast(Ray _ray, out RaycastHit _hit, float _fMaxDistance = Mathf.Infinity)
		{
			_hit = new RaycastHit();
			bool bFound = false;
			foreach (Collider col in Object.FindObjectsOfType<Collider>())
			{
				float fDist;
				if (!col.enabled || !col.bounds.IntersectRay(_ray, out fDist) || fDist > _fMaxDistance)
					continue;
				if (!bFound || fDist < _hit.distance)
				{
					bFound = true;
					_hit.distance = fDist;
					_hit.point = _ray.GetPoint(fDist);
					_hit.collider = col;
				}
			}
			return bFound;
		}

		public static bool Raycast(Ray _ray, float _fMaxDistance = Mathf.Infinity)
		{
			RaycastHit hit;
			return Raycast(_ray, out hit, _fMaxDistance);
		}
	}
}
