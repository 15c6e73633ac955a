using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
public class CombineMeshes : MonoBehaviour {
    public GameObject[] MeshesToCombine; // A list of game objects that should be combined into one mesh.
    public CombineInstance[] Combine; // The combine instances built from the meshes to combine
	/// <summary>
	/// Merges the listed meshes into this object's mesh. The array needs at least one entry,
	/// because the material comes from the first one, and every entry needs a MeshFilter.
	/// </summary>
	void Start () {
        // Save all Gameobjects from the array to combine them
        Combine = new CombineInstance[MeshesToCombine.Length];
        for (int i = 0; i < MeshesToCombine.Length; i++) {
            print("Length of meshes to combine is.." + i);
            Combine[i].mesh = MeshesToCombine[i].GetComponent<MeshFilter>().mesh;
            // Source vertices are baked in world space, so this object's own transform is applied
            // on top of them.
            Combine[i].transform = MeshesToCombine[i].transform.localToWorldMatrix;
            MeshesToCombine[i].active = false; // Turn off all meshes after they are combined, we are not needing them anymore.
        }
        // Set the combined mesh
        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshRenderer>().material = MeshesToCombine[0].GetComponent<MeshRenderer>().material; // The combined mesh uses the material of the first mesh.
        // true merges everything into one submesh, so the single material covers the whole mesh.
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(Combine, true); // Combine all the gameObjects to 1 mesh
        transform.GetComponent<MeshFilter>().mesh.Optimize();
        transform.gameObject.active = true;
	}
}
