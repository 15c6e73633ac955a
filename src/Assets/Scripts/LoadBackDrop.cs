/*
 * Loads the shared "Level_backdrop" scene additively on Awake. It then adds one building-base
 * scene chosen in the inspector. Last, it sets a BaseActor timer with the argument 1 that calls
 * the camera's LevelChangeScreen to let the player continue.
 */
using UnityEngine;

public class LoadBackDrop : BaseActor {
	public enum backdropBuildingBases{
		none,
		Level01 = 1,
		Level02 = 2,
		Level03 = 3,
		Level04 = 4
	};
	public backdropBuildingBases backdropBuildingBasesToLoad;

	internal override void Awake() {
		base.Awake ();
		Application.LoadLevelAdditive("Level_backdrop");
		// With none, only the shared backdrop is loaded; each other value adds exactly one extra
		// scene on top of it.
		switch(backdropBuildingBasesToLoad){
			case backdropBuildingBases.none:
				break;
			case backdropBuildingBases.Level01:
				Application.LoadLevelAdditive("Level_backdrop_level01");
				break;
			case backdropBuildingBases.Level02:
				Application.LoadLevelAdditive("Level_backdrop_level02");
				break;
			case backdropBuildingBases.Level03:
				Application.LoadLevelAdditive("Level_backdrop_level03");
				break;
			case backdropBuildingBases.Level04:
				Application.LoadLevelAdditive("Level_backdrop_level04");
				break;
		}
		print ("Streaming done, player should be able to play soon..");
		// Needs an object named "Main Camera" with a LevelChangeScreen; otherwise this line
		// throws.
		AddTimer(GameObject.Find("Main Camera").GetComponent<LevelChangeScreen>().AllowPlayerToContinueAfterLoad,1,false);
	}
}
