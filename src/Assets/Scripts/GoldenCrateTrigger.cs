/*
 * Invisible goal zone: Start hides the renderer and finds Worldentity, and a collider entering
 * with a child named GoldenCrate triggers PlayerWon.
 */
using UnityEngine;

public class GoldenCrateTrigger : MonoBehaviour
{
    private Worldentity worldEntity;

    void Start()
    {
        this.gameObject.renderer.enabled = false;
        worldEntity = GameObject.Find("WorldEntities").GetComponent<Worldentity>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.transform.FindChild("GoldenCrate"))
        {
            worldEntity.PlayerWon();
        }
    }
}
