/*
 * Creates scene objects in code: Obj makes a GameObject and places it, while Box, Sprite, Text and
 * Comp add components to one. Anim, Clip and Clips only build values. The layout files chain these
 * calls, passing the GameObject from Obj into the others and keeping what they return.
 */
using UnityEngine;

// A sprite animation of a layout: name, frame count, frame rate, loop flag (blank placeholder art).
public struct SpriteAnimDef
{
	public string Name;
	public int Frames;
	public float Fps;
	public bool Loop;

	public SpriteAnimDef(string name, int frames, float fps, bool loop)
	{
		Name = name;
		Frames = frames;
		Fps = fps;
		Loop = loop;
	}
}

// Shared helpers of the scene layouts.
public static class Build
{
	public static GameObject Obj(string name, Transform parent = null, Vector3 localPos = default)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		// This is set after parenting, so localPos counts from the parent; with no parent it is
		// the world position.
		go.transform.localPosition = localPos;
		return go;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, string tag = "Untagged", int layer = 0)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		// Every box is a trigger, and the tag and layer go on the whole GameObject, replacing any
		// set before.
		box.isTrigger = true;
		go.tag = tag;
		go.layer = layer;
		return box;
	}

	public static SpriteAnimDef Anim(string name, int frames, float fps, bool loop)
	{
		return new SpriteAnimDef(name, frames, fps, loop);
	}

	public static PackedSprite Sprite(GameObject go, float width, float height, params SpriteAnimDef[] anims)
	{
		var sprite = go.AddComponent<PackedSprite>();
		sprite.width = width;
		sprite.height = height;
		foreach (var a in anims)
			sprite.AddAnim(a.Name, a.Frames, a.Fps, a.Loop);
		return sprite;
	}

	public static TextMesh Text(GameObject go, string text)
	{
		var mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	public static T Comp<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static AudioClip Clip(string name, float length)
	{
		return new AudioClip(name, length);
	}

	public static AudioClip[] Clips(string prefix, int count, float length)
	{
		var clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
			clips[i] = new AudioClip(prefix + i, length);
		return clips;
	}
}
