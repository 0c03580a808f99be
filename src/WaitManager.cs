using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Calls a delegate with its count after a span of game time (the clock stops while paused).
/// Callers compare the count to drop stale waits within a run; a reset or a scene load clears them
/// (it hears the state before the level's objects, which schedule their new waits after it).
/// </summary>
public class WaitManager : PauseableObject
{
	public delegate void waitDelegate(int count);
	
	private class WaitData
	{
		public float FinishTime;
		public waitDelegate WaitDelegate;
		public int Count;
	}
	
	private List<WaitData> _waitsList = new List<WaitData>();
	private float _time;
	
	#region - Singleton -
	private static WaitManager _reference = null;
	public static WaitManager Instance { get { return _reference; } }
	
	void Awake()
	{
		_reference = this;
	}
	#endregion
	
	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		if (state == GameState.Loading || state == GameState.Reset)
			_waitsList.Clear();
	}
	
	public void Wait(float duration, waitDelegate waitDelegate, int count)
	{
		WaitData waitData = new WaitData();
		waitData.FinishTime = _time + duration;
		waitData.WaitDelegate = waitDelegate;
		waitData.Count = count;
		_waitsList.Add(waitData);
	}
	
	public void Wait(float duration, waitDelegate waitDelegate)
	{
		Wait(duration, waitDelegate, 0);
	}
	
	void Update()
	{
		_time += Time.deltaTime;
		// A delegate may add waits (or clear them by a load), so the list is read by index.
		for (int i = 0; i < _waitsList.Count; i++)
		{
			WaitData waitData = _waitsList[i];
			if (waitData.FinishTime <= _time)
			{
				_waitsList.RemoveAt(i--);
				waitData.WaitDelegate(waitData.Count);
			}
		}
	}
}
