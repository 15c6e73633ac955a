/*
 * Repair AI with one extra state: a repair request resets boredom and walks to the node, and once
 * boredom exceeds the threshold it returns to patrol.
 */
using UnityEngine;

public class AIRepairController : BaseAIController
{
    public override void Think()
    {
        base.Think();
        if (State == "GoingToRepair")
        {

            if (bored > timeBeforeGoingBackToPatrol)
            {
                GoToPatrol();
            }
        }
    }

    public void RepairSecurityItem(GameObject repairNode)
    {
        bored = 0;
        State = "GoingToRepair";
        locomotion.GoTo(repairNode);
    }
}
