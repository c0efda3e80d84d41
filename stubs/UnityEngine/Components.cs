// Stand-in for the engine's cameras, art, sound and physics components (not the engine): plain data,
// no renderer and no simulation; sounds and colour changes are reported.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class Camera : Component
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 10f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects) if (go.name == "Main Camera" && go.camera != null) return go.camera;
				return null;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public float aspect { get { return pixelRect.width / pixelRect.height; } }

		// A camera looking straight down on the table: world x to the right, world z up the screen.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(0.5f + (position.x - c.x) / (2f * orthographicSize * aspect), 0.5f + (position.z - c.z) / (2f * orthographicSize), c.y - position.y);
		}
	}

	public class Material : Object
	{
		public Color color;

		public Material(string name) { this.name = name; }

		public void SetColor(string propertyName, Color value)
		{
			if (value.Equals(color)) return;
			color = value;
			Engine.Report("colour " + name + " " + value);
		}
	}

	public class Texture : Object
	{
	}

	// A blank placeholder.
	public class Texture2D : Texture
	{
	}

	// A blank placeholder movie that plays for its duration.
	public class MovieTexture : Texture
	{
		public float duration;
		public bool loop;
		private float started = float.NegativeInfinity;

		public MovieTexture(float duration) { this.duration = duration; }
		public bool isPlaying { get { return !float.IsNegativeInfinity(started) && (loop || Time.time < started + duration); } }
		public void Play() { if (!isPlaying) started = Time.time; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		private float started = float.NegativeInfinity;

		public bool isPlaying { get { return clip != null && Time.time < started + clip.length; } }

		public void Play()
		{
			started = Time.time;
			Engine.Report(string.Format(CultureInfo.InvariantCulture, "sound {0} volume {1:0.00}", clip != null ? clip.name : name, volume));
		}
	}

	public class LineRenderer : Component
	{
		public Vector3[] positions = new Vector3[2];
		public float width;

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { width = start; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		private Vector3 force;

		public void AddForce(Vector3 f)
		{
			force = force + f;
			Engine.Report("force " + name + " " + f);
		}

		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

		// The forces of a frame change the velocity by one physics step on a unit mass; nothing moves.
		internal void PhysicsStep()
		{
			velocity = velocity + force * Engine.FrameTime;
			force = Vector3.zero;
		}
	}

	public class PhysicMaterial : Object
	{
		public float staticFriction;
		public float dynamicFriction;
	}

	public class Collider : Component
	{
		public PhysicMaterial material = new PhysicMaterial();
		public Rigidbody attachedRigidbody { get { return rigidbody; } }
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public GameObject gameObject;
	}
}
