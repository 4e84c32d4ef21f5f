// Stand-in for the Unity engine: its part of running scripts, frames and the input, not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the engine does around the scripts: their messages, each frame, loading an empty scene.</summary>
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();

		/// <summary>Runs one frame: Start for scripts not yet started, Update for each live script, then bodies move.</summary>
		public static void RunFrame()
		{
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour script in live.Where(b => !b.started))
			{
				script.started = true;
				Send(script, "Start");
			}
			foreach (MonoBehaviour script in live.Where(b => b.isActiveAndEnabled))
				Send(script, "Update");
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
				body.transform.position += body.velocity * Time.deltaTime;
			Input.pressed.Clear();
		}

		/// <summary>Holds a button down for the next frame.</summary>
		public static void PressButton(string buttonName) => Input.pressed.Add(buttonName);

		/// <summary>Drops every object, as loading a new scene does.</summary>
		public static void ClearScene()
		{
			objects.Clear();
			Input.pressed.Clear();
			Time.time = 0;
		}

		internal static void Wake(Component component)
		{
			if (!(component is Behaviour script))
				return;
			if (!script.awoken)
			{
				script.awoken = true;
				Send(script, "Awake");
			}
			if (script.enabled)
				Send(script, "OnEnable");
		}

		internal static void Sleep(Component component)
		{
			if (component is Behaviour script && script.awoken && script.enabled)
				Send(script, "OnDisable");
		}

		/// <summary>Calls a script's message, private or protected, in its class or a base; an exception is logged.</summary>
		internal static void Send(Behaviour script, string message)
		{
			for (Type type = script.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method == null)
					continue;
				try
				{
					method.Invoke(script, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException);
				}
				return;
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => 0.1f;
	}

	public static class Input
	{
		internal static readonly HashSet<string> pressed = new HashSet<string>();

		public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}
}
