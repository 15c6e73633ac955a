/*
 * Base for a breakable security device. Enabling or disabling plays a sound and writes "enabled"
 * or "disabled" to SaveSystem, keyed by the object's world position. On Start a saved "disabled"
 * value sends Disable_Trigger up the hierarchy, so a parent trigger turns the item off again.
 */
using UnityEngine;

public class SecurityItem : MonoBehaviour {
	/// <summary>
	/// Static, so every instance shares it, and each Start overwrites it.
	/// </summary>
	public static Worldentity worldEntity;
	private AudioClip itemBreak;
	private AudioClip itemRepair;
	public bool isEnabled = true;
	public float heatToAdd = 8;

	void Start () {
		worldEntity = GameObject.Find("WorldEntities").GetComponent<Worldentity>();
		// EnableItem and DisableItem play through this AudioSource, so they fail if called before
		// Start adds it.
		gameObject.AddComponent<AudioSource>();
		itemBreak = Resources.Load("Sound/BreakItem") as AudioClip;
		itemRepair = Resources.Load("Sound/repairItem") as AudioClip;
		LoadObjectState();

	}
	
	public virtual void Awake(){

	}	

	public virtual void EnableItem(){
		audio.clip = itemRepair;
		audio.Play();
		isEnabled = true;
		SaveObjectState(isEnabled);
	}

	public virtual void DisableItem(){
		audio.clip = itemBreak;
		audio.Play();
		isEnabled = false;
		SaveObjectState(isEnabled);
	}

	private void LoadObjectState(){
		// Items at the same position share one save entry.
		if(SaveSystem.Instance.HasSavedState(gameObject.transform.position)){
			if(SaveSystem.Instance.LoadState(gameObject.transform.position) == "disabled"){
				SendMessageUpwards("Disable_Trigger");
			}
		}
	}

	private void SaveObjectState(bool enabled){
		if(enabled){
			SaveSystem.Instance.SaveState(gameObject.transform.position, "enabled");
		} else {
			SaveSystem.Instance.SaveState(gameObject.transform.position, "disabled");
		}
	}
}
