// Stand-in for the Unity engine's value types, assets and built-in components. Nothing renders:
// renderers, cameras and materials keep their values; sounds, animations and particles are
// recorded and printed (Host.Record); textures hold pixels so they can be decoded and encoded.
using System;
using System.Globalization;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0f, 1f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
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
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 }

	// RGB pixels, three bytes each, top row first.
	public class Texture2D : Texture
	{
		internal byte[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Decodes PNG or JPEG data; data that is no image gives a small blank texture, as Unity's
		// placeholder does.
		internal static Texture2D Decode(byte[] data)
		{
			try
			{
				ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlue);
				return new Texture2D(image.Width, image.Height) { pixels = image.Data };
			}
			catch (Exception)
			{
				return new Texture2D(8, 8);
			}
		}

		// Copies from RenderTexture.active, which is blank since nothing renders.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			byte[] from = RenderTexture.active == null ? null : RenderTexture.active.pixels;
			if (from != null && from.Length == pixels.Length)
				Array.Copy(from, pixels, pixels.Length);
		}

		public void Apply() { }

		public byte[] EncodeToJPG()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, 75);
				return stream.ToArray();
			}
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		internal byte[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		// The enabled camera of the object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.objects)
					if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled)
						return c;
				return null;
			}
		}

		// Viewport (0..1, 0..1) to world, for an orthographic view of the screen's aspect.
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			return transform.position + new Vector3((p.x - 0.5f) * 2f * orthographicSize * aspect, (p.y - 0.5f) * 2f * orthographicSize, p.z);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Host.Record((name + ": sound " + (clip ? clip.name : "")).TrimEnd() + (loop ? " (loop)" : ""));
		}

		public void PlayOneShot(AudioClip shot) { Host.Record((name + ": sound " + (shot ? shot.name : "")).TrimEnd()); }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		public bool Play(string animation)
		{
			Host.Record(name + ": animation " + animation);
			return true;
		}

		// Plays after the clips already playing end; nothing plays here, so it is only recorded.
		public void PlayQueued(string animation) { Host.Record(name + ": animation queued " + animation); }
	}

	public class ParticleEmitter : Component
	{
		public void Emit(int count) { Host.Record(name + ": emit " + count + " particles"); }
	}

	// A box around the object's position.
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		// A force of mass 1 applied over one 0.02 s physics step, along the object's own axes
		// (objects here are not rotated).
		public void AddRelativeForce(float x, float y, float z) { velocity = velocity + new Vector3(x, y, z) * 0.02f; }
	}
}
