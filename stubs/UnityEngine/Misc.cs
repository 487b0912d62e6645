// Stand-in for the rest of the Unity engine that the game's scripts call: time, logging, touch
// input, camera, renderers and assets (art is blank), sound (silent), PlayerPrefs kept in a file,
// device id, level loading and Resources. A plain stand-in that lets the scripts run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Engine.time;
		public static float deltaTime => Engine.Step;
		public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelStart);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// Touches are fed by the start, frame by frame.
	public static class Input
	{
		public static int touchCount => Engine.Touches.Count;
		public static Touch GetTouch(int index) => Engine.Touches[index];
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[NonSerialized] Material[] mats;
		public Material material { get => materials[0]; set => materials = new[] { value }; }
		public Material[] materials { get => mats ??= new[] { new Material() }; set => mats = value; }
	}

	public class SpriteRenderer : Renderer
	{
		public bool flipY;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { DXT1 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioSource : Behaviour
	{
		// Sound is not played here.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
	}

	public struct ParticleCollisionEvent { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	// Kept in the JSON file that the setting GAME_PREFS names (in memory only when it is not set), so
	// a second start finds what the first one saved.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "";
				if (values == null || path != loadedFrom)
				{
					loadedFrom = path;
					values = path != "" && File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		// A new start reads the file again.
		internal static void Forget() => values = null;

		static void Set(string key, string value)
		{
			Values[key] = value;
			Write();
		}

		static void Write()
		{
			if (loadedFrom != "") File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
		}

		static string Get(string key, char type) => Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;

		public static void SetInt(string key, int value) => Set(key, "i:" + value);
		public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s:" + value);
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Write();
		}
	}

	public static class SystemInfo
	{
		// The setting GAME_DEVICE names this device.
		public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("GAME_DEVICE") ?? Environment.MachineName;
	}

	public static class Application
	{
		public static void LoadLevel(int index) => Engine.RequestLevel(index);
		public static int loadedLevel => Engine.SceneIndex;
		public static string loadedLevelName => Engine.SceneName;
	}

	public static class Resources
	{
		// A prefab registered by the start, else a text asset from the game's Resources folder.
		public static Object Load(string path)
		{
			GameObject prefab = Engine.Prefab(path);
			if (prefab != null) return prefab;
			string file = Path.Combine(Engine.ResourcesPath, path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}
}
