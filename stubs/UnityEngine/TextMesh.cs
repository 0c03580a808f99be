// Stand-in for the game engine (UnityEngine): TextMesh keeps its text; nothing is drawn.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
	}
}
