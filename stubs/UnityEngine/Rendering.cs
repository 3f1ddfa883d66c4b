// Stand-in for Unity's UnityEngine (Camera, Renderer, Material, Texture, Texture2D, TextMesh, ParticleSystem, GUIStyle, QualitySettings): state only, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		// World units per half screen height, used by ScreenToWorldPoint.
		public float orthographicSize { get; set; } = 1f;

		// The enabled camera on a live object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.all)
				{
					if (g.tag != "MainCamera" || !g.Live) continue;
					Camera c = g.GetComponent<Camera>();
					if (!(c is null) && c.enabled) return c;
				}
				return null;
			}
		}

		// Orthographic mapping around the camera's position: screen centre is the camera; z passes through.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2f * orthographicSize / Math.Max(1, Screen.height);
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width * 0.5f) * unit, p.y + (position.y - Screen.height * 0.5f) * unit, position.z);
		}
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		bool instanced;

		public bool enabled { get; set; } = true;

		internal override void AfterClone()
		{
			mats = (Material[])mats.Clone();
			instanced = false;
		}

		// As in Unity, reading material or materials gives this renderer its own copies of the materials.
		void Instance()
		{
			if (instanced) return;
			instanced = true;
			if (mats.Length == 0) mats = new[] { new Material() };
			for (int i = 0; i < mats.Length; i++)
				if (!(mats[i] is null)) mats[i] = new Material(mats[i]);
		}

		public Material material
		{
			get
			{
				Instance();
				return mats[0];
			}
			set
			{
				if (mats.Length == 0) mats = new Material[1];
				mats[0] = value;
				instanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])mats.Clone();
			}
			set
			{
				mats = value == null ? new Material[0] : (Material[])value.Clone();
				instanced = true;
			}
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material()
		{
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		internal override void AfterClone()
		{
			colors = new Dictionary<string, Color>(colors);
			textures = new Dictionary<string, Texture>(textures);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
	}

	public sealed class Texture2D : Texture
	{
		readonly int w, h;
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		/// <summary>
		/// The mipmap argument is ignored in this stub; Unity builds a mipmap chain for the texture
		/// when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = Math.Max(0, width);
			h = Math.Max(0, height);
			this.format = format;
			pixels = new Color[w * h];
		}

		internal override void AfterClone()
		{
			pixels = (Color[])pixels.Clone();
		}

		public override int width { get { return w; } }
		public override int height { get { return h; } }
		public TextureFormat format { get; private set; }

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != pixels.Length) throw new UnityException("SetPixels called with invalid number of pixels in the array");
			pixels = (Color[])colors.Clone();
		}

		/// <summary>
		/// Apply does nothing in this stub, while Unity uploads the changed pixels to the GPU; here
		/// SetPixels takes effect at once.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class GUIStyle
	{
		public GUIStyle() { }
	}

	public static class QualitySettings
	{
		static int level = 3;

		/// <summary>
		/// The names are a fixed list in this stub; in Unity they come from the project's quality
		/// settings.
		/// </summary>
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, 5); }
	}
}
