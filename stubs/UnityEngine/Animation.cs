// Stand-in for the game engine (UnityEngine): Animation plays named clips that have a length only (no curves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; private set; }

		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	// Serializable, so a cloned Animation gets its own states.
	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float speed = 1f, time;

		public float length => clip.length;
	}

	public class Animation : Behaviour
	{
		private List<AnimationState> _states = new List<AnimationState>();

		public AnimationState this[string name] => _states.Find(s => s.name == name);

		public void AddClip(AnimationClip clip, string newName) { _states.Add(new AnimationState { clip = clip, name = newName }); }

		// Plays the clip and stops the others; a clip already playing goes on.
		public bool Play(string name)
		{
			foreach (AnimationState s in _states)
				if (s.name != name) { s.enabled = false; s.time = 0f; }
			this[name].enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in _states) { s.enabled = false; s.time = 0f; }
		}

		public void Rewind()
		{
			foreach (AnimationState s in _states) s.time = 0f;
		}

		// Clips carry no curves, so there is nothing to apply.
		public void Sample() { }

		// A playing clip runs once: at its end it stops and rewinds.
		private void Update()
		{
			foreach (AnimationState s in _states)
				if (s.enabled && (s.time += Time.deltaTime * s.speed) >= s.length) { s.enabled = false; s.time = 0f; }
		}
	}
}
