// Stand-in for the rest of the Unity engine that the game calls (not Unity itself): time, input,
// the application, the camera, sound, animation, particles, rendering and the plain UI types. They
// keep what the scripts set; the host part sets the input for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// realtimeSinceStartup only grows when Host.Frame adds its fixed step, unlike Unity, where
		/// it follows the wall clock.
		/// </summary>
		public static float time, deltaTime, realtimeSinceStartup;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 800 by 480, unlike Unity, which reports the window's actual size.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public enum KeyCode { Return, Escape, A, D, Q, S, W, Z, KeypadEnter, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Mouse2 }

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		// What the host part sets for the coming frame; cleared at its end.
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<string> buttonsDown = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		/// <summary>
		/// Any button or axis name is accepted here, giving false or 0 unless set for this frame;
		/// Unity throws an ArgumentException for a name not defined in its input manager.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

		internal static void Clear()
		{
			keysDown.Clear();
			buttonsDown.Clear();
			axes.Clear();
			touches = new Touch[0];
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) { Host.pendingLevel = index; }
		public static void Quit() { Host.quit = true; }
		public static void OpenURL(string url) { Console.WriteLine("Opening " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() => level;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		float aspect => (float)Screen.width / Screen.height;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
					if (go.GetComponent<Camera>() is Camera camera && camera.enabled)
						return camera;
				return null;
			}
		}

		// An orthographic projection along the camera's own axes.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / (2 * orthographicSize * aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (position.y / Screen.height - 0.5f) * 2 * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Plays its clip for the clip's length, in real time.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1;
		float end = -1;
		public bool isPlaying => enabled && Time.realtimeSinceStartup < end;
		/// <summary>
		/// The end time ignores pitch, unlike Unity, where pitch changes the playback speed and so
		/// how long the clip plays.
		/// </summary>
		public void Play() { end = Time.realtimeSinceStartup + (clip is null ? 0 : clip.length); }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
		/// <summary>
		/// This is an empty body, unlike Unity's Rebind, which rebinds the animated properties to
		/// the Animator.
		/// </summary>
		public void Rebind() { }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool enableEmission;
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() { }
		public Material(Material source) { floats = new Dictionary<string, float>(source.floats); }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material();
		Material instance;
		// Each renderer gets its own copy of the shared material the first time it is asked for.
		public Material material => instance ?? (instance = new Material(sharedMaterial));
	}

	public class Canvas : Behaviour { }

	public class Sprite : Object { }

	public class RectTransform : Component
	{
		public Vector2 anchorMin, anchorMax;
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
