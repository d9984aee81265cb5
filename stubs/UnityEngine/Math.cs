// Stand-in for Unity 4's math types (Vector3, Quaternion as a yaw about the up axis, Mathf,
// Random, Ray) and for Transform: a hierarchy whose children follow the parent's position.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize() { this = normalized; }
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			return d.magnitude <= maxDistanceDelta ? target : current + d.normalized * maxDistanceDelta;
		}

		/// <summary>Turns current toward target about the up axis by at most maxRadiansDelta.</summary>
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			// maxMagnitudeDelta is ignored, and the result keeps current's length with y dropped.
			// Unity turns in three dimensions and lets the length change by up to
			// maxMagnitudeDelta.
			double a = Math.Atan2(current.x, current.z), d = Math.IEEERemainder(Math.Atan2(target.x, target.z) - a, 2 * Math.PI);
			a += Math.Max(-maxRadiansDelta, Math.Min(maxRadiansDelta, d));
			return new Vector3((float)Math.Sin(a), 0, (float)Math.Cos(a)) * current.magnitude;
		}

		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion
	{
		internal float yaw;

		public static Quaternion identity { get { return new Quaternion(); } }

		internal static Quaternion Yaw(double degrees) { return new Quaternion { yaw = (float)((degrees % 360 + 360) % 360) }; }

		public static Quaternion LookRotation(Vector3 forward) { return Yaw(Math.Atan2(forward.x, forward.z) * Mathf.Rad2Deg); }

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double r = q.yaw * Mathf.Deg2Rad, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(v.z * c - v.x * s));
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity, Rad2Deg = 57.29578f, Deg2Rad = 0.01745329f;
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int seed { set { random = new System.Random(value); } }
		/// <summary>max is exclusive; Range(0, 0) is 0.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public sealed class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion rotation;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 p = position;
				if (!ReferenceEquals(mParent, null)) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
				position = p;
			}
		}

		public Vector3 position
		{
			// Only the parent's position is added here; Unity also applies the parent's rotation
			// and scale to localPosition.
			get { return mParent != null ? mParent.position + localPosition : localPosition; }
			set { localPosition = mParent != null ? value - mParent.position : value; }
		}

		public Vector3 eulerAngles
		{
			get { return new Vector3(0, rotation.yaw, 0); }
			set { rotation = Quaternion.Yaw(value.y); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform FindChild(string name) { return children.Find(c => c.gameObject.name == name); }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 point)
		{
			Vector3 d = point - position;
			if (d.x != 0 || d.z != 0) rotation = Quaternion.LookRotation(d);
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }
	}
}
