using UnityEngine;

/// <summary>
/// Path node that stops an AI to open a Door. While active it adds FWeightAdd to the path cost, so
/// routes through it are taken only when they are much shorter.
/// </summary>
public class ActionNode : PathNode {
    public bool isActive = true; // Determining if action node could get chosen as closest linked node for an AI
    public float FWeightAdd = 100; // The weightAdd when the Node is activated
    public float interacitonTime = 3.0f; // The time the AI stay at this node before continuing on the path.
    public GameObject forceLinkedObject; // A gameObject that is always added to the node's linked objects
    public bool openForward; // Backwards comapttiblity: Determining if the door opens forwards or backwards
    public GameObject Door; // Path node element. The Door GameObject this Node will interact with
    private Locomotion locomotionSystem; // The locomotionsystem of the object this action node interacts with
    private GameObject aiInteractor; // The gameObject of the AI interacting with the node 
    private string previousLocomotionState; // Store the previous loco-motionstate, to reset it after interaction
    private bool shouldDoInteractTick; // Determine if the interaction Tick should be done
    private float interactTick; // A tick determining when the interaction sequence is over.
	
	internal override void Awake()
    {
        pathNodeArray = GameObject.FindGameObjectsWithTag("PathNode");
		visibleObjects = new System.Collections.Generic.List<UnityEngine.GameObject>();	
		updateVisibleObjects();
		// forceLinkedObject is appended after cleaning, so it stays linked even when it is not
		// among the visible nodes.
		visibleObjects = cleanVisibleObjects();
        if(forceLinkedObject != null)
        {
            visibleObjects.Add(forceLinkedObject); // Add the gameObject to the Actionnodes linked paths
            
        }
    }

    internal override void Update()
    {
        if(shouldDoInteractTick)
        {
            // interactTick grows by frame time; once it passes interacitonTime (3 s by default)
            // the door opens and the AI gets back the locomotion state saved in Interact.
            if(interactTick > interacitonTime)
            {
                OpenDoor();
                shouldDoInteractTick = false;
                interactTick = 0;
                locomotionSystem.locoMotionState = previousLocomotionState;

            }
            interactTick += Time.deltaTime;
        }

    }
    public void Interact(GameObject interactor)
    {
        locomotionSystem = interactor.GetComponent<Locomotion>();
        aiInteractor = interactor;
        // An inactive node does not hold the AI: the door opens at once and the AI moves on to its
        // next target.
        if(isActive)
        {
            previousLocomotionState = locomotionSystem.locoMotionState;
            locomotionSystem.locoMotionState = "interacting";
            shouldDoInteractTick = true;
            interactor.GetComponent<Iconhandler>().ShowUnlock();
        }
        else
        {
            OpenDoor();
            locomotionSystem.GoToNextTarget();
        }
    }

    /// <summary>
    /// F = H + G, plus FWeightAdd while active. With H = 10 and G = 5, F is 115 while active and 15
    /// once inactive.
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

    /// <summary>
    /// Uses aiInteractor, so Interact must have run first.
    /// </summary>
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

        // Deactivating drops the extra path weight and lets later AIs pass without waiting.
        SetInActive();
        aiInteractor.GetComponent<Iconhandler>().hideAllIcons();
            
    }
    
	internal override void OnDrawGizmos()
	{
		if(visibleObjects.Count >0){	
			foreach(GameObject Go in visibleObjects){		
				Debug.DrawLine(this.gameObject.transform.position , Go.transform.position);
			}
		}	
		Gizmos.DrawIcon(transform.position, "ActionNode.png");
	}
    
    public void SetInActive()
    {
        isActive = false;
    }

    public void SetActive()
    {
        isActive = true;

    }

}
