using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
	public GameObject characterToSpawn;

	/// <summary>
	/// Clones the prefab in characterToSpawn at this object's position and rotation.
	/// </summary>
	public GameObject SpawnCharacterWithReturn()
	{
		return Instantiate(characterToSpawn, transform.position, transform.rotation) as GameObject;
	}
}
