// Stand-in for the Unity engine's cameras, colliders, renderers, meshes, materials and textures.
// Nothing is drawn: projections and hit tests are computed for real, render targets hold blank pixels.
using System;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Camera : Behaviour
	{
		private Matrix4x4? _projection;

		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public int cullingMask = -1;
		public bool orthographic;
		public float orthographicSize = 5;
		public RenderTexture targetTexture;

		/// <summary>The first live, enabled camera.</summary>
		public static Camera main
		{
			// Any enabled camera qualifies here, taking the first the engine lists, whereas
			// Unity's Camera.main returns the first enabled camera tagged MainCamera.
			get { return Engine.LiveComponents(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled); }
		}

		public Matrix4x4 projectionMatrix
		{
			get { return _projection ?? Matrix4x4.Perspective(fieldOfView, (float)Screen.width / Screen.height, nearClipPlane, farClipPlane); }
			set { _projection = value; }
		}

		/// <summary>Pixels of the screen, z the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Matrix4x4 p = projectionMatrix;
			float[] eye = { v.x, v.y, -v.z, 1 };
			float[] clip = new float[4];
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++) clip[r] += p[r, c] * eye[c];
			}
			return new Vector3((clip[0] / clip[3] + 1) * 0.5f * Screen.width, (clip[1] / clip[3] + 1) * 0.5f * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Matrix4x4 p = projectionMatrix;
			float x = (position.x / Screen.width * 2 - 1) / p[0, 0];
			float y = (position.y / Screen.height * 2 - 1) / p[1, 1];
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	/// <summary>A box at the object's world pose, sized by its scale.</summary>
	public class Collider : Component
	{
		public bool enabled = true;

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (ray.origin - transform.position);
			Vector3 d = inverse * ray.direction;
			Vector3 s = transform.lossyScale;
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2 };
			float near = 0, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (Math.Abs(origin[i]) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - origin[i]) / dir[i], t2 = (half[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			hitInfo.distance = near;
			hitInfo.point = ray.origin + ray.direction * near;
			return true;
		}
	}

	public class Renderer : Component
	{
		private Material[] _shared = new Material[0];
		[NonSerialized] private Material[] _own;

		public bool enabled = true;

		public Material material
		{
			get { return materials.FirstOrDefault(); }
			set { _shared = new[] { value }; _own = null; }
		}

		/// <summary>This renderer's own copies, made on first use.</summary>
		public Material[] materials
		{
			get
			{
				if (_own == null) _own = _shared.Select(m => m == null ? null : new Material(m)).ToArray();
				return _own;
			}
		}

		internal override Component CloneFor(GameObject owner)
		{
			Renderer r = (Renderer)base.CloneFor(owner);
			r._shared = _own ?? _shared;
			r._own = null;
			return r;
		}

		public override string ToString()
		{
			return GetType().Name + (enabled ? " on" : " off") + string.Concat((_own ?? _shared).Select(m => ", " + m));
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector3[] normals;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name yields a new shader in this stub, unlike Unity, which returns null for a
			// shader it cannot find.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;

		public Material(Shader shader)
		{
			name = shader.name;
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
		}

		public override string ToString()
		{
			return "material " + name + " " + color + (mainTexture == null ? "" : " texture " + mainTexture);
		}
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The texture, rect and pivot are ignored and the sprite holds nothing, whereas a
			// Unity sprite keeps them and reports them through its texture and rect properties.
			return new Sprite();
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }

		public virtual int height { get; protected set; }

		public FilterMode filterMode;

		public override string ToString() { return (name.Length > 0 ? name + " " : "") + width + "x" + height; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		internal Color32[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}
	}

	/// <summary>Pixels are kept bottom row first, as the engine does.</summary>
	public class Texture2D : Texture
	{
		private readonly TextureFormat format;
		internal Color32[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
			pixels = new Color32[width * height];
		}

		/// <summary>Reads from RenderTexture.active, or from the screen where none is set.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture from = RenderTexture.active;
			int fromWidth = from != null ? from.width : Screen.width;
			// With no active render texture, the screen is read from a freshly made buffer of
			// default pixels, so the copy is transparent black, while Unity reads what was drawn
			// on screen.
			Color32[] fromPixels = from != null ? from.pixels : new Color32[Screen.width * Screen.height];
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
			{
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
				{
					pixels[(destY + y) * width + destX + x] = fromPixels[((int)source.y + y) * fromWidth + (int)source.x + x];
				}
			}
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		/// <summary>
		/// Does nothing in this stub, whereas Unity uploads the changed pixels to the graphics card
		/// here.
		/// </summary>
		public void Apply()
		{
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		public byte[] EncodeToPNG()
		{
			bool rgb = format == TextureFormat.RGB24;
			int channels = rgb ? 3 : 4;
			byte[] data = new byte[width * height * channels];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * channels;
					data[i] = c.r;
					data[i + 1] = c.g;
					data[i + 2] = c.b;
					if (!rgb) data[i + 3] = c.a;
				}
			}
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(data, width, height, rgb ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}

		/// <summary>A PNG or JPEG file's pixels; null where the bytes are no image.</summary>
		internal static Texture2D Decode(byte[] bytes)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return null;
			}
			Texture2D t = new Texture2D(image.Width, image.Height);
			for (int y = 0; y < image.Height; y++)
			{
				for (int x = 0; x < image.Width; x++)
				{
					int i = ((image.Height - 1 - y) * image.Width + x) * 4;
					t.pixels[y * image.Width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
				}
			}
			return t;
		}
	}
}
