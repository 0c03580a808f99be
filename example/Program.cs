using System;
using System.Globalization;
using UnityEngine;

// The start: does the engine's part. Registers the layouts, loads "Logo", runs the frame loop and reads
// commands from stdin, one a line, until "quit" or the end of the input.
public static class Program
{
	public static void Main()
	{
		Layouts.RegisterAll();
		Engine.SceneLoaded += name => Console.WriteLine("[scene] " + name);
		Application.LoadLevel("Logo");

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + string.Join(" ", a));
			if (a[0] == "quit")
				break;
			try
			{
				Run(a);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e);
			}
		}
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Run(string[] a)
	{
		switch (a[0])
		{
			case "wait":
				Engine.RunSeconds(F(a[1]));
				break;
			case "key":
				var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1]);
				Engine.SetKey(key, true);
				Engine.RunSeconds(F(a[2]));
				Engine.SetKey(key, false);
				Engine.Step();
				break;
			case "tap":
				var p = new Vector2(F(a[1]), F(a[2]));
				Engine.SetMouse(p, true);
				Engine.Step();
				Engine.SetMouse(p, false);
				Engine.Step();
				break;
			case "drag":
				var from = new Vector2(F(a[1]), F(a[2]));
				var to = new Vector2(F(a[3]), F(a[4]));
				int frames = Math.Max(1, (int)Math.Round(F(a[5]) * 60));
				Engine.SetMouse(from, true);
				Engine.Step();
				for (int i = 1; i <= frames; i++)
				{
					Engine.SetMouse(Vector2.Lerp(from, to, (float)i / frames), true);
					Engine.Step();
				}
				Engine.SetMouse(to, false);
				Engine.Step();
				break;
			case "look":
				Look();
				break;
			default:
				Console.WriteLine("commands: wait S | key NAME S | tap X Y | drag X1 Y1 X2 Y2 S | look | quit");
				break;
		}
	}

	// In place of a renderer: each active object with a sprite, text or collider
	// that an enabled camera sees (in its view and culling mask).
	static void Look()
	{
		foreach (GameObject camGo in Engine.AllObjects)
		{
			Camera cam = camGo.GetComponent<Camera>();
			if (cam == null || !cam.enabled || !camGo.active)
				continue;
			bool header = false;
			foreach (GameObject go in Engine.AllObjects)
			{
				if (!go.active || (cam.cullingMask & (1 << go.layer)) == 0)
					continue;
				TextMesh mesh = go.GetComponent<TextMesh>();
				PackedSprite sprite = go.GetComponent<PackedSprite>();
				// Only what a renderer would draw, or a collider a tap can reach.
				if (mesh == null && sprite == null && go.GetComponent<Collider>() == null)
					continue;
				Vector3 s = cam.WorldToScreenPoint(go.transform.position);
				if (s.x < 0 || s.x > Engine.ScreenWidth || s.y < 0 || s.y > Engine.ScreenHeight)
					continue;
				string text = string.Format(CultureInfo.InvariantCulture, "  {0} ({1:0}, {2:0})", go.name, s.x, s.y);
				if (mesh != null)
					text += " text=\"" + mesh.text + "\"";
				if (sprite != null)
				{
					if (sprite.animations.Count > 0)
						text += " anim=" + sprite.GetCurAnim().name + " frame=" + sprite.GetCurAnim().GetCurPosition();
					text += string.Format(CultureInfo.InvariantCulture, " alpha={0:0.##}", sprite.color.a);
				}
				UI_BaseClass ui = go.GetComponent<UI_BaseClass>();
				if (ui != null)
					text += " button=" + ui.Id + "/" + ui.SecondId;
				if (!header)
					Console.WriteLine("camera " + camGo.name + ":");
				header = true;
				Console.WriteLine(text);
			}
		}
	}
}
