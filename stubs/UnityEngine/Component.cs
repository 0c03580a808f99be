// Stand-in for the game engine (UnityEngine): Component, Behaviour and MonoBehaviour (coroutines, the old shortcuts).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awoken, _started;

		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject.transform;
		public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
		public bool CompareTag(string t) => _gameObject.tag == t;

		public Component GetComponent(Type type) => _gameObject.GetComponent(type);
		public T GetComponent<T>() => _gameObject.GetComponent<T>();

		// The old shortcuts.
		public Collider collider => _gameObject.collider;
		public Camera camera => _gameObject.camera;
		public ParticleSystem particleSystem => _gameObject.particleSystem;

		// Enabled and on an active, live, non-prefab object: what gets Update and is seen by physics.
		internal virtual bool Live => !_destroyed && !_gameObject._prefab && _gameObject.active;
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set { _enabled = value; if (!value) Physics.Prune(); }
		}
		internal override bool Live => _enabled && base.Live;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}
}
