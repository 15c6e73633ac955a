/*
 * Moves an AI toward a position, an object or a chased object, going straight when it has line of
 * sight and along a PathSystem node path otherwise. Public GoTo and Chase set locoMotionState and
 * hand off to GoToInternal, which stores the route in currentPath and sets currentTarget.
 * FixedUpdateWithPause then polls every 0.1 s for arrival, shortcuts and lost sight, or every
 * second while chasing. Arrival advances through the path with GoToNextTarget, which goes idle and
 * fires the optional callback when nothing is left.
 */
using System.Collections.Generic;
using UnityEngine;
using AiHelper;

public class Locomotion : Locomotion_LowLevel
{
    public string previousLocoMotionState;
    float targetCheckTick = 0f;
    float chaseTick = 0f;
    reachedDestinationCallback destinationReachedCallback;
    

    public delegate void reachedDestinationCallback();

    internal override void FixedUpdateWithPause()
    {
        base.FixedUpdateWithPause();
        Debug.DrawLine(gameObject.transform.position, currentTarget);

        // In the "interacting" state neither check runs, though the timers keep counting.
        if (locoMotionState != "interacting")
        {
            if (locoMotionState == "Chasing" && chaseTick > 1f)
            {
                ChaseUpdate();
                chaseTick = 0f;
            }
            else if (targetCheckTick > 0.1 && hasTarget == true)
            {
                targetCheckUpdate();
                targetCheckTick = 0f;
            }
        }

        if (locoMotionState != "idle")
        {
            targetCheckTick += Time.deltaTime;
            chaseTick += Time.deltaTime;
        }
    }

    void targetCheckUpdate()
    {
            // Chasing is handled by ChaseUpdate, so the arrival, shortcut and lost-sight checks
            // are skipped while chasing.
            if (locoMotionState != "Chasing")
            {
                ArrivedToCurrentTargetCheck();
                Pathfindingshortcut();
                TargetLostCheck();
                targetCheckTick = 0f;
            }
        
    }

    void Pathfindingshortcut()
    {
        //if the pathlist is long, then find a shortcut.
        if (currentPath.currentPathList.Count > 2 &&
            aiHelper.IsVisible(gameObject.transform.position, currentPath.getNextNodeCoordinates()) == true)
        {
            // Skips ahead instead of walking to the current node when more than two nodes remain
            // and the point from getNextNodeCoordinates is in line of sight.
            GoToNextTarget();
        }
    }

    void ArrivedToCurrentTargetCheck()
    {
        // Within 3 units, an ActionNode is interacted with. Reaching the final node clears the
        // path before GoToNextTarget, which goes idle and fires the callback when the path reports
        // empty. Any other node just advances.
        if (Vector3.Distance(gameObject.transform.position, currentTarget) < 3f)
        {
            if (currentPath.currentPathNode.transform.name == "ActionNode")
            {
                Interact();
            }
            else if (currentPath.LastNode.transform.position == this.currentTarget)
            {
                currentPath.clearCurrentPath();
                GoToNextTarget();
            }
            else
            {
                GoToNextTarget();
            }

        }
    }

    void TargetLostCheck()
    {
        // When the current target point is out of sight, the route is re-planned from here toward
        // the path's last node, or toward the first remaining node when that one is the last.
        if (aiHelper.IsVisible(gameObject.transform.position, currentTarget) == false)
        {
            //if the path is empty, then we should be able to just go to the target.
            if (currentPath.isEmpty)
            {
                GoToNextTarget();
            }
            else if (currentPath.currentPathList.Count == 0)
            {
                GoToInternal(currentPath.LastNode.transform.position);
            }
            else if (currentPath.currentPathList[0].transform.position == currentPath.LastNode.transform.position)
            {
                GoToInternal(currentPath.currentPathList[0]);
            }
            else
            {
                GoToInternal(currentPath.LastNode.transform.position);
            }
        }
    }

