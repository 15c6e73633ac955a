using UnityEngine;

/// <summary>
/// Door variant of the action node. It is active while the door is locked, and an AI only repairs
/// it when forceLinkedObject lies on that AI's current path.
/// </summary>
public class ActionNode_Door : ActionNode_SecurityItem 
{
    public bool openForward; //Store a bool determining weither the door opens forward or backwards
    public GameObject Door; // Path node element. The Door GameObject this Node will interact with
    private string previousLocomotionState, previousAIControllerState; // Store the locomotionstate. For setting it back to normal after interaction
    private float FWeightAdd = 50; // Added to the f costs. Since we want the ai's to prioratize other routes

    internal override void Awake()
    {
        interacitonTime = 10.0f;
        // Active state follows the door's lock, so an unlocked door starts inactive and adds no
        // path weight.
        isActive = Door.GetComponent<Door>().isLocked;

        if(forceLinkedObject != null)
        {
            visibleObjects.Add(forceLinkedObject); // Add the gameObject to the Actionnodes linked paths
			
        }

    }
    internal override void Update()
    {
        if(shouldDoInteractTick)
        {
            // Reset interaction and continue running path
            if(interactTick > interacitonTime)
            {
                OpenDoor();
                shouldDoInteractTick = false;
                interactTick = 0;
                SetAiToMoveAlong();
            }
            interactTick += Time.deltaTime; // Update time ticker
        }
    }

    public override void Interact(GameObject interactor)
    {
        // While a repair is running, the first AI stays recorded. A second arrival then cannot
        // replace the AI whose states get restored.
        if(!shouldDoInteractTick) // Keep the AI that is unlocking the door until it is done
        {
            locomotionSystem = interactor.GetComponent<Locomotion>();
            aiInteractor = interactor;
        }

        // Check if the Ai has linked the securityItem to the path it currently walks. If he has the ai need to repair it. If not it can walk of to its next path.
        CurrentPath aiPath = interactor.GetComponent<Locomotion>().GetCurrentPath();
        // Three cases: linked and locked means repair or wait; linked and unlocked means open and
        // pass; not linked means just pass.
        if(aiPath.DoesThisNodeExistInThisPathList(forceLinkedObject) && isActive) // if the node is active and linked to the ai's path, the ai sit down and wait untill the door is fixed
        {  
            if(!shouldDoInteractTick)
            {
                 SetAIInRepairState(aiInteractor);
                 shouldDoInteractTick = true;
            }
            else
            {
                // A second AI arriving during a repair waits 8 seconds.
                interactor.GetComponent<BaseAIController>().GoToWait(8f);
            }
        }
        else if(aiPath.DoesThisNodeExistInThisPathList(forceLinkedObject) && !isActive) // if the node is linked to the ai's path but it is inactive, the ai can continue its path
        {

            OpenDoor();
            interactor.GetComponent<Locomotion>().GoToNextTarget();
            interactor.GetComponent<Pawn>().StopLerpTowardsPosition();
        }
        else
        {
            interactor.GetComponent<Locomotion>().GoToNextTarget();  // if the node is not linked to the ai's path, the ai can continue its path
            interactor.GetComponent<Pawn>().StopLerpTowardsPosition();            
        }
    }

    /// <summary>
    /// Saves the locomotion and controller states before overwriting them. SetAiToMoveAlong
    /// restores them, so the save must come first.
    /// </summary>
    internal override void SetAIInRepairState(GameObject aiInteractor)
    {
        previousLocomotionState = locomotionSystem.locoMotionState; 
        locomotionSystem.locoMotionState = "interacting"; 
        aiInteractor.GetComponent<Iconhandler>().ShowUnlock();
        // The AI is blind for the whole repair.
        aiInteractor.GetComponent<AISenses>().isBlind = true;
        aiInteractor.GetComponent<BaseAIController>().objectWhichIsBeingInteractedWith = this.gameObject;
        previousAIControllerState = aiInteractor.GetComponent<AIGuardController>().State;
        aiInteractor.GetComponent<AIGuardController>().State = "Interacting";

        // Moves the AI onto the node, facing along the node's right axis.
        aiInteractor.GetComponent<Pawn>().StartLerpTowardsPosition(this.gameObject.transform.position,this.gameObject.transform.right);
    }

    private void SetAiToMoveAlong()
    {
        aiInteractor.GetComponent<Iconhandler>().hideAllIcons();
        aiInteractor.GetComponent<AISenses>().isBlind = false;
        locomotionSystem.locoMotionState = previousLocomotionState;
        aiInteractor.GetComponent<AIGuardController>().State = previousAIControllerState;
        aiInteractor.GetComponent<Pawn>().StopLerpTowardsPosition();
        locomotionSystem.GoToNextTarget();
    }

    /// <summary>
    /// Only clears the timer and the interactor. The states saved in SetAIInRepairState are not
    /// restored here.
    /// </summary>
    public override void HaltInteraction()
    {
        interactTick = 0;
        shouldDoInteractTick = false;
        aiInteractor = null;
    }

    /// <summary>
    /// Same cost rule as the base node, with a weight of 50: H = 10 and G = 5 give 65 while active
    /// and 15 once inactive.
    /// </summary>
    public override void CalculateF(UnityEngine.GameObject end)
	{			
		H = Vector3.Distance(this.gameObject.transform.position, end.transform.position);
        if(isActive)
        {
		    F = H + G + FWeightAdd;
        }
        else
        {
            F = H + G;
        }
	}

    public override void SetActive()
    {
        isActive = true;
    }

   public void OpenDoor()
    {
        if(openForward)
        {
            Door.GetComponent<Door>().Unlock();
            Door.GetComponent<Door>().OpenForward();
        }
        else
        {
            Door.GetComponent<Door>().Unlock();
            Door.GetComponent<Door>().OpenBackward();

        }

        // BroadcastMessage reaches the parent and all of its children, so every node under the
        // same parent calls SetInActive.
        gameObject.transform.parent.BroadcastMessage("SetInActive");
        // The parent needs a child named "Trigger01" with a DoorTrigger component.
        gameObject.transform.parent.transform.FindChild("Trigger01").GetComponent<DoorTrigger>().SetOriginalColor();
        aiInteractor.GetComponent<Iconhandler>();
            
    }
}
