// Stand-in for the Unity engine: only the members that the snake scripts, the example and the tests
// call. The host (example/) builds the scene, feeds Input and Time and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		
		/// <summary>
		/// Rotation is ignored here; Unity applies it to the copy.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)original.Copy(position);
		}
		
		internal virtual Object Copy(Vector3 position)
		{
			return (Object)MemberwiseClone();
		}
	}
	
	public class GameObject : Object
	{
		private List<Component> components = new List<Component>();
		
		private bool active = true;
		
		public Transform transform = new Transform();
		
		public GameObject(string name)
		{
			this.name = name;
		}
		
		/// <summary>
		/// Returns only the object's own flag, as nothing has a parent here; in Unity an object
		/// under an inactive parent is inactive in the hierarchy too.
		/// </summary>
		public bool activeInHierarchy
		{
			get { return active; }
		}
		
		public void SetActive(bool value)
		{
			active = value;
		}
		
		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}
		
		/// <summary>
		/// No Awake is sent here, unlike Unity, which calls a new MonoBehaviour's Awake at once on
		/// an active object; the host calls it instead.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		
		// The clone gets its own copy of each component, the original's active state and the given
		// position.
		internal override Object Copy(Vector3 position)
		{
			GameObject clone = new GameObject(name);
			clone.active = active;
			clone.transform.position = position;
			foreach (Component component in components)
			{
				Component copy = (Component)component.Copy(position);
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			return clone;
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject;
		
		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}
	
	public class MonoBehaviour : Component
	{
	}
	
	public class Transform
	{
		public Vector3 position;
		
		public Quaternion rotation;
	}
	
	public struct Quaternion
	{
	}
	
	public class Sprite : Object
	{
	}
	
	public class AudioClip : Object
	{
	}
	
	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}
	
	public class AudioSource : Component
	{
		// Stands in for the sound device: the clip's name is printed as a line.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Console.WriteLine("sound: " + clip.name);
		}
	}
	
	// Kept as key=value lines in PlayerPrefs.txt beside the program, so they outlive it.
	public static class PlayerPrefs
	{
		private static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		
		private static Dictionary<string, string> Read()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int split = line.IndexOf('=');
					prefs[line.Substring(0, split)] = line.Substring(split + 1);
				}
			}
			return prefs;
		}
		
		/// <summary>
		/// Every Set rewrites the file at once, whereas Unity holds changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		private static void Write(string key, IFormattable value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value.ToString(null, CultureInfo.InvariantCulture);
			File.WriteAllLines(path, prefs.Select(pref => pref.Key + "=" + pref.Value));
		}
		
		public static bool HasKey(string key)
		{
			return Read().ContainsKey(key);
		}
		
		private static string Get(string key)
		{
			string value;
			return Read().TryGetValue(key, out value) ? value : "0";
		}
		
		public static int GetInt(string key)
		{
			return int.Parse(Get(key), CultureInfo.InvariantCulture);
		}
		
		public static float GetFloat(string key)
		{
			return float.Parse(Get(key), CultureInfo.InvariantCulture);
		}
		
		public static void SetInt(string key, int value)
		{
			Write(key, value);
		}
		
		public static void SetFloat(string key, float value)
		{
			Write(key, value);
		}
	}
	
	public enum KeyCode
	{
		W,
		A,
		S,
		D
	}
	
	public enum TouchPhase
	{
		Began,
		Ended,
		Canceled
	}
	
	public struct Touch
	{
		public TouchPhase phase;
		
		public Vector2 position;
	}
	
	// Set by the host before a frame and cleared after it.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		
		public static List<KeyCode> keysDown = new List<KeyCode>();
		
		public static int touchCount
		{
			get { return touches.Length; }
		}
		
		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}
	}
	
	public static class Time
	{
		public static float time;
		
		public static float deltaTime;
	}
	
	public static class Application
	{
		public static event Action quitting;
		
		public static void Quit()
		{
			quitting?.Invoke();
		}
	}
	
	public static class Random
	{
		private static System.Random random = new System.Random();
		
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}
	
	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
		
		public static float Sign(float f)
		{
			return f < 0f ? -1f : 1f;
		}
	}
	
	public struct Vector2
	{
		public float x;
		
		public float y;
		
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		
		public static readonly Vector2 zero = new Vector2(0f, 0f);
		
		public static readonly Vector2 right = new Vector2(1f, 0f);
		
		public static readonly Vector2 up = new Vector2(0f, 1f);
		
		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y); }
		}
		
		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}
		
		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}
	}
	
	public struct Vector3
	{
		public float x;
		
		public float y;
		
		public float z;
		
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
