// Stand-in for the Unity player's frame loop and scene loading, in the namespace that MenuManager
// uses (UnityEngine.SceneManagement). example/ hands over the scene list and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static (string name, Action build)[] scenes;
		public static string current;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static int pending = -1;

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in live.Where(b => !b.awoken))
			{
				b.awoken = true;
				b.Send("Awake");
			}
			foreach (var b in live.Where(b => b.enabled && !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			foreach (var b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy))
				b.Send("Update");
			var due = invokes.ToList();
			invokes.Clear();
			foreach (var (target, method, time) in due)
			{
				if (!target)
					continue;
				if (time - Time.deltaTime <= 1e-4f)
					target.Send(method);
				else
					invokes.Add((target, method, time - Time.deltaTime));
			}
			foreach (var o in doomed.ToList())
				Kill(o);
			doomed.Clear();
			if (pending >= 0)
			{
				var scene = scenes[pending];
				pending = -1;
				// Only objects flagged themselves survive a load here, so children of a kept
				// object are destroyed; Unity keeps the whole hierarchy of a DontDestroyOnLoad
				// root.
				foreach (var o in objects.Where(o => !o.kept).ToList())
					Kill(o);
				current = scene.name;
				scene.build?.Invoke();
			}
		}

		static void Kill(GameObject o)
		{
			o.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList().ForEach(b => b.Send("OnDestroy"));
			o.destroyed = true;
			o.components.ForEach(c => c.destroyed = true);
			objects.Remove(o);
			foreach (var t in o.transform.children)
				Kill(t.gameObject);
		}
	}
}
