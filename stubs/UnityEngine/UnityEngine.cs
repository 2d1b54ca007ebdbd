// Stands in for the Unity engine: only the members that camRot and the example call, the math handed on to System.Numerics.
// The host (the example, the tests) sets what the screen and the devices report.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {}
	}

	public class Object {
		/// <summary>
		/// This checks only for null; in Unity, an object that has been destroyed also converts to
		/// false.
		/// </summary>
		public static implicit operator bool(Object exists) => exists is not null;
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject() {
			transform = AddComponent<Transform>();
		}

		/// <summary>
		/// This never calls Awake or OnEnable on the new component, unlike Unity's AddComponent, so
		/// the host has to call Start itself.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
	}

	public class MonoBehaviour : Component {}

	public class Rigidbody : Component {
		public bool freezeRotation;
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.Euler(0, 0, 0);

		// Unity's order: z, then x, then y; in degrees from 0 to 360.
		public Vector3 eulerAngles { get {
			N.Matrix4x4 m = N.Matrix4x4.CreateFromQuaternion(rotation.q);
			return new Vector3(Degrees(MathF.Asin(-m.M32)), Degrees(MathF.Atan2(m.M31, m.M33)), Degrees(MathF.Atan2(m.M12, m.M22)));
		} }

		static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude => new N.Vector2(x, y).Length();
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3();
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		internal N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		const float Radians = MathF.PI / 180;

		// About z, then x, then y, as Unity turns.
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians));

		/// <summary>
		/// Opposite directions give a zero cross product and a w of 0, so this stub returns the
		/// identity, while Unity returns a half turn.
		/// </summary>
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
			N.Vector3 from = fromDirection, to = toDirection;
			N.Quaternion turn = new N.Quaternion(N.Vector3.Cross(from, to), from.Length() * to.Length() + N.Vector3.Dot(from, to));
			return new Quaternion(turn.LengthSquared() > 0 ? N.Quaternion.Normalize(turn) : N.Quaternion.Identity);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation.q);
	}

	public struct Matrix4x4 {
		N.Matrix4x4 m;
		Matrix4x4(N.Matrix4x4 m) { this.m = m; }

		// System.Numerics multiplies row vectors: scale first, then rotate, then translate.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4(N.Matrix4x4.CreateScale(s) * N.Matrix4x4.CreateFromQuaternion(q.q) * N.Matrix4x4.CreateTranslation(pos));

		public Matrix4x4 inverse { get {
			N.Matrix4x4.Invert(m, out N.Matrix4x4 result);
			return new Matrix4x4(result);
		} }

		public Vector3 MultiplyVector(Vector3 vector) => N.Vector3.TransformNormal(vector, m);
	}

	public static class Mathf {
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public struct Rect {
		float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public static class Screen {
		public static int width, height;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		/// <summary>
		/// An axis that was never set gives 0 here, while Unity throws for an axis that is not set
		/// up.
		/// </summary>
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
	}
}
