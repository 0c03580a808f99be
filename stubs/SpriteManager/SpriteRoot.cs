// Replacement of the sprite package (SpriteManager): SpriteRoot, a sprite's size, offset and color; no textures, missing art is a blank placeholder.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width = 1f, height = 1f;
	public Vector3 offset;
	public Color color = Color.white;

	public bool Started { get; private set; }

	public virtual void Start() { Started = true; }

	public void SetColor(Color c) { color = c; }

	// A negative width mirrors the sprite, a negative height flips it.
	public void SetSize(float w, float h) { width = w; height = h; }

	public void SetOffset(Vector3 o) { offset = o; }
}
