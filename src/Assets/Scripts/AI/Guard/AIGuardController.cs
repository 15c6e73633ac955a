/*
 * Guard AI driven by a string State: seeing the player sets Chasing and focuses the camera on this
 * guard, while hearing or losing the player sets Searching. A repair request also sets Searching
 * and records the node, which is released to another AI as soon as a chase starts. Think runs the
 * per-state logic, knocking down a chased target within 2.35 units and counting boredom while a
 * search has no target, after which it returns to patrol. All movement goes through locomotion.
 */
using UnityEngine;

public class AIGuardController : BaseAIController
{
    private AudioClip knockDown;

    private bool hasKnockedDownTarget;


    internal override void Start()
    {
        base.Start();
        // The AudioSource added here is what the audio property plays in GotoChase and
        // KnockDownTarget.
        this.gameObject.AddComponent<AudioSource>();
        knockDown = Resources.Load("Sound/KnockDown") as AudioClip;
    }

    internal override void Update()
    {
        base.Update();
        // Set by both GotoSearch overloads; one second later the guard is re-sent to
        // currentTarget's position at that moment, so a target that moved during the delay is
        // followed.
        if (gotoLastKnownPosition)
        {
            timeSinceLastSeen += Time.deltaTime;
            if (timeSinceLastSeen > 1f)
            {
                GoToKnownEnemy();
                gotoLastKnownPosition = false;
                timeSinceLastSeen = 0;
            }
        }

    }

    public override void Think()
    {
        base.Think();
        if (State == "Chasing")
        {
            if (Vector3.Distance(this.gameObject.transform.position, currentTarget.transform.position) < 2.35f && hasKnockedDownTarget == false)
            {
                KnockDownTarget();
            }
            if (locomotion.locoMotionState != "Chasing")
            {
                locomotion.locoMotionState = "Chasing";
            }
            bored = 0;
            return;
        }

        if (State == "Searching")
        {
            if (bored > timeBeforeGoingBackToPatrol)
            {
                GoToPatrol();
            }

            // bored grows by one per Think call with no locomotion target; once it exceeds
            // timeBeforeGoingBackToPatrol, the check above sends the guard to patrol on the
            // following call.
            if (locomotion.hasTarget == false)
            {
                bored += 1;
            }
        }

        

    }

   
    void GotoChase(GameObject enemy)
    {
        iconHandler.ShowExclamationmark();
        currentTarget = enemy;
        locomotion.Chase(enemy);
        State = "Chasing";
        NullifyAnySecurityItemsToRepair();

        audio.Play();
    }

    void GoToKnownEnemy()
    {
        locomotion.GoTo(currentTarget.transform.position);
    }

    public void GotoSearch()
    {
        // The State check keeps a guard that is already searching from restarting its boredom
        // count and destination.
        if (State != "Searching")
        {
            bored = 0;
            iconHandler.ShowThreeDots();
            State = "Searching";
            locomotion.GoTo(currentTarget.transform.position);
            gotoLastKnownPosition = true;
        }
    }

    public void GotoSearch(GameObject player)
    {
        if (State != "Searching")
        {
            bored = 0;
            iconHandler.ShowThreeDots();
            State = "Searching";
            currentTarget = player;
            locomotion.GoTo(player.transform.position);
            gotoLastKnownPosition = true;
        }


    }


    public override void GoToSleep()
    {
        base.GoToSleep();
    }

    public void RepairSecurityItem(GameObject repairNode)
    {
        // A sleeping guard ignores repair requests; otherwise the request replaces any current
        // search destination.
        if (State != "Sleeping")
        {
            bored = 0;
            iconHandler.ShowThreeDots();
            State = "Searching";
            currentTarget = repairNode;
            locomotion.GoTo(repairNode);
            securityItemToRepair = repairNode;
        }
    }

    public override void LostEnemy()
    {
        base.LostEnemy();
        if (State != "Searching")
        {
            RemoveFocusOnThisAI();
            GotoSearch();
        }
    }

    public void EnemyPresent(GameObject enemy)
    {
        if (State != "Chasing")
        {
            RemoveFocusOnThisAI();
            GotoSearch(enemy);
        }
    }

    public override void SeeEnemy(GameObject enemy)
    {
        base.SeeEnemy(enemy);
        if (State != "Chasing")
        {
            MakeCameraFocusOnThisAI();
            GotoChase(enemy);
        }
    }

    internal virtual void KnockDownTarget()
    {
        // Assumes currentTarget carries a PlayerController. hasKnockedDownTarget is private and
        // never cleared in this class, so a guard knocks down a target at most once.
        if (this.currentTarget.GetComponent<PlayerController>().isKnockedDown == false)
        {
            this.audio.clip = knockDown;
            this.audio.Play();
            hasKnockedDownTarget = true;
            this.currentTarget.GetComponent<PlayerController>().KnockDown();
            worldentity.PlayerLost();
        }
    }

    internal override void RemoveFocus()
    {
        base.RemoveFocus();
        seeEnemy = false;
        RemoveFocusOnThisAI();
    }

    internal void MakeCameraFocusOnThisAI()
    {
        cameraFocalPoint.AddMeToFocus(this.gameObject);
    }

    internal void RemoveFocusOnThisAI()
    {
        cameraFocalPoint.RemoveMeFromFocus(this.gameObject);
    }

    internal void NullifyAnySecurityItemsToRepair()
    {
        if (securityItemToRepair != null)
        {
            securityItemToRepair.GetComponent<ActionNode_SecurityItem>().NotifyClosestRepairAI();
            securityItemToRepair = null;
        }
    }
}
