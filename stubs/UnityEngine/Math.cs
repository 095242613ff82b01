// Stand-in for the game engine's scripting API (UnityEngine): vectors, rects, colours, rays and
// the raycast against the box colliders in the scene.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Vector2 min { get { return new Vector2(x, y); } }
		public Vector2 max { get { return new Vector2(x + width, y + height); } }
		public Vector2 center { get { return new Vector2(x + width * 0.5f, y + height * 0.5f); } }

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public bool Contains(Vector3 point)
		{
			return Contains((Vector2)point);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }

		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
	}

	public static class Mathf
	{
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Abs(float f) { return f < 0 ? -f : f; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// The max is exclusive.
		public static int Range(int min, int max) { return random.Next(min, max); }
		/// <summary>
		/// This stub never returns max, whereas Unity's float Range can return it.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}

		public Vector3 GetPoint(float distance)
		{
			return origin + direction * distance;
		}
	}

	public struct Plane
	{
		Vector3 normal;
		float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal;
			distance = -Vector3.Dot(inNormal, inPoint);
		}

		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, normal);
			enter = along == 0 ? 0 : (-Vector3.Dot(ray.origin, normal) - distance) / along;
			return enter > 0;
		}
	}

	public struct RaycastHit
	{
		public BoxCollider collider;
	}

	public static class Physics
	{
		// The nearest box collider of an active object in the scene that the ray enters.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject go in Engine.objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (!go.active || box == null)
					continue;
				// The box is the object's position and localScale, unrotated, with no parent scale
				// and no collider size or center, unlike Unity, which uses the collider's own
				// bounds.
				Vector3 c = go.transform.position, half = go.transform.localScale * 0.5f;
				// Because near starts at 0, a ray whose origin is inside a box hits it at distance
				// 0 here; Unity's raycast does not detect colliders that contain its origin.
				float near = Slab(ray.origin.x, ray.direction.x, c.x, half.x, 0, float.MaxValue, out float far);
				near = Slab(ray.origin.y, ray.direction.y, c.y, half.y, near, far, out far);
				near = Slab(ray.origin.z, ray.direction.z, c.z, half.z, near, far, out far);
				if (near <= far && near < nearest)
				{
					nearest = near;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}

		// Narrows the ray's span [near, far] to where it lies between a box's two faces on one axis.
		static float Slab(float origin, float direction, float center, float half, float near, float far, out float newFar)
		{
			newFar = far;
			if (direction == 0)
				return System.Math.Abs(origin - center) <= System.Math.Abs(half) ? near : float.MaxValue;
			float t1 = (center - half - origin) / direction, t2 = (center + half - origin) / direction;
			newFar = System.Math.Min(far, System.Math.Max(t1, t2));
			return System.Math.Max(near, System.Math.Min(t1, t2));
		}
	}
}
