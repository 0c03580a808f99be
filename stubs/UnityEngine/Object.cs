// Stand-in for the game engine (UnityEngine): Object, the base of engine objects: identity, fake null once destroyed, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		readonly int _id = ++_nextId;
		internal bool _destroyed;
		internal string _name = "";

		public string name
		{
			get => this is Component c ? c.gameObject._name : _name;
			set { if (this is Component c) c.gameObject._name = value; else _name = value; }
		}

		public int GetInstanceID() => _id;
		public override string ToString() => name + " (" + GetType().Name + ")";

		// A destroyed object compares equal to null and is false, as in the engine.
		public static implicit operator bool(Object o) => o is not null && !o._destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a, bLive = b;
			return !aLive || !bLive ? aLive == bLive : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => _id;

		public static Object Instantiate(Object original) => Engine.Clone(original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, (position, rotation));

		// Destroyed at the end of the frame (OnDestroy then).
		public static void Destroy(Object obj) { if (obj) Engine.DestroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go._keep = true;
		}
	}
}
