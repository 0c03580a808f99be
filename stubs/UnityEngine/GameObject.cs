// Stand-in for the game engine (UnityEngine): GameObject, a named, tagged, layered holder of components in a transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true, _keep, _prefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool wake)
		{
			_name = name;
			Attach(new Transform());
			Engine.Objects.Add(this);
			if (wake) Engine.Wake(this);
		}

		public Transform transform => (Transform)_components[0];

		// Active in the hierarchy: itself and every parent active. Setting it sets this object's own flag.
		public bool active
		{
			get => _activeSelf && (transform.parent == null || transform.parent.gameObject.active);
			set
			{
				if (_activeSelf == value) return;
				_activeSelf = value;
				if (value) Engine.Wake(this); else Physics.Prune();
			}
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform._children.ToArray()) child.gameObject.SetActiveRecursively(state);
			active = state;
		}

		public bool CompareTag(string t) => tag == t;

		public Component GetComponent(Type type) => _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		/// <summary>
		/// Components of inactive objects are included as well, whereas Unity's
		/// GetComponentsInChildren, called without its includeInactive argument, skips inactive
		/// objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() =>
			_components.OfType<T>().Concat(transform._children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Wake(this);
			return c;
		}

		internal void Attach(Component c)
		{
			c._gameObject = this;
			_components.Add(c);
		}

		// The old shortcuts.
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
	}
}
