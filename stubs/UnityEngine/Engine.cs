// Stand-in for the engine's services and plain components: time, screen, input, prefs, scenes,
// resources, logging, immediate-mode GUI, renderers, particles, audio, camera and animator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, fixedDeltaTime = 0.02f, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	/// <summary>Kept in memory; loaded from a key=value file (PLAYERPREFS, else playerprefs.txt) on first use, written by Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> prefs;
		static string FileName => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
		static Dictionary<string, int> Prefs => prefs ??= File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();
		public static int GetInt(string key) => Prefs.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void DeleteAll() => prefs = new Dictionary<string, int>();
		public static void Save() => File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Host.pendingLevel = name;
		public static void Quit() { Debug.Log("Application.Quit"); Host.QuitRequested = true; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			// This stub reads the path as a file name, extension included, under Resources beside
			// the program, and gives back only text. Unity's Resources.Load takes the path without
			// its extension.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print(message?.ToString());
		public static void LogError(object message) => Host.Print("ERROR " + message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void Box(Rect position, string text, GUIStyle style) => Host.Gui.Add(text);
		/// <summary>True when a touch begins inside the rect (GUI y runs down from the top).</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Host.Gui.Add(text);
			// This stub returns true on the frame a touch begins inside the rect. Unity's
			// GUI.Button returns true when the press is released over it.
			return Input.touches.Any(t => t.phase == TouchPhase.Began && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y)));
		}
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public float duration = 5;
		public bool loop = true;
		public bool enableEmission = true;
		float playedAt = -1;
		public bool isPlaying => playedAt >= 0 && (loop || Time.time - playedAt < duration);
		public void Play() { if (!isPlaying) playedAt = Time.time; }
		public bool IsAlive() => isPlaying;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		/// <summary>
		/// In this stub Play only logs the name and pitch; unlike Unity, no clip is played.
		/// </summary>
		public void Play() => Debug.Log($"sound {name} (pitch {pitch:F2})");
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor = Color.black;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	/// <summary>SetTrigger sends the messages that the scene set for that trigger (the clip's animation events).</summary>
	public class Animator : Behaviour
	{
		public Dictionary<string, string[]> events = new Dictionary<string, string[]>();
		public void SetTrigger(string trigger)
		{
			Debug.Log($"{name} animation {trigger}");
			foreach (string message in events.GetValueOrDefault(trigger) ?? new string[0]) gameObject.SendMessage(message);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}

namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		public float value;
	}
}
