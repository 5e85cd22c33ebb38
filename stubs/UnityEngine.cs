// Stand-in for the Unity engine: only the members that the project calls, behaving as the engine does on an
// Android phone. Host does the host's part: it runs frames, sends OnApplicationPause and OnApplicationQuit,
// and hands the native side's messages to a GameObject by its name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform { Android }

	public static class Application
	{
		/// <summary>
		/// This is always Android here, unlike Unity, which reports the platform the player
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isPlaying => true;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		/// <summary>
		/// This stub ignores the fullscreen flag and changes the size at once, unlike Unity, which
		/// also applies the fullscreen mode and switches when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r; this.g = g; this.b = b; this.a = a;
		}
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) {} }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) {} }

	public class WaitForEndOfFrame {}
	public class Coroutine { internal IEnumerator routine; }

	public class Object
	{
		/// <summary>
		/// This stub removes a GameObject at once and does nothing for a component, which the cast
		/// turns into null. Unity destroys either one, after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) => Host.objects.Remove(obj as GameObject);
		public static void DontDestroyOnLoad(Object target) {}
		public static Object FindObjectOfType(Type type) => Host.Live().FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		public string name;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (activeSelf) Host.Awake(component);
			return component;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) foreach (var component in components.Where(c => !c.awoken).ToList()) Host.Awake(component);
		}

		/// <summary>
		/// A message that no component takes is dropped silently here, unlike Unity, which by
		/// default logs an error that it had no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var component in components.ToList()) Host.Invoke(component, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;
	}

	public class MonoBehaviour : Component
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { routine = routine };
			if (routine.MoveNext()) coroutines.Add(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine) => coroutines.Remove(coroutine);
	}

	// A Java object: the class of that full name among the stand-ins, its methods called by name.
	public class AndroidJavaObject
	{
		readonly object target;

		public AndroidJavaObject(string className, params object[] args)
		{
			target = Activator.CreateInstance(Type.GetType(className, true), args);
		}

		AndroidJavaObject(object target) { this.target = target; }

		public void Call(string methodName, params object[] args) => Invoke(methodName, args);

		public T Call<T>(string methodName, params object[] args)
		{
			object result = Invoke(methodName, args);
			if (typeof(T) == typeof(AndroidJavaObject) && result != null) result = new AndroidJavaObject(result);
			return (T)result;
		}

		object Invoke(string methodName, object[] args) =>
			target.GetType().GetMethod(methodName).Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();

		// One frame: Start before a component's first Update, Update, then the coroutines at the end of the frame.
		public static void Frame()
		{
			foreach (var component in Live())
			{
				if (!component.started) Invoke(component, "Start");
				component.started = true;
				Invoke(component, "Update");
			}
			foreach (var behaviour in Live().OfType<MonoBehaviour>())
				foreach (var coroutine in behaviour.coroutines.ToList())
					if (!coroutine.routine.MoveNext()) behaviour.coroutines.Remove(coroutine);
		}

		public static void Pause(bool paused)
		{
			foreach (var component in Live()) Invoke(component, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			foreach (var component in Live()) Invoke(component, "OnApplicationQuit");
			objects.Clear();
		}

		public static void SendMessage(string objectName, string methodName, string message)
		{
			objects.FirstOrDefault(o => o.activeSelf && o.name == objectName)?.SendMessage(methodName, message);
		}

		internal static List<Component> Live() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();

		internal static void Awake(Component component)
		{
			component.awoken = true;
			Invoke(component, "Awake");
		}

		internal static void Invoke(Component component, string methodName, object value = null)
		{
			var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}
}