    void GoToInternal(GameObject targetLocation)
    {
        if (locoMotionState != "stop")
        {
            hasTarget = true;
            // A visible target is stored as a one-point path and walked to directly; otherwise a
            // node path is requested and the AI heads for its first node, then tries a shortcut at
            // once.
            if (aiHelper.IsVisible(gameObject.transform.position, targetLocation.transform.position) == true)
            {
                //then the ai might as well just go to the target..
                currentPath.storePath(targetLocation);
                currentTarget = targetLocation.transform.position;
            }
            else
            {
                //then go to the target
                List<GameObject> pathNodes = PathSystem.Pathsystem.GetPath(nodeArray, gameObject.transform.position, targetLocation);

                if (pathNodes == null)
                {
                    GoToIdle();
                    return;
                }

                currentPath.storePath(pathNodes, targetLocation);
                currentTarget = currentPath.getNextPathNode().transform.position;
                Pathfindingshortcut();
            }
        }
    }

    void GoToInternal(Vector3 targetLocation)
    {
        if (locoMotionState != "stop")
        {
            hasTarget = true;
            if (aiHelper.IsVisible(gameObject.transform.position, targetLocation) == true)
            {
                //then the ai might as well just go to the target..
                currentPath.storePath(targetLocation);
                currentTarget = targetLocation;
            }
            else
            {
                //then go to the target
                List<GameObject> pathNodes = PathSystem.Pathsystem.GetPath(nodeArray, gameObject.transform.position, targetLocation);

                if (pathNodes == null)
                {
                    GoToIdle();
                    return;
                }

                currentPath.storePath(pathNodes, targetLocation);
                currentTarget = currentPath.getNextPathNode().transform.position;
                Pathfindingshortcut();
            }
        }
    }

    void ChaseUpdate()
    {
        //check if the target being chased is visible..
        //if it's visible, then use it as a target, otherwise path towards it.
        if (aiHelper.IsVisible(this.gameObject, chaseTarget) == true)
        {
            // A visible target is steered at directly with no path, while an unseen one is
            // re-pathed to its current position; GoToInternal does not change locoMotionState, so
            // it stays Chasing.
            currentTarget = chaseTarget.transform.position;
        }
        else
        {
            GoToInternal(chaseTarget.transform.position);
        } 
    }

    void Interact()
    {
        // The path is cleared before the message when this is the final node, and the node
        // receives this AI's game object as the Interact argument.
        if(currentPath.currentPathNode == currentPath.LastNode)
        {
            currentPath.clearCurrentPath();
        }

        currentPath.currentPathNode.SendMessage("Interact", this.gameObject);
    }

    public void Chase(GameObject Target)
    {
        chaseTarget = Target;
        // Setting Chasing before GoToInternal makes GoToNextTarget return early, so reaching path
        // nodes never idles a chasing AI.
        locoMotionState = "Chasing";
        currentTarget = chaseTarget.transform.position;
        GoToInternal(chaseTarget);
    }

    public void GoTo(GameObject targetLocation, reachedDestinationCallback _callback)
    {
        // The callback is stored even when the AI is stopped; the overloads without a callback
        // leave any earlier one in place, to fire on the next arrival.
        destinationReachedCallback = _callback;
        if (locoMotionState != "stop")
        {
            locoMotionState = "MovingToTarget";
            GoToInternal(targetLocation);
        }
    }

    public void GoTo(GameObject targetLocation)
    {
        if (locoMotionState != "stop")
        {
            locoMotionState = "MovingToTarget";
            GoToInternal(targetLocation);
        }
    }


    public void GoTo(Vector3 position)
    {
        if (locoMotionState != "stop")
        {
            locoMotionState = "MovingToTarget";
            GoToInternal(position);
        }
    }

    public void GoTo(Vector3 position, reachedDestinationCallback _callback)
    {
        destinationReachedCallback = _callback;
        if (locoMotionState != "stop")
        {
            locoMotionState = "MovingToTarget";
            GoToInternal(position);
        }
    }

    public void GoToIdle()
    {
        locoMotionState = "idle";
        hasTarget = false;
        currentTarget = new Vector3(-99f, -99f, -99f);
    }

    public void GoToNextTarget()
    {
        if(locoMotionState == "Chasing")
        {
            return;
        }
        else if (locoMotionState != "Chasing" && locoMotionState != "Idle" && hasTarget == true &&
            currentPath.isEmpty == false)
        {
            if (currentPath.checkIfNextNodeExists() == true)
            {
                currentTarget = currentPath.getNextPathNode().transform.position;
            }

        }
        else
        {
            GoToIdle();
            if (destinationReachedCallback != null)
            {
                destinationReachedCallback();
            }

            // Clearing after the call makes each callback fire once.
            destinationReachedCallback = null;
        }
    }
}
