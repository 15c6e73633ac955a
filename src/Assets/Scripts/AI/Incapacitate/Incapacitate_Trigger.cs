/*
 * Interaction trigger that knocks out the object at the root of its hierarchy: a player
 * interaction plays a knock-down sound, sends GoToSleep to the root, stops its pawn's movement and
 * disables the trigger, and a one-shot timer after sleepTime seconds sends WakeUp and re-enables
 * it.
 */
using UnityEngine;

public class Incapacitate_Trigger : PlayerInteractionTrigger {
    
    internal override void Awake()
    {
        base.Awake();
        this.gameObject.AddComponent<AudioSource>();
    }

    private float sleepTime = 30f;

    private float tick;
    private Color OriginalColor;
    private AudioClip knockDown;

    public override void OnStart()
    {
        base.OnStart();
        costToInteract = 1000f;

        knockDown = Resources.Load("Sound/KnockDown") as AudioClip;
    }

    public override void PlayerInteract(GameObject player)
    {
        // While the trigger is off, between knock-out and wake-up, further interactions are
        // ignored.
        if (this.interactiontriggerIsOn)
        {
            base.PlayerInteract(player);
            audio.loop = false;

            audio.clip = knockDown;
            audio.Play();

            this.gameObject.transform.root.SendMessage("GoToSleep");
            this.gameObject.transform.root.GetComponent<Pawn>().StopLerpTowardsPosition();
            SetOriginalColor();
            this.AddTimer(WakeUp, sleepTime, false);
            DisableTrigger();
        }
    }


    void DisableTrigger()
    {
        this.interactiontriggerIsOn = false;
    }

    private void EnableTrigger()
    {
        this.interactiontriggerIsOn = true;
    }

    private void WakeUp()
    {
        this.gameObject.transform.root.SendMessage("WakeUp");
        EnableTrigger();
    }
}
