/*
 * Register ties each level name and prefab name to a builder that Host runs on demand. The
 * builders use small helpers: Obj creates a named, tagged, optionally parented object at height 1;
 * Box, Paint and Trigger add colliders, renderers and interaction triggers. Larger helpers
 * assemble guards, valuables, cameras, alarms, motion detectors and doors from these. The gameplay
 * levels call Common for the objects every scene shares. Level01 places its path nodes and walls
 * first and calls BakePaths last, so every object tagged PathNode already exists when paths are
 * computed.
 */
using UnityEngine;

// The scenes and prefabs that Unity's editor would have saved, built in code: each builder creates
// the objects, sets the inspector fields, then bakes the path graph as the editor does.
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterLevel("Menu", Menu);
		Host.RegisterLevel("Level01", Level01);
		Host.RegisterLevel("Level_prison", Prison);
		Host.RegisterLevel("Level02", Level02);
		// The two backdrop levels hold only one empty named object each.
		Host.RegisterLevel("Level_backdrop", () => new GameObject("Backdrop"));
		Host.RegisterLevel("Level_backdrop_level01", () => new GameObject("Backdrop_Level01"));
		Host.RegisterPrefab("costTipIndicator", CostTipIndicator);
		// The Agent prefab is a guard at the origin with an empty patrol path. It gets no
		// knock-out trigger, because its controller type is not AIGuardController.
		Host.RegisterPrefab("Agent", () => Guard<AIAgentController>("Agent", 0, 0));
	}

	public static GameObject Obj(string name, float x, float z, GameObject parent = null, string tag = "Untagged")
	{
		GameObject g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		// The position is always set in world space at height 1, even for a child, so callers pass
		// the parent's x and z again. Callers that need another height overwrite the position
		// afterwards, as Wall and the camera's Eye do.
		g.transform.position = new Vector3(x, 1, z);
		return g;
	}

	public static BoxCollider Box(GameObject g, float sizeX, float sizeY, float sizeZ, bool trigger)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(sizeX, sizeY, sizeZ);
		box.isTrigger = trigger;
		return box;
	}

	public static GameObject Paint(GameObject g, string texture = null)
	{
		// With no texture path, the renderer's material is given a null main texture.
		g.AddComponent<MeshRenderer>().material.mainTexture = Tex(texture);
		return g;
	}

	/// <summary>
	/// A null path returns null without loading anything, and a loaded asset that is not a
	/// Texture2D also becomes null through the "as" cast.
	/// </summary>
	public static Texture2D Tex(string path) => path == null ? null : Resources.Load(path) as Texture2D;

	public static GameObject Wall(float x, float z, float sizeX, float sizeZ)
	{
		GameObject wall = Obj("Wall", x, z);
		// Raising the centre to 1.5 with a box 3 high makes the wall span heights 0 to 3.
		wall.transform.position = new Vector3(x, 1.5f, z);
		Box(wall, sizeX, 3, sizeZ, false);
		return Paint(wall);
	}

	public static GameObject Node(float x, float z)
	{
		GameObject node = Obj("PathNode", x, z, null, "PathNode");
		node.AddComponent<PathNode>();
		return node;
	}

	public static void BakePaths()
	{
		// Only objects tagged PathNode are visited, so this must run after every node, wall and
		// action node of the scene has been created.
		foreach (GameObject node in GameObject.FindGameObjectsWithTag("PathNode")) node.GetComponent<PathNode>().CalculatePaths();
	}

	// What every scene holds: the world, the camera with its screens, the camera's interest, the player, the agent's spawn point.
	public static GameObject Common(float playerX, float playerZ, bool menu)
	{
		GameObject world = Obj("WorldEntities", 0, 0);
		world.AddComponent<AudioSource>();
		world.AddComponent<Worldentity>();
		world.AddComponent<ZoneSystem>();

		GameObject camera = Obj("Main Camera", playerX, playerZ);
		camera.AddComponent<AudioSource>();
		camera.AddComponent<WorldCamera>();
		LevelChangeScreen screen = camera.AddComponent<LevelChangeScreen>();
		screen.levelLoadScreenTextureUp = Tex("GUI/LevelUp");
		screen.levelLoadScreenTextureDown = Tex("GUI/LevelDown");
		screen.playerImprisonedTexture = Tex("GUI/Imprisoned");
		screen.playerWonScrenTexture = Tex("GUI/YouWon");
		screen.background = Tex("GUI/LoadingBackground");
		// The menu scene gets MainMenu and its button textures; every other scene gets GUIborders
		// with the heat bar and score background.
		if (menu)
		{
			MainMenu mainMenu = camera.AddComponent<MainMenu>();
			mainMenu.background = Tex("GUI/MenuBackground");
			mainMenu.menuscreen_Background = Tex("GUI/MenuScreen");
			mainMenu.singleplayerButton = Tex("GUI/SinglePlayerButton");
			mainMenu.singlePlayerButton_hover = Tex("GUI/SinglePlayerButton_hover");
			mainMenu.quitButton = Tex("GUI/QuitButton");
			mainMenu.quitButton_hover = Tex("GUI/QuitButton_hover");
			mainMenu.tutorialButton = Tex("GUI/tutorialButton");
			mainMenu.backButton = Tex("GUI/backButton");
			mainMenu.tutorialScreen = Tex("GUI/TutorialScreen");
			Style(mainMenu.styleSinglePlayerButton, "GUI/SinglePlayerButton");
			Style(mainMenu.styleQuitButton, "GUI/QuitButton");
			Style(mainMenu.styleTutorialButton, "GUI/tutorialButton");
			Style(mainMenu.styleBackButton, "GUI/backButton");
		}
		else
		{
			GUIborders borders = camera.AddComponent<GUIborders>();
			borders.aTexture = Tex("GUI/heatbar");
			borders.heatbarbackground = Tex("heatbarbackground");
			borders.scoreBackground = Tex("GUI/scoreBackground");
		}

		// The camera interest and the player both start at the player's coordinates.
		Obj("CameraInterest", playerX, playerZ).AddComponent<WorldCameraInterest>();

		GameObject player = Obj("Player", playerX, playerZ, null, "Player");
		Box(player, 1, 2, 1, false);
		player.AddComponent<Pawn>();
		player.AddComponent<PlayerController>().player1 = true;
		Paint(Obj("InteractionIcon", playerX, playerZ, player)).AddComponent<CharacterInteractionGUI>();

		// The agent spawn point is placed at (18, 14) in every scene, whatever the player's
		// position.
		Obj("SpawnPoint", 18, 14, null, "SpawnPoint").AddComponent<SpawnPoint>().characterToSpawn = Resources.Load("Agent") as GameObject;
		// The player is returned so that a level can attach objects to it, as Level02 does with
		// GoldenCrate.
		return player;
	}

	static void Style(GUIStyle style, string texture)
	{
		style.normal.background = Tex(texture);
		// The hover state uses the texture with "_hover" appended when it loads, and otherwise
		// falls back to the normal texture. For example, "GUI/QuitButton" tries
		// "GUI/QuitButton_hover".
		style.hover.background = Tex(texture + "_hover") ?? Tex(texture);
	}

	static void Spawn(float x, float z, SaveSystem.SpawnState state)
	{
		// Each PlayerSpawn carries one arrival kind from SaveSystem.SpawnState: Up, Down or
		// Prison.
		PlayerSpawn spawn = Obj("PlayerSpawn", x, z).AddComponent<PlayerSpawn>();
		spawn.player1 = true;
		spawn.SpawnState = state;
	}

	// A PlayerInteractionTrigger's object: a trigger box and a renderer that it colours.
	public static T Trigger<T>(GameObject g, float size, float cost) where T : PlayerInteractionTrigger
	{
		// The trigger is a square of the given size and 2 high.
		Box(g, size, 2, size, true);
		// The object is painted only if it has no renderer yet, so an object painted earlier keeps
		// its texture.
		if (g.renderer == null) Paint(g);
		T trigger = g.AddComponent<T>();
		// This default makes the trigger colour its own object. Valuable, Door and Guard point it
		// at another object afterwards.
		trigger.ObjectToChangeColor = g;
		trigger.costToInteract = cost;
		return trigger;
	}

	static void Stairs(float x, float z, bool goingUp, string level)
	{
		GameObject stairs = Obj("Stairs", x, z);
		// Stairs use a trigger of size 3 that costs nothing and shows no cost. A child icon, faded
		// by ElevatorIcon, sits at the same spot.
		Changelevel change = Trigger<Changelevel>(stairs, 3, 0);
		change.showCost = false;
		change.playerGoingUp = goingUp;
		change.nameOfLevel = level;
		stairs.AddComponent<ElevatorIcon>().objectToFade = Paint(Obj("StairsIcon", x, z, stairs));
	}

	static void BackDrop(LoadBackDrop.backdropBuildingBases level)
	{
		Obj("BackDrop", 0, -30).AddComponent<LoadBackDrop>().backdropBuildingBasesToLoad = level;
	}

	static void Menu()
	{
		Common(0, 0, true);
		GameObject change = Obj("ChangeLevel", 0, 40);
		// The menu's level change is a cost-free trigger of size 1 at (0, 40), well away from the
		// player at the origin, and it leads to Level01.
		Changelevel changelevel = Trigger<Changelevel>(change, 1, 0);
		changelevel.isMenu = true;
		changelevel.nameOfLevel = "Level01";
		changelevel.showCost = false;
	}

	static void Level01()
	{
		// The nodes come before the guard so that east and west can be passed in as its patrol
		// path.
		GameObject southEast = Node(18, -14);
		GameObject east = Node(8, 0);
		GameObject west = Node(-8, 0);
		Node(3, -11); Node(-3, -11); Node(3, 11); Node(-3, 11); Node(-16, -14); Node(-16, 12); Node(14.5f, 13);
		Wall(0, 0, 2, 16);
		Wall(10.5f, 8, 5, 0.5f);
		Wall(18, 8, 4, 0.5f);
		Wall(8, 12, 0.5f, 8);
		Wall(14, 16, 12, 0.5f);
		Wall(20, 12, 0.5f, 8);

		// The player starts at (16, -12).
		Common(16, -12, false);
		Spawn(-14, 12, SaveSystem.SpawnState.Up);
		BackDrop(LoadBackDrop.backdropBuildingBases.Level01);
		// Guard01 starts at east (8, 0) and patrols between east and west (-8, 0).
		Guard<AIGuardController>("Guard01", 8, 0, east, west);
		// The two valuables cost 500 and 1500 to steal.
		Valuable(17, -8, 500);
		Valuable(18, 13, 1500);
		Camera(13, -15);
		GameObject alarm = Alarm(-16, -4);
		// The motion detector is wired to the alarm created just above.
		MotionDetector(-8, -12, alarm);
		// The locked door fills the gap between the walls at z = 8. One wall spans x from 8 to 13
		// and the other from 16 to 20, and the door's box spans x from 13 to 16.
		Door(16, 8, true);
		Stairs(-16, 12, true, "Level02");
		// The pedestrian starts at the first point and walks stops along z = -20 from west to
		// east.
		Pedestrian(new Vector3(-18, 1, -20), new Vector3(0, 1, -20), new Vector3(18, 1, -20));
		BakePaths();
	}

	static void Level02()
	{
		GameObject player = Common(0, 0, false);
		// GoldenCrate is a child of the player, so it moves with the player.
		Obj("GoldenCrate", 0, 0, player);
		Spawn(-14, 12, SaveSystem.SpawnState.Down);
		BackDrop(LoadBackDrop.backdropBuildingBases.none);
		Stairs(-16, 12, false, "Level01");
		// The safe's trigger is size 3, costs nothing and shows no cost tip.
		Trigger<SafeTrigger>(Obj("Safe", 10, 0), 3, 0).showCost = false;
		// The exit is a painted trigger box, 3 by 3, at (0, -10), carrying GoldenCrateTrigger.
		GameObject exit = Paint(Obj("Exit", 0, -10));
		Box(exit, 3, 2, 3, true);
		exit.AddComponent<GoldenCrateTrigger>();
	}

	static void Prison()
	{
		Common(0, 0, false);
		Spawn(0, 0, SaveSystem.SpawnState.Prison);
		// From the prison, stairs at (6, 0) lead down to Level01.
		Stairs(6, 0, false, "Level01");
	}

	public static GameObject CostTipIndicator()
	{
		GameObject root = new GameObject("costTipIndicator");
		root.AddComponent<TipCostIndicator>();
		Paint(Obj("Background", 0, 0, root), "GUI/costTipBackground");
		Obj("Cost", 0, 0, root).AddComponent<TextMesh>();
		// localPosition overwrites the world height that Obj set, so the indicator sits 2 above
		// the root.
		Obj("PlayerInteractIndicatorPosition", 0, 1, root).transform.localPosition = new Vector3(0, 2, 0);
		root.transform.position = Vector3.zero;
		return root;
	}

	public static GameObject Guard<T>(string name, float x, float z, params GameObject[] patrolPath) where T : BaseAIController
	{
		// Each guard is painted and tagged Guard. It holds the movement, sensing and path
		// components together with four painted icon children.
		GameObject guard = Paint(Obj(name, x, z, null, "Guard"));
		Box(guard, 1, 2, 1, false);
		guard.AddComponent<Pawn>();
		guard.AddComponent<CurrentPath>();
		guard.AddComponent<Locomotion>();
		guard.AddComponent<AISenses>();
		Iconhandler icons = guard.AddComponent<Iconhandler>();
		icons.exclamationmark = Paint(Obj("Exclamationmark", x, z, guard));
		icons.threeDots = Paint(Obj("ThreeDots", x, z, guard));
		icons.unlock = Paint(Obj("Unlock", x, z, guard));
		icons.repair = Paint(Obj("Repair", x, z, guard));
		// The patrol path is appended to the controller's list, and an empty params array appends
		// nothing.
		guard.AddComponent<T>().patrolPath.AddRange(patrolPath);
		// Only AIGuardController guards get a knock-out trigger: size 3, costing 1000, and
		// colouring the guard itself.
		if (typeof(T) == typeof(AIGuardController)) Trigger<Incapacitate_Trigger>(Obj("KnockOutTrigger", x, z, guard), 3, 1000).ObjectToChangeColor = guard;
		return guard;
	}

	public static GameObject Valuable(float x, float z, float value)
	{
		GameObject valuable = Paint(Obj("Valuable", x, z));
		// The valuable's own trigger box is 10 by 10. The steal trigger inside it is size 5, costs
		// the valuable's value and takes 2 seconds. Its interact point lies 2 units south.
		Box(valuable, 10, 2, 10, true);
		valuable.AddComponent<HighValueObject>().objectToFadeColor = valuable;
		GameObject steal = Obj("StealTrigger", x, z, valuable);
		InteractTriggerForHighValueObject trigger = Trigger<InteractTriggerForHighValueObject>(steal, 5, value);
		trigger.ObjectToChangeColor = valuable;
		trigger.interactionTime = 2;
		Obj("InteractPoint", x, z - 2, steal, "InteractPoint");
		return valuable;
	}

	// A camera that can be broken: the trigger at its root, the camera with its view westward, the radius light, the guards' repair node.
	public static GameObject Camera(float x, float z)
	{
		GameObject root = Obj("SecurityCamera", x, z);
		// The root holds the breakable trigger: size 3, costing 300.
		Trigger<SecurityItem_Trigger>(root, 3, 300);
		GameObject camera = Obj("Camera", x, z, root);
		SecurityCamera securityCamera = camera.AddComponent<SecurityCamera>();
		securityCamera.shouldbestatic = true;
		// The local centre (-5, 0, 0) with a half-size of 3 covers local x from -8 to -2. For
		// Camera(13, -15) that is x from 5 to 11, west of the camera.
		Box(camera, 6, 2, 6, true).center = new Vector3(-5, 0, 0);
		// The eye is raised to height 2.5.
		Obj("Eye", x, z, camera).transform.position = new Vector3(x, 2.5f, z);
		Obj("RadiusVisualization", x, z, root).AddComponent<RadiusVisualization>().gameObject.AddComponent<Light>();
		// The guards' repair node sits 2 units north and is tagged PathNode, so BakePaths visits
		// it.
		Obj("ActionNode", x, z + 2, root, "PathNode").AddComponent<ActionNode_SecurityItem>();
		return root;
	}

	public static GameObject Alarm(float x, float z)
	{
		GameObject alarm = Obj("SecurityAlarm", x, z);
		Box(alarm, 3, 2, 3, true);
		SecurityAlarm securityAlarm = alarm.AddComponent<SecurityAlarm>();
		securityAlarm.AlarmLight = Obj("AlarmLight", x, z, alarm);
		// The alarm light starts switched off.
		securityAlarm.AlarmLight.AddComponent<Light>().enabled = false;
		return alarm;
	}

	public static GameObject MotionDetector(float x, float z, GameObject alarm)
	{
		GameObject detector = Obj("MotionDetector", x, z);
		// The detector's area is a 6 by 6 trigger, and alarmSystem links it to the given alarm.
		Box(detector, 6, 2, 6, true);
		Obj("DetectorLight", x, z, detector).AddComponent<Light>();
		detector.AddComponent<MotionDetector>().alarmSystem = alarm;
		return detector;
	}

	// A door closing a doorway westward from its hinge at (x, z); its trigger faces north, an action node on each side.
	public static GameObject Door(float x, float z, bool locked)
	{
		// The frame stands 1.5 west of the hinge, in the middle of the 3-wide doorway.
		GameObject frame = Obj("DoorFrame", x - 1.5f, z);
		GameObject door = Paint(Obj("Door", x, z, frame));
		door.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
		// The 180-degree turn flips the local centre (1.5, 0.5, 0) to a world offset of (-1.5,
		// 0.5, 0). The box therefore spans x from hinge-3 to the hinge and heights 0 to 3, and is
		// 0.3 thick.
		Box(door, 3, 3, 0.3f, false).center = new Vector3(1.5f, 0.5f, 0);
		door.AddComponent<Door>().isLocked = locked;
		// The door trigger is size 5, costs 300 and colours the door.
		DoorTrigger trigger = Trigger<DoorTrigger>(Obj("Trigger01", x - 1.5f, z, frame), 5, 300);
		trigger.door = door;
		trigger.ObjectToChangeColor = door;
		GameObject south = Obj("ActionNode", x - 1.5f, z - 2, frame, "PathNode");
		GameObject north = Obj("ActionNode", x - 1.5f, z + 2, frame, "PathNode");
		ActionNode_Door southNode = south.AddComponent<ActionNode_Door>();
		ActionNode_Door northNode = north.AddComponent<ActionNode_Door>();
		// The two action nodes lie 2 units south and north of the frame, and each points at the
		// other. Only the south node opens the door forward.
		southNode.Door = northNode.Door = door;
		southNode.openForward = true;
		southNode.forceLinkedObject = north;
		northNode.forceLinkedObject = south;
		return frame;
	}

	static void Pedestrian(params Vector3[] route)
	{
		GameObject pedestrian = Paint(Obj("Pedestrian", route[0].x, route[0].z));
		pedestrian.AddComponent<Pawn>();
		AICheapPedestrian walker = pedestrian.AddComponent<AICheapPedestrian>();
		// Every route point, including the first, becomes a PedestrianStop.
		foreach (Vector3 stop in route) walker.patrolRoute.Add(Obj("PedestrianStop", stop.x, stop.z));
	}
}
