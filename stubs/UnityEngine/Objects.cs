// Stand-in for the Unity engine: objects, components and the scene's hierarchy, not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only null counts as false here; Unity also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object obj) => obj != null;

		/// <summary>The components of type T on the scene's active objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object =>
			EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this, name = name };
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			if (activeInHierarchy)
				EngineHost.Wake(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T>() is T found)
					return found;
			return default;
		}

		/// <summary>
		/// Inactive objects below are searched too, unlike Unity, whose default
		/// GetComponentsInChildren and GetComponentInChildren skip inactive ones.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => Family().SelectMany(o => o.components).OfType<T>().ToArray();

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		/// <summary>Activates or deactivates the object; the scripts of every object whose activity changes get OnEnable or OnDisable.</summary>
		public void SetActive(bool value)
		{
			List<GameObject> changed = Family().Where(o => o.activeInHierarchy != value).ToList();
			activeSelf = value;
			foreach (GameObject o in changed.Where(o => o.activeInHierarchy == value))
				foreach (Component component in o.components.ToList())
					if (value)
						EngineHost.Wake(component);
					else
						EngineHost.Sleep(component);
		}

		/// <summary>This object and all below it.</summary>
		private IEnumerable<GameObject> Family() => EngineHost.objects.Where(o => o.transform.IsChildOf(transform)).ToList();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy)
					EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>World position and facing only; children do not follow their parent's moves.</summary>
	public class Transform : Component
	{
		private Vector3 facing = Vector3.forward;
		public Vector3 position;
		public Transform parent;

		public Vector3 forward
		{
			get => facing;
			set => facing = value.normalized;
		}

		public void LookAt(Transform target) => forward = target.position - position;

		internal bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.parent)
				if (t == other)
					return true;
			return false;
		}
	}
}
