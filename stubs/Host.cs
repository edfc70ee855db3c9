// Stand-in for the Unity player's loop (not Unity itself): it loads the level that the host part
// registered, runs the frames on simulated time, sends the scripts' messages, resumes coroutines,
// copies hierarchies and destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>The levels' builders, by index, as the host part registers them.</summary>
		public static readonly List<Action> levels = new List<Action>();
		// The real time that each frame adds.
		const float frameStep = 0.02f;
		public static bool quit;
		public static int levelsLoaded;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int? pendingLevel;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static bool loading;
		static float fixedTimeLeft;

		internal class Coroutine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float resumeAt;
			public int frame;
		}

		/// <summary>Takes a hierarchy out of the running scene: a prefab that Instantiate copies.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.inScene = false;
			foreach (Transform child in go.transform.children)
				Prefab(child.gameObject);
			return go;
		}

		public static void LoadLevel(int index)
		{
			pendingLevel = null;
			foreach (GameObject go in objects.ToList())
				if (go.transform.parent is null)
					DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			loading = true;
			levels[index]();
			loading = false;
			Application.loadedLevel = index;
			levelsLoaded++;
			foreach (GameObject go in objects.ToList())
				Awaken(go);
		}

		public static void Frame()
		{
			Time.frameCount++;
			// Every frame lasts exactly 0.02 s of real time and 0.02 × timeScale of game time,
			// unlike Unity's player, where frame length follows the wall clock.
			Time.realtimeSinceStartup += frameStep;
			Time.deltaTime = frameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Scripts())
				if (!b.started && b.awoken && b.enabled)
				{
					b.started = true;
					Send(b, "Start", null);
				}
			for (fixedTimeLeft += Time.deltaTime; fixedTimeLeft >= Time.fixedDeltaTime; fixedTimeLeft -= Time.fixedDeltaTime)
			{
				foreach (MonoBehaviour b in Scripts())
					if (b.started && b.enabled)
						Send(b, "FixedUpdate", null);
				Physics.Step(Time.fixedDeltaTime);
			}
			foreach (MonoBehaviour b in Scripts())
				if (b.started && b.enabled)
					Send(b, "Update", null);
			foreach (Coroutine c in coroutines.ToList())
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (c.frame < Time.frameCount && c.resumeAt <= Time.time)
					Run(c);
			Input.Clear();
			foreach (KeyValuePair<Object, float> d in toDestroy.ToList())
				if (d.Value <= Time.time)
				{
					toDestroy.Remove(d);
					DestroyNow(d.Key);
				}
			if (pendingLevel.HasValue)
				LoadLevel(pendingLevel.Value);
		}

		// The active objects of the running scene, in the order they were made, and their scripts.
		internal static List<GameObject> Active() => objects.Where(g => g.inScene && g.activeInHierarchy).ToList();
		static List<MonoBehaviour> Scripts() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		internal static void Awaken(GameObject go)
		{
			if (loading || !go.inScene || !go.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake", null);
				}
			foreach (Transform child in go.transform.children.ToList())
				Awaken(child.gameObject);
		}

		// Sends a message to every script of the object, enabled or not, as Unity does for physics.
		internal static void SendToAll(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				Send(b, message, arg);
		}

		static void Send(MonoBehaviour b, string message, object arg)
		{
			Type type = b.GetType();
			string key = type.FullName + "." + message;
			if (!messages.TryGetValue(key, out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
				messages[key] = method;
			}
			if (method == null || b.destroyed)
				return;
			try
			{
				method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		// Runs a coroutine up to its next yield.
		internal static void Run(Coroutine c)
		{
			c.frame = Time.frameCount;
			if (!coroutines.Contains(c))
				coroutines.Add(c);
			bool running;
			try
			{
				running = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				running = false;
			}
			if (!running)
			{
				coroutines.Remove(c);
				return;
			}
			// Only WaitForSeconds delays a coroutine here. Any other yielded value, including a
			// nested IEnumerator or Coroutine, resumes it the next frame, unlike Unity, which
			// waits for a nested routine to finish.
			c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!(obj is null))
				toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components)
					c.destroyed = true;
				go.transform.SetParentRaw(null);
				objects.Remove(go);
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
		}

		// Copies a hierarchy with its components; a copied field that points into the original's
		// hierarchy points at the copy's part, other fields keep their target.
		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(original, null, map);
			foreach (object part in map.Values.ToList())
				if (part is Component c && !(part is Transform))
					for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							object value = f.GetValue(c);
							if (value != null && map.TryGetValue(value, out object mapped))
								f.SetValue(c, mapped);
							else if (value is Object[] array && array.Any(e => e is object && map.ContainsKey(e)))
							{
								Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
								for (int i = 0; i < array.Length; i++)
									newArray.SetValue(array[i] is object && map.TryGetValue(array[i], out mapped) ? mapped : array[i], i);
								f.SetValue(c, newArray);
							}
						}
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			Awaken(copy);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.SetParentRaw(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component part = (Component)c.CloneRaw();
				if (part is MonoBehaviour b)
					b.awoken = b.started = false;
				copy.components.Add(part);
				map[c] = part;
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
