/*
 * Once activated, this node picks the nearest idle or patrolling guard and has it stand here for
 * the interaction time. It then repairs the object and releases the guard. SetActive starts a
 * delayed search, Update retries that search and counts repair time, and Interact accepts or
 * redirects arriving guards. The chosen guard, its Locomotion and the timer live in shared fields
 * that HaltInteraction clears.
 */
using UnityEngine;

public class ActionNode_SecurityItem : PathNode {
	public GameObject forceLinkedObject;
	public bool isActive;
	/// <summary>
	/// Filled once in Start from the Guard tag, so guards created after that are never considered.
	/// </summary>
	GameObject[] repairAIsInWorld;
	GameObject repairAICandidate;
	internal Locomotion locomotionSystem;
	internal GameObject aiInteractor;
	internal bool shouldDoInteractTick;
	public bool hasFoundCandidate;
	internal float interactTick;
	float notifyClosestRepairAITick;
	internal float interacitonTime = 25.0f;

	new void Start () {
		repairAIsInWorld = GameObject.FindGameObjectsWithTag("Guard");	
	}
	
	internal override void Awake(){
		base.Awake();
		if(forceLinkedObject!=null){
			// Adds the linked object as a neighbour of this node so the pathfinder can step to it
			// from here; CalculatePaths later replaces this list and drops it.
			visibleObjects.Add(forceLinkedObject);
		}

	}

	internal override void Update () {
		base.Update();
		if(shouldDoInteractTick){
			// After more than interacitonTime (25 s by default) of accumulated frame time, the
			// repair fires before the guard is released and sent back to idle.
			if(interactTick > interacitonTime ){
				Repair();
				shouldDoInteractTick = false;
				interactTick = 0f;
				SetAiToMoveAlong();
			}
			interactTick += Time.deltaTime;
		}
		if(isActive){
			// Retries the search every 15 s while active and no guard has been chosen yet.
			if(notifyClosestRepairAITick > 15f && !hasFoundCandidate){
				NotifyClosestRepairAIInternal();
				notifyClosestRepairAITick = 0.0f;
			}
			notifyClosestRepairAITick += Time.deltaTime;
		}
	}


	public virtual void Interact(GameObject interactor){
		if(!shouldDoInteractTick){ // keep the guard that is repairing until it is done
			locomotionSystem = interactor.GetComponent<Locomotion>();
			aiInteractor = interactor;
		}

		// Only the guard picked by the search starts repairing, and only when no repair is already
		// running; any other arriving guard is sent to its next target.
		if(interactor == repairAICandidate &&  !shouldDoInteractTick){
			if(isActive){
				SetAIInRepairState(aiInteractor);
				shouldDoInteractTick = true;
			}else{
				locomotionSystem.GoToNextTarget();
			}
		}else{
			interactor.GetComponent<Locomotion>().GoToNextTarget();
		}

	}

	internal virtual void SetAIInRepairState(GameObject aiInteractor){
		locomotionSystem.locoMotionState = "interacting";
		aiInteractor.GetComponent<Iconhandler>().ShowRepair();
		aiInteractor.GetComponent<AISenses>().isBlind = true;
		aiInteractor.GetComponent<AIGuardController>().objectWhichIsBeingInteractedWith = this.gameObject;
		aiInteractor.GetComponent<AIGuardController>().State = "Interacting";
		aiInteractor.GetComponent<Pawn>().StartLerpTowardsPosition(this.gameObject.transform.position, this.gameObject.transform.right);
	}

	private void SetAiToMoveAlong(){
		aiInteractor.GetComponent<Iconhandler>().hideAllIcons();
		aiInteractor.GetComponent<AISenses>().isBlind = false;
		aiInteractor.GetComponent<AIGuardController>().GoToIdle();
		aiInteractor.GetComponent<AIGuardController>().securityItemToRepair = null;
		repairAICandidate = null;
		aiInteractor.GetComponent<Pawn>().StopLerpTowardsPosition();
	}
	 
	private void NotifyClosestRepairAIInternal(){
		float lowestDistance = Mathf.Infinity;
		hasFoundCandidate = false;
		foreach(GameObject repairAI in repairAIsInWorld){
			float distance = Vector3.Distance(this.gameObject.transform.position, repairAI.transform.position);
			// Because && binds tighter than ||, a guard qualifies when it is closer than the best
			// so far, is in state Idle or Patrolling, and is not the guard last interacting here;
			// e.g. guards at 10 (Patrolling), 4 (another state) and 6 (Idle) yield the one at 6.
			if(distance < lowestDistance && repairAI.GetComponent<AIGuardController>().State == "Idle" && repairAI != aiInteractor || distance < lowestDistance && repairAI.GetComponent<AIGuardController>().State == "Patrolling" && repairAI != aiInteractor){
				lowestDistance = distance;
				repairAICandidate = repairAI;
				hasFoundCandidate = true;
			}
		}
		if(hasFoundCandidate){
			repairAICandidate.GetComponent<AIGuardController>().RepairSecurityItem(this.gameObject);
		}
	}

	public void NotifyClosestRepairAI(){
		AddTimer(NotifyClosestRepairAIInternal , 5f, false);
	}

	public virtual void HaltInteraction() {
		interactTick = 0.0f;
		shouldDoInteractTick = false;
		hasFoundCandidate = false;
		aiInteractor = null;
	}

	public void Repair(){
		// Broadcasts to every object under this transform's root, then deactivates so Update stops
		// searching for a guard.
		gameObject.transform.root.BroadcastMessage("Enable_Trigger");
		gameObject.transform.root.BroadcastMessage("SetOriginalColor");
		SetInActive();
	}


	public void SetInActive(){
		isActive = false;
	}

	public virtual void SetActive(){
		isActive = true;
		NotifyClosestRepairAI ();
	}

	internal override void OnDrawGizmos (){
		if(shouldDrawPathLines){
			if(visibleObjects.Count>0){
				foreach (GameObject node in visibleObjects) {
					Debug.DrawLine(this.gameObject.transform.position, node.transform.position, Color.grey);
				}
			}	if(forceLinkedObject != null){
				Debug.DrawLine(this.gameObject.transform.position, forceLinkedObject.transform.position);
			}
			
		}
		
		Gizmos.DrawIcon(transform.position, "ActionNode.png");
	}

}
