/*
 * Keeps one ShareScene that survives scene loads and exposes an element pool and fish meshes.
 */
using UnityEngine;

public class ShareScene : MonoBehaviour
{
    static ShareScene _reference = null;
    public static ShareScene Instance { get { return _reference; } }

    public ElementsPool MyElementsPool;

    public MeshFilter[] FishMeshesArr;

    void Awake()
    {
        _reference = this;
        DontDestroyOnLoad(gameObject);
    }
}
