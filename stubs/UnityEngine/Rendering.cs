// Stand-in for the Unity engine (UnityEngine): what the renderer draws with, the camera and the
// immediate-mode GUI. Nothing is drawn; Host.Picture() describes what would be.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>
		/// No range check here: an x past the width lands on the next row and a point outside the
		/// texture throws, while Unity clamps or repeats it by the wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { object v; properties.TryGetValue(propertyName, out v); return v as Texture; }
		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
		public Color GetColor(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }

		public override string ToString()
		{
			List<string> shown = new List<string>();
			if (name != string.Empty) shown.Add(name);
			foreach (KeyValuePair<string, object> p in properties)
				shown.Add(p.Key + "=" + (p.Value is Texture ? ((Texture)p.Value).name : p.Value is float ? ((float)p.Value).ToString("F2", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(p.Value)));
			return "(" + string.Join(" ", shown) + ")";
		}
	}

	// A renderer's material getters make its own copy of a shared material, as Unity does.
	public class Renderer : Component
	{
		private Material[] shared = { new Material((Shader)null) { name = "Default" } };
		private bool[] own = { false };

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial { get { return shared[0]; } set { shared[0] = value; own[0] = false; } }

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); own = new bool[value.Length]; }
		}

		public Material material { get { return Own(0); } set { sharedMaterial = value; } }

		/// <summary>
		/// No setter here; Unity also lets a whole array of materials be assigned.
		/// </summary>
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < shared.Length; i++) Own(i);
				return sharedMaterials;
			}
		}

		private Material Own(int i)
		{
			if (!own[i]) shared[i] = new Material(shared[i]);
			own[i] = true;
			return shared[i];
		}

		internal override string Describe() { return "renderer " + (enabled ? "on" : "off") + " " + string.Join(" ", (object[])shared); }
	}

	public class Skybox : Behaviour
	{
		public Material material { get; set; }

		internal override string Describe() { return "skybox " + material; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }

		internal override string Describe() { return "text \"" + text + "\""; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public Color backgroundColor { get; set; }

		// The enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		// Perspective, from the camera through a screen point (origin bottom left).
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float x = (position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height;
			float y = (position.y / Screen.height * 2 - 1) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static Color ambientLight { get; set; }
		public static float fogDensity { get; set; }
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; }
	}

	public static class Resources
	{
		// A texture for a file under the data folder's Resources (any extension), else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0) return null;
			// The requested type is ignored: a found file always gives a blank 2x2 Texture2D here,
			// while Unity loads the asset itself as the asked type.
			return new Texture2D(2, 2) { name = Path.GetFileName(path) };
		}
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public static class GUI
	{
		// Drawn like a box; true when this frame's mouse press falls in the rect (GUI origin top left).
		public static bool Button(Rect position, string text)
		{
			Host.boxes.Add("GUI button " + position + " \"" + text + "\"");
			return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Host.boxes.Add("GUI box " + position + " \"" + text + "\"" + (style.normal.background != null ? " background" : ""));
		}
	}
}
