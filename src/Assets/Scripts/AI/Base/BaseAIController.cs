/*
 * Base state machine for guards, driven by a string State and a Think method that a repeating
 * 0.1-second timer calls. Idle guards grow bored and start patrolling, patrolling guards walk
 * their path node by node with each arrival calling Think again, and sleep, wake and wait switch
 * the state from outside. The position recorded before the guard is moved onto its path is both
 * its idle home and the key under which a sleeping state is saved and reloaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseAIController : BaseActor
{
    public List<GameObject> patrolPath;
    public string State = "Idle";
    public int bored;
    public float timeBeforeGoingBackToPatrol = 100f;
    public GameObject doorTounLock;
    public GameObject securityItemToRepair;
    public GameObject objectWhichIsBeingInteractedWith;
    private float heatToAdd = 55f;
    internal Locomotion locomotion;
    internal Iconhandler iconHandler;
    internal Pawn pawn;
    private Vector3 objectHash;
    internal int patrolindex;
    internal int patrolToNextPathNodeTick;
    internal GameObject currentTarget;
    internal float timeSinceLastSeen;
    internal bool gotoLastKnownPosition;
    internal bool seeEnemy;
    private string previousAiState;
    private string previousLocomotionState;

    // Use this for initialization
    internal virtual void Start()
    {
        pawn = GetComponent<Pawn>();
        // Must be taken before GetStartPosition teleports the guard, so the save key and home do
        // not depend on the random start node.
        objectHash = gameObject.transform.position;
        GetStartPosition();
        this.locomotion = this.GetComponent<Locomotion>();
        // A random head start on boredom staggers guards: with bored at 5, sixteen more 0.1-second
        // ticks reach 21 and trigger patrol after about 1.6 seconds.
        bored = Random.Range(0, 25);
        iconHandler = this.GetComponent<Iconhandler>();
        AddTimer(Think, 0.1f, true);
        if (patrolPath.Count < 1)
        {
            GoToIdle();
        }
        // Runs last so a saved Sleeping state overrides the idle or patrol setup above.
        LoadState();
    }

    public virtual void Think()
    {
        if (seeEnemy == true)
        {
            // Added on every tick while an enemy is seen, so about ten times a second.
            worldentity.addHeat(heatToAdd);
        }

        if (State == "Waiting")
        {
            return;
        }


        if (State == "Idle")
        {
            if (bored > 20)
            {
                // A guard with no path only reaches GoToPatrol after drifting more than 2 units
                // from home, which walks it back there and keeps it Idle.
                if (patrolPath.Count != 0 || Vector3.Distance(this.gameObject.transform.position, objectHash) > 2f)
                {
                    GoToPatrol();
                    bored = 0;
                }
                else
                {
                    bored = 0;
                }
            }
            else
            {
                bored += 1;
            }
        }
        else if (State == "Patrolling")
        {
            if (locomotion.hasTarget == false)
            {
                PatrolToNextTarget();

            }
        }
        else if (State == "Interacting")
        {
            bored = 0;
            return;
        }
    }

    public virtual void PatrolToNextTarget()
    {

        // With three nodes, index 3 fails this test, wraps to 0, and the recursive call sends the
        // guard to node 0 and leaves the index at 1.
        if (patrolindex <= patrolPath.Count - 1)
        {
            this.locomotion.GoTo(patrolPath[this.patrolindex], ArrivedToDestination);
            this.patrolindex += 1;
        }
        else
        {
            this.patrolindex = 0;
            PatrolToNextTarget();
        }
    }

    public virtual void GoToSleep()
    {
        if (State == "Interacting")
        {
            objectWhichIsBeingInteractedWith.GetComponent<ActionNode_SecurityItem>().HaltInteraction();
        }

        RemoveFocus();
        this.locomotion.Stop();
        State = "Sleeping";
        // Saving under the spawn key lets LoadState put this guard back to sleep on a later Start.
        SaveSystem.Instance.SaveState(objectHash, State);
        gameObject.GetComponent<AISenses>().enabled = false;
        gameObject.GetComponent<Iconhandler>().hideAllIcons();
    }

    public virtual void WakeUp()
    {
        if (State == "Sleeping")
        {
            GoToIdle();
            SaveSystem.Instance.SaveState(objectHash, State);
            gameObject.GetComponent<AISenses>().enabled = true;
            gameObject.GetComponent<AISenses>().isBlind = false;
        }
    }

    public virtual void GoToPatrol()
    {
        bored = 0;
        if (patrolPath.Count < 1)
        {
            this.locomotion.GoTo(objectHash);
            this.State = "Idle";
        }
        else
        {
            iconHandler.hideAllIcons();
            this.State = "Patrolling";
            PatrolToNextTarget();
        }
    }

    public virtual void GoToWait(float _waitForSeconds)
    {
        // Both states are restored by StopWaiting; a second call before the timer fires records
        // Waiting as the previous state.
        previousAiState = State;
        previousLocomotionState = locomotion.locoMotionState;
        State = "Waiting";
        locomotion.Stop();
        AddTimer(StopWaiting, _waitForSeconds, false);
    }

    public virtual void StopWaiting()
    {
        State = previousAiState;
        // Only the two state strings are restored; the locomotion target stopped in GoToWait is
        // not reissued here.
        locomotion.locoMotionState = previousLocomotionState;
    }

    public virtual void GoToIdle()
    {
        iconHandler.hideAllIcons();
        State = "Idle";
        this.locomotion.GoToIdle();
    }

    public virtual void SeeEnemy(GameObject enemy)
    {
        seeEnemy = true;
    }

    public virtual void LostEnemy()
    {
        seeEnemy = false;
    }

    //debugging function.
    void OnDrawGizmos()
    {
        if (patrolPath.Count > 0)
        {
            DrawPathLine(patrolPath, Color.red);
        }
    }

    public virtual void ArrivedToDestination()
    {
        // Calling Think on arrival lets a patrolling guard head for its next node at once instead
        // of waiting for the next timer tick.
        Think();
    }

    internal virtual void RemoveFocus()
    {
        seeEnemy = false;
    }

    public void GetStartPosition()
    {
        if (patrolPath.Count != 0)
        {
            int randomStart = Random.Range(0, patrolPath.Count);
            patrolindex = randomStart;
            Vector3 start = patrolPath[randomStart].transform.position;

            patrolindex = randomStart;
            start.y = gameObject.transform.position.y;
            gameObject.transform.position = start;
        }
    }

    private void LoadState()
    {
        if (SaveSystem.Instance.HasSavedState(objectHash))
        {
            if(SaveSystem.Instance.LoadState(objectHash) == "Sleeping")
            {
                GoToSleep();
            }
        }
    }
}
