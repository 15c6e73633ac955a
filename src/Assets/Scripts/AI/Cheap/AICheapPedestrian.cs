/*
 * Moves a pedestrian along a list of waypoint objects: Start randomizes its walk speed and
 * starting waypoint, and for routes of two or more points a repeating two-second timer advances
 * currentPatrolRouteNumber and currentTarget, teleporting back to the first waypoint after the
 * last one so the route loops.
 */
using System.Collections.Generic;
using UnityEngine;

public class AICheapPedestrian : Locomotion_LowLevel
{
    public List<GameObject> patrolRoute;

    public int currentPatrolRouteNumber;

    internal override void Start()
    {
        base.Start();
        this.basicAvoidanceCheckInterval = 2f;
        this.currentTarget = patrolRoute[0].transform.position;
        // Scales walk speed to a random 35–100% of its configured value, e.g. 10 becomes anything
        // from 3.5 to 10.
        pawn.walkSpeed = Random.Range(pawn.walkSpeed * 0.35f, pawn.walkSpeed * 1f);
        TeleportToRandomStart();
        if (patrolRoute.Count > 1)
        {
            AddTimer(checkIsCloseToCurrentTarget, 2f, true);
        }
    }


    void checkIsCloseToCurrentTarget()
    {
        if (Vector3.Distance(this.gameObject.transform.position, currentTarget) < 4f)
        {
            if (currentPatrolRouteNumber < patrolRoute.Count - 1)
            {
                currentPatrolRouteNumber += 1;
            }
            else
            {
                this.Teleport(patrolRoute[0].transform.position);
                currentPatrolRouteNumber = 0;
            }
            currentTarget = patrolRoute[currentPatrolRouteNumber].transform.position;
        }
    }

    void DoNumberOfInstancesCalculation()
    {

    }

    void TeleportToRandomStart()
    {
        // Integer Random.Range excludes its upper bound, so the last waypoint is never a start;
        // with five waypoints the index is 0 to 3.
        int randomStart = Random.Range(0, patrolRoute.Count - 1);
        this.Teleport(patrolRoute[randomStart].transform.position);
        this.currentTarget = patrolRoute[randomStart].transform.position;
        currentPatrolRouteNumber = randomStart;
    }


    void DuplicateMe(int numberOfInstances)
    {
        for (int i = 0; i < numberOfInstances; i++)
        {
            instantiateMe();
        }

    }

    void instantiateMe()
    {
        GameObject clone = Instantiate(this.gameObject) as GameObject;
        clone.name = "PedestrianClone";
    }
}
