// Stands in for the Unity engine's built-in components and assets; it is not the engine. It holds
// values and does the math; it renders nothing, plays no sound and applies no physics forces. A
// raycast tests the collider boxes that triggers and collisions use.
using System;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezeRotationY = 32, FreezeRotationZ = 64
	}

	// Nothing moves a body but the code and the host: velocities are kept, never integrated.
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity, angularVelocity, centerOfMass;
		public Quaternion inertiaTensorRotation = Quaternion.identity;
		public RigidbodyConstraints constraints;
		public bool freezeRotation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { position = p; }
		public void MoveRotation(Quaternion r) { rotation = r; }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity += force * Time.fixedDeltaTime / mass; }
		public void AddTorque(float x, float y, float z) { angularVelocity += new Vector3(x, y, z) * Time.fixedDeltaTime / mass; }
	}

	// A box around its object's position, of the size the scene gives it.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t; t = t.parent)
					if (t.rigidbody)
						return t.rigidbody;
				return null;
			}
		}
	}

	public struct JointSpring
	{
		public float spring, damper;
	}

	// Takes no part in triggers and collisions; the host sets rpm and isGrounded.
	public class WheelCollider : Collider
	{
		public float rpm, motorTorque, brakeTorque, steerAngle, suspensionDistance = 0.3f;
		public bool isGrounded = true;
		public JointSpring suspensionSpring;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		// True when the ray enters, within distance, the box of a solid collider (not a trigger, not a
		// WheelCollider) whose object's layer is in the mask; a box that holds the ray's start, on its
		// face too, is not hit, as in Unity: the ray must enter the box after its start.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			Vector3 d = direction.normalized;
			return Engine.Boxes().Any(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0
				&& Enters(origin - c.transform.position, d, c.size * 0.5f, distance));
		}

		// The ray, from o relative to the box's centre, enters the box of half size h where it has
		// come into all three slabs, if that is before it leaves one of them.
		static bool Enters(Vector3 o, Vector3 d, Vector3 h, float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Slab(o.x, d.x, h.x, ref near, ref far);
			Slab(o.y, d.y, h.y, ref near, ref far);
			Slab(o.z, d.z, h.z, ref near, ref far);
			return near > 0 && near <= distance && near <= far;
		}

		static void Slab(float o, float d, float h, ref float near, ref float far)
		{
			if (d == 0)
			{
				// Parallel to the slab: always in it, or never.
				if (Math.Abs(o) >= h)
					far = float.NegativeInfinity;
				return;
			}
			float t1 = (-h - o) / d, t2 = (h - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		bool playing;
		float playTime;

		public void Play() { playing = true; playTime = Time.time; }
		public void Stop() { playing = false; }
		public bool isPlaying { get { return playing && (loop || !clip || Time.time - playTime < clip.length); } }
	}

	public class Animation : Behaviour
	{
		public string playingClip { get; private set; }
		public bool Play() { playingClip = "default"; return true; }
		public void CrossFade(string animation) { playingClip = animation; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		internal override void Copied() { material = new Material { color = material.color }; }
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name) : base(name) { }
	}

	public class GUISkin : Object { }

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		bool customProjection;
		Matrix4x4 projection;

		public static Camera main { get { return Engine.Objects.Select(o => o.camera).FirstOrDefault(c => c && c.enabled); } }
		public static Camera mainCamera { get { return main; } }

		// Once set, the projection stays until the camera is gone, as in Unity.
		public Matrix4x4 projectionMatrix
		{
			get { return customProjection ? projection : Matrix4x4.Perspective(fieldOfView, (float)Screen.width / Screen.height, nearClipPlane, farClipPlane); }
			set { projection = value; customProjection = true; }
		}

		// Camera space looks down -z, as in OpenGL.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 eye = worldToCameraMatrix.MultiplyPoint3x4(p);
			Vector4 clip = projectionMatrix * new Vector4(eye.x, eye.y, eye.z, 1f);
			return new Vector3((clip.x / clip.w + 1f) * 0.5f, (clip.y / clip.w + 1f) * 0.5f, -eye.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector4 far = projectionMatrix.inverse * new Vector4(v.x * 2f - 1f, v.y * 2f - 1f, 1f, 1f);
			Vector3 eye = new Vector3(far.x, far.y, far.z) / far.w;
			eye = eye * (v.z / -eye.z);
			return worldToCameraMatrix.inverse.MultiplyPoint3x4(eye);
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
