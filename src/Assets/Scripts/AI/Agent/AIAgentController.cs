/*
 * Drives a temporary guard that regularly sets off after the nearest player, then after a fixed
 * time walks back to where it appeared and removes itself. Two timers advance in Update: one
 * re-triggers the chase every few seconds, and the other switches to the return state. Think then
 * follows that state each tick until the agent is within 2 units of its start, where it destroys
 * itself.
 */
using UnityEngine;

public class AIAgentController : AIGuardController
{
    /// <summary>
    /// Starts equal to the refresh rate, so the first chase fires as soon as one frame's time
    /// pushes it past 5.
    /// </summary>
    private float agentTick = 5f;
    private float agentRefreshrate = 5f;
    private float agentChaseTimeBeforeGoingBack = 40f;
    private float tick;
    private Vector3 Startposition;

    internal override void Awake()
    {
        base.Awake();
        Startposition = this.gameObject.transform.position;
        MakeCameraFocusOnThisAI();
    }

    internal override void Update()
    {
        base.Update();


        if (agentTick > agentRefreshrate  && State != "GoingBackToSpawn" )
        {
            ChaseClosestPlayer();
            agentTick = 0;
        }


        if (tick > agentChaseTimeBeforeGoingBack)
        {
            GoBackToSpawnPoint();
            tick = 0f;
        }
        agentTick += Time.deltaTime;
        tick += Time.deltaTime;
    }

    public override void Think()
    {
        base.Think();
        if (State == "GoingBackToSpawn")
        {
            // Reissues the walk home on any tick where locomotion has no target.
            if (locomotion.hasTarget == false)
            {
                locomotion.GoTo(Startposition);
            }
            if (Vector3.Distance(this.gameObject.transform.position, Startposition) < 2f)
            {
                DestroyAgent();
            }
        }
    }

    void GoBackToSpawnPoint()
    {
        State = "GoingBackToSpawn";
        // Blinding the senses stops them checking for players, so nothing they report pulls the
        // agent back into a chase on the way home.
        GetComponent<AISenses>().isBlind = true;
        iconHandler.hideAllIcons();
        locomotion.GoTo(Startposition);
    }

    void ChaseClosestPlayer()
    {
        if (State != "Chasing" && Worldentity.players.Length > 0)
        {
            this.EnemyPresent(FindClosestPlayer());
        }
    }

    GameObject FindClosestPlayer()
    {
        // Returns null when there are no players; on equal distances the first player found is
        // kept.
        float closest = Mathf.Infinity;
        GameObject closestPlayer = null;
        foreach(GameObject player in Worldentity.players)
        {
            float distance = Vector3.Distance(this.gameObject.transform.position, player.transform.position);
            if (distance < closest)
            {
                closest = distance;
                closestPlayer = player;
            }
        }
        return closestPlayer;
    }

    public void DestroyAgent()
    {
        worldentity.AgentHasGone();
        RemoveFocusOnThisAI();
        Destroy(this.gameObject);
    }
}
