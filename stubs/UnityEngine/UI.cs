// Stand-in for the Unity engine: the UI parts and events that the scripts call, not the engine.
using System;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent<T>
	{
		private Action<T> listeners;

		public void AddListener(Action<T> call) => listeners += call;
		public void Invoke(T arg) => listeners?.Invoke(arg);
	}
}
