/*
 * Inspector data marking a spawn point: whether it is player 1's, and its save-system spawn state.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour {
	public bool player1;
	public SaveSystem.SpawnState SpawnState;
}
