/*
 * Removes its own game object when the first frame begins.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour {

	void Start() {
		Destroy(gameObject);
	}
}
