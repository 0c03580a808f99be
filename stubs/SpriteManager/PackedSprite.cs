// Replacement of the sprite package (SpriteManager): PackedSprite, the sprite component layouts add.
public class PackedSprite : SpriteBase
{
	// Layouts add the named animations in order: the first is index 0.
	public void AddAnim(string name, int frameCount, float frameRate, bool loop)
	{
		animations.Add(new UVAnimation { name = name, index = animations.Count, frameCount = frameCount, framerate = frameRate, loop = loop });
	}
}
