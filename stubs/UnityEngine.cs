// Stand-in for the Unity engine's scripting API (UnityEngine): only the members that the game's
// scripts and example/ call. The frame loop and scene loading are in SceneManager.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object obj)
		{
			return (object)obj != null && !obj.destroyed;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Clones the component's object with shallow copies of its components.
		public static T Instantiate<T>(T original) where T : Object
		{
			// Only this object is cloned, unparented and with a fresh transform, unlike Unity,
			// which clones the whole hierarchy at the original's position.
			var from = ((Component)(Object)original).gameObject;
			var clone = new GameObject(from.name + "(Clone)");
			foreach (var c in from.components)
			{
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			return (T)(Object)clone.components[from.components.IndexOf((Component)(Object)original)];
		}

		public static void Destroy(Object obj)
		{
			// Only a GameObject can be passed: a component throws an invalid cast here, while
			// Unity's Destroy also removes a single component.
			SceneManager.doomed.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return SceneManager.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = new RectTransform { gameObject = this, name = name };
			SceneManager.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// As in the engine, a destroyed object throws when it is used.
		public void SetActive(bool value)
		{
			if (destroyed)
				throw new InvalidOperationException("The object " + name + " has been destroyed but you are still trying to access it.");
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake waits for the next frame here, while Unity runs it inside AddComponent on an
			// active object.
			var c = new T { gameObject = this, name = name };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return GetComponent<T>() ?? transform.children.Where(t => t.gameObject.activeSelf)
				.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				b.Send(methodName, value);
		}

		public static GameObject Find(string name)
		{
			return SceneManager.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return SceneManager.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled calls no OnEnable or OnDisable here, unlike Unity, which calls them.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}

		public void Invoke(string methodName, float time)
		{
			SceneManager.invokes.Add((this, methodName, time));
		}

		// Messages are found by name, private ones too; as in the engine, a script's exception is
		// printed and the frame goes on.
		internal void Send(string methodName, params object[] args)
		{
			try
			{
				GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 position, localPosition;
		public Quaternion rotation;
		public Transform parent { get; private set; }
		internal List<Transform> children = new List<Transform>();

		public void SetParent(Transform p, bool worldPositionStays)
		{
			parent?.children.Remove(this);
			parent = p;
			// worldPositionStays is ignored and a null parent throws here; Unity keeps the world
			// position when it is true and unparents on null.
			p.children.Add(this);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetSiblingIndex(int index)
		{
			parent.children.Remove(this);
			parent.children.Insert(Math.Min(index, parent.children.Count), this);
		}
	}

	// Every object carries one here, so that UI texts have theirs.
	public class RectTransform : Transform
	{
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude
		{
			get { return MathF.Sqrt(x * x + y * y + z * z); }
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			prefs[key] = value;
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
		}

		public static void DeleteAll()
		{
			prefs.Clear();
		}
	}

	public static class Application
	{
		public static void LoadLevel(int index)
		{
			SceneManager.pending = index;
		}

		public static void LoadLevelAsync(string levelName)
		{
			SceneManager.pending = Array.FindIndex(SceneManager.scenes, s => s.name == levelName);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Opening " + url);
		}

		public static void Quit()
		{
			Environment.Exit(0);
		}
	}

	// No art ships here: each resource is a blank object, outside the scene, holding the asked component.
	public static class Resources
	{
		public static T Load<T>(string path) where T : Component, new()
		{
			var go = new GameObject(path);
			SceneManager.objects.Remove(go);
			return go.AddComponent<T>();
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// isPlaying never returns to false here; in Unity it does when a clip that does not
			// loop ends.
			isPlaying = true;
		}
	}

	public class AudioClip : Object
	{
	}

	public class Animator : Behaviour
	{
	}
}
