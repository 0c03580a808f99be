using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game anew through the start's layouts, with its saved values in a temporary file.
public abstract class GameTest : IDisposable
{
	static bool _registered;
	protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		if (!_registered)
			Layouts.RegisterAll();
		_registered = true;
		Engine.Print = false;
		Engine.Reset();
		PlayerPrefs.FilePath = PrefsFile;
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(PrefsFile);
	}

	// From the logo to the main menu, as a player starts the game.
	protected static void StartGame()
	{
		Application.LoadLevel("Logo");
		Engine.RunSeconds(6);
	}

	// Straight into a level scene, as MainManager.LoadScene does from the menu.
	protected static void PlayLevel(int level)
	{
		StartGame();
		MainManager.Instance.UnlockLevel(level);
		MainManager.Instance.LoadScene(level.ToString());
		Engine.RunSeconds(3);
	}

	// Escape pauses; the pause menu's restart button (5) resets the level.
	protected static void Restart()
	{
		Hold(KeyCode.Escape, 0.05f);
		Engine.RunSeconds(1);
		Tap("RestartButton");
	}

	protected static GameObject Find(string name)
	{
		GameObject go = Engine.Find(name);
		Assert.True(go != null, "no object " + name);
		return go;
	}

	// A tap at the screen point where the camera that sees the object shows it.
	protected static void Tap(string name)
	{
		Vector2 point = ScreenPoint(Find(name));
		Engine.SetMouse(point, true);
		Engine.Step();
		Engine.SetMouse(point, false);
		Engine.Step();
	}

	protected static Vector2 ScreenPoint(GameObject go)
	{
		return Engine.AllObjects.Select(c => c.GetComponent<Camera>())
			.Where(c => c != null && c.enabled && c.gameObject.active && (c.cullingMask & (1 << go.layer)) != 0)
			.OrderByDescending(c => c.depth).Select(c => (Vector2)c.WorldToScreenPoint(go.transform.position))
			.First(p => p.x >= 0 && p.x <= Engine.ScreenWidth && p.y >= 0 && p.y <= Engine.ScreenHeight);
	}

	protected static void Hold(KeyCode key, float seconds)
	{
		Engine.SetKey(key, true);
		Engine.RunSeconds(seconds);
		Engine.SetKey(key, false);
		Engine.Step();
	}

	protected static void AssertNoErrors()
	{
		Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Error"));
	}
}
