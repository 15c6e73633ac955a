/*
 * Checks every 0.1 seconds, unless blinded, whether any player is within the guard's line of
 * sight, view angle and distance. It reports sightings and losses to the guard controller on the
 * same object.
 */
using UnityEngine;

public class AISenses : BaseActor {

    public GameObject[] enemiesList;
    public bool isBlind;

    private GameObject visiblePlayer;
    private AIGuardController guardController;

    public bool enemyIsVisible;
    public float justSawPlayerTick;


    internal float viewdistance = 10f;
    internal float viewangle = 45f;

 // Use this for initialization
    void Start()
    {
        enemiesList = Worldentity.players;
        AddTimer(checkvisibility, 0.1f, true);
        guardController = this.GetComponent<AIGuardController>();
    }

    void checkvisibility()
    {
        if (isBlind == false)
        {
            
                foreach (GameObject player in enemiesList)
                {
                    //if the saved enemy is not visible, then stop chasing.
                    if (visiblePlayer != null &&
                        AiHelper.aiHelper.IsVisible(gameObject.transform.root.position, visiblePlayer.transform.position) == false)
                    {
                        // Reached when the tracked player's line of sight is broken; leaving the
                        // view angle or distance alone does not lead here.
                        enemyIsVisible = false;
                        justSawPlayerTick = 0;
                        this.LostEnemy();
                    }
                    else if (AiHelper.aiHelper.IsVisible(transform.root.position, player.transform.position) &&
                             Vector3.Angle(transform.root.forward, player.transform.position - transform.position) < viewangle &&
                             Vector3.Distance(transform.root.position, player.transform.position) < viewdistance)
                    {
                        // With several players in view, the last one the loop reaches becomes the
                        // tracked player, and SeeEnemy is sent again on every check while it stays
                        // in view.
                        enemyIsVisible = true;
                        visiblePlayer = player;
                        this.SeeEnemy();
                    }
                }   
        }
    }

    void SeeEnemy()
    {
        this.guardController.SeeEnemy(visiblePlayer);
    }

    void NotifyAiAboutEnemyPresence()
    {
        this.guardController.EnemyPresent(visiblePlayer);
        // Clearing the tracked player after handing it over means a later check must spot a player
        // again.
        visiblePlayer = null;
    }

    void LostEnemy()
    {
        this.guardController.LostEnemy();
        visiblePlayer = null;
    }
}
