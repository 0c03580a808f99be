// Stand-in for the game engine (UnityEngine): Mesh and MeshFilter, references only; nothing is drawn.
namespace UnityEngine
{
	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}
}
