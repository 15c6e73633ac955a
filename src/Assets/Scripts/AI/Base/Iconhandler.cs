/*
 * Manages the icons floating above a guard, keeping at most one of them visible at a time. While
 * the guard is Idle or Patrolling with no icon up, it fades a red exclamation mark in as player 1
 * approaches the edge of the guard's vision. The fade runs on a repeating 0.05-second timer and
 * reads the guard's state and its senses' view limits.
 */
using UnityEngine;

public class Iconhandler : BaseActor
{
    public GameObject exclamationmark;
    public GameObject threeDots;
    public GameObject unlock;
    public GameObject repair;
    bool isShowingAnIcon;
    BaseAIController aiController;
    Color exclamationMarkOriginalColor;

    GameObject player;
    AISenses aiSenses;
    float aiViewDistance;

    // Use this for initialization
    void Start()
    {
        hideAllIcons();
        aiController = this.GetComponent<BaseAIController>();

        //Set color and store original color.
        exclamationmark.renderer.material.SetColor("_Color", Color.red);
        // Read after setting red, so the stored original color is red at full alpha.
        exclamationMarkOriginalColor = exclamationmark.renderer.material.color;

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        aiSenses = gameObject.GetComponent<AISenses>();
        foreach(GameObject player in players)
        {
            if(player.GetComponent<PlayerController>().player1)
            {
                this.player = player;
            }
        }
        AddTimer(DrawAttentionMeterOnGuard, 0.05f, true);
        // Copied once here, so later changes to the senses' view distance do not affect the meter.
        aiViewDistance = aiSenses.viewdistance;

    }

    void DrawAttentionMeterOnGuard()
    {
        // && binds tighter than ||, so this reads as Idle without an icon, or Patrolling without
        // an icon.
        if (aiController.State == "Idle" && isShowingAnIcon == false || aiController.State == "Patrolling" && isShowingAnIcon == false)
        {
            //if visible, then draw attention meter from red to transparent.
            //if is outside the vision, then set alpha to 0;
            float distance = Vector3.Distance(aiSenses.transform.root.position, player.transform.position);
            // The meter covers a band just outside real vision: up to 30 degrees wider than the
            // senses' view angle, and between one and two view distances away.
            if (AiHelper.aiHelper.IsVisible(aiSenses.transform.root.position, player.transform.position) == true
                 && Vector3.Angle(aiSenses.transform.root.forward, player.transform.position - aiSenses.transform.position) < aiSenses.viewangle + 30f
                 && distance > aiViewDistance && distance < aiViewDistance * 2f)
            {
                //calculate the distance from starting distance and max distance
                    float ratio = (distance - aiViewDistance) / aiViewDistance;
                    // With view distance 10 and the player at 15, the ratio is 0.5 before and
                    // after this flip, giving alpha 0.25; nearer the inner edge the alpha
                    // approaches 0.5, and nearer the outer edge it approaches 0.
                    ratio = 1.0f - ratio;
                    exclamationmark.renderer.enabled = true;
                    Color fadedColor = exclamationMarkOriginalColor;
                    fadedColor.a = ratio * 0.5f;
                    exclamationmark.renderer.material.SetColor("_Color", fadedColor);
                    print(ratio);
            }
            else
            {
                exclamationmark.renderer.enabled = false;
            }
        }
    }

    public void ShowExclamationmark()
    {
        hideAllIcons();
        isShowingAnIcon = true;
        exclamationmark.renderer.enabled = true;
        // Resets the full color, since the meter may have left a faded alpha on the material.
        exclamationmark.renderer.material.SetColor("_Color", exclamationMarkOriginalColor);
    }

    public void ShowUnlock()
    {
        hideAllIcons();
        isShowingAnIcon = true;
        unlock.renderer.enabled = true;
    }

    public void ShowThreeDots()
    {
        hideAllIcons();
        isShowingAnIcon = true;
        threeDots.renderer.enabled = true;
    }

    public void ShowRepair()
    {
        hideAllIcons();
        isShowingAnIcon = true;
        repair.renderer.enabled = true;
    }

    public void hideAllIcons()
    {
        exclamationmark.renderer.enabled = false;
        repair.renderer.enabled = false;
        threeDots.renderer.enabled = false;
        unlock.renderer.enabled = false;
        // Clearing the flag lets the attention meter draw again on its next tick.
        isShowingAnIcon = false;
    }
}
