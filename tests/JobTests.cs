/*
 * Runs each gameplay feature end to end: it loads a level or builds a small scene, feeds clicks,
 * keys, axis moves and button holds, then advances time and asserts on score, heat, saved state,
 * drawn GUI items and object state. Game.Hold for 3.2 seconds is the usual way to finish a paid or
 * timed interaction, and a hold cut short checks cancelling. BreakCamera and KnockOutGuard are
 * shared setups that MendTests calls too. A delayed effect is checked twice, once before it is due
 * and once with Game.Until, so both the delay and the effect are covered.
 */
using UnityEngine;
using Xunit;

// One short test for each thing the game offers, through the example's scenes as the host runs them.
public class JobTests
{
	[Fact]
	public void MenuShowsTutorialStartsSinglePlayerAndQuits()
	{
		Game.Load("Menu");
		// Co-op is saved as true first, so the single-player click at (600, 290) can be seen to
		// clear it.
		SaveSystem.Instance.SaveCoopState(true);
		Host.Step();
		Assert.True(Game.Drew("texture MenuBackground") && Game.Drew("texture MenuScreen") && Game.Drew("QuitButton"));
		// The click at (1200, 50) toggles the tutorial screen: the first opens it and the second
		// closes it.
		Game.Click(1200, 50);
		Assert.True(Game.Drew("texture TutorialScreen"));
		Game.Click(1200, 50);
		Assert.False(Game.Drew("texture TutorialScreen"));
		Game.Click(600, 290);
		Assert.False(SaveSystem.Instance.IsCoop());
		// The click does not switch levels at once; 2.1 seconds of run time is enough for Level01
		// to load.
		Host.Run(2.1f);
		Assert.Equal("Level01", Application.loadedLevelName);

		// A fresh Menu load, so the quit click at (600, 400) lands on an untouched menu.
		Game.Load("Menu");
		Host.Step();
		Game.Click(600, 400);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void SplashPausesThePawnsUntilAKeyOnceTheBackdropIsLoaded()
	{
		Game.Load("Menu");
		Host.Step();
		Game.Click(600, 290);
		// 2.2 seconds after the click Level01 is up, with the loading picture drawn and both
		// player and guard paused.
		Host.Run(2.2f);
		Assert.True(Game.Drew("texture LevelDown") && Game.Drew("label \"Level Loading...\""));
		Assert.True(Game.Player.GetComponent<PlayerController>().isPaused && Game.Guard.isPaused);
		Assert.False(Game.Drew("Press Any Key To Continue"));
		// The prompt appears only after one more second, when Backdrop_Level01 exists; before that
		// no key can release the pawns.
		Host.Run(1);
		Assert.True(Game.Drew("Press Any Key To Continue"));
		Assert.NotNull(GameObject.Find("Backdrop_Level01"));
		Game.Key(KeyCode.Space);
		Assert.False(Game.Player.GetComponent<PlayerController>().isPaused || Game.Guard.isPaused);
	}

	[Fact]
	public void StairsSaveTheSpawnAndLoadTheLevelAbove()
	{
		Game.Enter("Level01");
		// The score is set so the test can check that it is saved when the stairs are used.
		Game.World.score = 250;
		Game.Teleport(-16, 12);
		// A full hold on the stairs saves the spawn state Down and the score 250, and pauses the
		// player. The level only changes after 2.1 seconds.
		Game.Hold("Player1_Use", 3.2f);
		Assert.Equal(SaveSystem.SpawnState.Down, SaveSystem.Instance.LoadPlayerGoingUpOrDownOrToPrison());
		Assert.Equal(250, SaveSystem.Instance.LoadScore());
		Assert.True(Game.Player.GetComponent<PlayerController>().isPaused);
		Assert.True(Game.Drew("texture LevelUp"));
		Assert.Equal("Level01", Application.loadedLevelName);
		Host.Run(2.1f);
		Assert.Equal("Level02", Application.loadedLevelName);
		Host.Step();
		// In Level02 the player is placed at (-14, 1, 12) one step after the load.
		Assert.True(Game.Player.transform.position == new Vector3(-14, 1, 12));
	}

	[Fact]
	public void AxesMoveThePlayerAndLettingGoOfUseCancels()
	{
		Game.Enter("Level01");
		// Half a second on the vertical axis moves the player from its spawn to exactly (16, 1,
		// -9), next to the valuable at about (17, 1, -10).
		Game.Move(0, 1, 0.5f);
		Assert.True(Game.Player.transform.position == new Vector3(16, 1, -9));
		Renderer progress = GameObject.Find("InteractionIcon").renderer;
		// 0.5 seconds is too short for a steal, so the interaction is still running when the
		// button is released.
		Game.Hold("Player1_Use", 0.5f);
		Assert.True(progress.enabled);
		Assert.True(Vector3.Distance(Game.Player.transform.position, new Vector3(17, 1, -10)) < 0.5f);
		// On the next step without the button the progress icon hides, the steal sound stops and
		// the interaction flag clears; the later Run shows that no score arrives either.
		Host.Step();
		Assert.False(progress.enabled);
		Assert.False(GameObject.Find("StealTrigger").audio.isPlaying);
		Assert.False(Game.Player.GetComponent<PlayerController>().isInteracting);
		Host.Run(2);
		Assert.Equal(0, Game.World.score);
	}

	// A move or a hold whose numbers are missing or not numbers leaves no axis or button held.
	[Fact]
	public void ExampleCommandsWithBadNumbersHoldNothing()
	{
		// Program.Main must start from a clean host, since it runs the whole scripted session on
		// its own.
		Host.Reset();
		// The real console writer is kept and restored in finally, so the rest of the run still
		// prints even if Main throws.
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter output = new System.IO.StringWriter();
		// The script starts single player, waits past the splash, presses Space, makes one valid
		// move, then a hold with a non-number and a move missing its duration, then waits one
		// second.
		System.Console.SetIn(new System.IO.StringReader("click 600 290\nwait 4\nkey Space\nmove 0 1 0.5\nhold Player1_Use x\nmove 0 1\nwait 1\n"));
		System.Console.SetOut(output);
		try { Program.Main(); }
		finally { System.Console.SetOut(console); }
		string shown = output.ToString();
		// Only the output after the last wait is searched. The player must still stand at (16.0,
		// 1.0, -9.0), where the one valid move left it, so neither faulty command moved it or left
		// input held.
		Assert.Contains("player (16.0, 1.0, -9.0)", shown.Substring(shown.LastIndexOf("> wait 1")));
	}

	[Fact]
	public void TooLittleMoneyBeepsAndFlickersOtherwiseTheCostIsTaken()
	{
		Game.Enter("Level01");
		Game.Teleport(13, -16);
		GameObject tip = GameObject.Find("SecurityCamera").transform.FindChild("costTipIndicator(Clone)").gameObject;
		// With a score of 0 the tip shows the 300 cost on a red background, because the player
		// cannot pay.
		Assert.Equal("-300", tip.GetComponentInChildren<TextMesh>().text);
		Assert.Equal("costTipBackground_red", tip.transform.FindChild("Background").renderer.material.mainTexture.name);
		Host.Run(0.2f);
		// The flicker gives the camera the color (1, 0.8, 0) and an emission alpha of 1; colors
		// are compared as strings to avoid float rounding.
		Assert.Equal(new Color(1, 0.8f, 0).ToString(), GameObject.Find("SecurityCamera").renderer.material.color.ToString());
		Assert.Equal(1, GameObject.Find("SecurityCamera").renderer.material.GetColor("_Emission").a);
		// A short hold without enough money plays the beep, clears the tip text and takes nothing.
		Game.Hold("Player1_Use", 0.15f);
		Assert.True(GameObject.Find("SecurityCamera").audio.isPlaying);
		Assert.Equal(string.Empty, tip.GetComponentInChildren<TextMesh>().text);
		Assert.Equal(0, Game.World.score);
		Game.World.score = 1000;
		// With 1000 a full hold pays the cost: 1000 - 300 = 700.
		Game.Hold("Player1_Use", 3.2f);
		Assert.Equal(700, Game.World.score);
	}

	[Fact]
	public void StealingAddsTheValueAndTheValuableStaysGone()
	{
		Game.Enter("Level01");
		Game.Move(0, 1, 0.5f);
		// A 2.1-second hold finishes the steal; afterwards one InteractPoint is left in Level01.
		Game.Hold("Player1_Use", 2.1f);
		Host.Step();
		Assert.Single(GameObject.FindGameObjectsWithTag("InteractPoint"));
		// The value label is drawn at once, but the score only rises within the next 2 seconds.
		Assert.True(Game.Drew("label \"500\""));
		Assert.Equal(0, Game.World.score);
		Assert.True(Game.Until(() => Game.World.score == 500, 2));
		// Reloading Level01 must not bring the valuable back; the InteractPoint count is still
		// one.
		Host.LoadLevel("Level01");
		Host.Step();
		Assert.Single(GameObject.FindGameObjectsWithTag("InteractPoint"));

		// Player two in co-op, with its own button, behind a wall that hides the interact point: it steals where it stands.
		Game.Scene(() =>
		{
			SaveSystem.Instance.SaveCoopState(true);
			Scenes.Valuable(0, 5, 500);
			Scenes.Wall(0, 5, 4, 0.5f);
			GameObject second = Scenes.Obj("Player2", 0, 7, null, "Player");
			Scenes.Box(second, 1, 2, 1, false);
			second.AddComponent<Pawn>();
			// player1 = false makes this the second player, which the hold on Player2_Use below
			// drives.
			second.AddComponent<PlayerController>().player1 = false;
			Scenes.Paint(Scenes.Obj("InteractionIcon", 0, 7, second)).AddComponent<CharacterInteractionGUI>();
		});
		Game.Hold("Player2_Use", 2.1f);
		Assert.Empty(Host.Exceptions);
		// The steal must finish without exceptions even though the wall hides the interact point
		// from where player two stands.
		Assert.True(Game.Until(() => Game.World.score == 500, 2));
	}

	[Fact]
	public void PlayerPaysToUnlockADoorThatOpensAwayAndLocksItAgain()
	{
		Game.Enter("Level01");
		// 600 covers the 300 unlock; locking again is free, as the unchanged 300 shows later.
		Game.World.score = 600;
		Door door = Game.Get<Door>("Door");
		// Putting the guard to sleep keeps it from catching the player during the long holds.
		Game.Guard.GoToSleep();
		Game.Teleport(14.5f, 5.6f);
		Assert.True(door.isLocked);
		Game.Move(0, 1, 0.5f);
		// The locked door stops the walk below z = 7.5, and the visibility check through it fails.
		Assert.True(Game.Player.transform.position.z < 7.5f);
		Assert.True(AiHelper.aiHelper.IsVisible(new Vector3(14.5f, 1, 6), new Vector3(14.5f, 1, 10)) == false);
		Game.Hold("Player1_Use", 3.2f);
		Assert.False(door.isLocked);
		Assert.Equal(300, Game.World.score);
		// After paying, the door swings open away from the player, with its right axis turned
		// toward +z, and sight passes through the doorway.
		Assert.True(door.transform.right.z > 0.9f);
		Assert.True(AiHelper.aiHelper.IsVisible(new Vector3(14.5f, 1, 6), new Vector3(14.5f, 1, 10)));
		Game.Move(0, 1, 0.5f);
		Assert.True(Game.Player.transform.position.z > 8.5f);
		Game.Hold("Player1_Use", 3.2f);
		Assert.True(door.isLocked);
		Assert.Equal(300, Game.World.score);
		// The second hold, from the far side, locks the door again for free and turns it back,
		// with its right axis along -x.
		Assert.True(door.transform.right.x < -0.9f);
	}

	// A guard whose patrol crosses a locked door: it waits at the door's action node, unlocks it and walks on.
	[Fact]
	public void GuardUnlocksALockedDoorOnItsPathAndWalksOn()
	{
		GameObject south = null, north = null;
		Game.Scene(() =>
		{
			south = Scenes.Node(0, -8);
			north = Scenes.Node(0, 8);
			// The walls span x from -10.5 to -1.5 and from 1.5 to 10.5, so the only way north is
			// the 3-unit gap where the locked door stands.
			Scenes.Wall(-6, 0, 9, 0.5f);
			Scenes.Wall(6, 0, 9, 0.5f);
			Scenes.Door(1.5f, 0, true);
			Scenes.Guard<AIGuardController>("Guard01", 0, -8, south, north);
			// Guard02 is off the path; it is only used as a second interactor on the door's action
			// node.
			Scenes.Guard<AIGuardController>("Guard02", 5, -8);
		});
		Door door = Game.Get<Door>("Door");
		Assert.True(Game.Until(() => Game.Guard.State == "Interacting", 10));
		// A second guard using the same action node must not interrupt Guard01: the unlock icon
		// stays on and the door still opens on time.
		Game.Guard.objectWhichIsBeingInteractedWith.GetComponent<ActionNode_Door>().Interact(GameObject.Find("Guard02"));
		Assert.True(Game.Guard.GetComponent<Iconhandler>().unlock.renderer.enabled);
		// After 9.5 seconds the door is still locked and it opens within the next second, so the
		// guard's unlock takes about ten seconds.
		Host.Run(9.5f);
		Assert.True(door.isLocked);
		Assert.True(Game.Until(() => !door.isLocked, 1));
		Assert.False(Game.Guard.GetComponent<AISenses>().isBlind);
		Assert.True(Game.Until(() => Game.Guard.transform.position.z > 5, 5));
	}

	[Fact]
	public void GuardWaitsThreeSecondsAtAnActionNodeThatUnlocksItsDoorThenWalksOn()
	{
		Game.Scene(() =>
		{
			GameObject door = Scenes.Paint(Scenes.Obj("Door", 5, 5));
			door.AddComponent<Door>().isLocked = true;
			GameObject node = Scenes.Obj("ActionNode", 0, 6, null, "PathNode");
			// The guard's first node is the action node that holds the door, and its second is a
			// plain node at z = 16, beyond it.
			node.AddComponent<ActionNode>().Door = door;
			Scenes.Guard<AIGuardController>("Guard01", 0, 0, node, Scenes.Node(0, 16));
		});
		Door locked = Game.Get<Door>("Door");
		Assert.True(Game.Until(() => Game.Guard.GetComponent<Locomotion>().locoMotionState == "interacting", 5));
		// Still locked at 2.9 seconds and open by 3.2, so the wait at the node is three seconds;
		// after it the guard walks on past z = 12.
		Host.Run(2.9f);
		Assert.True(locked.isLocked);
		Assert.True(Game.Until(() => !locked.isLocked, 0.3f));
		Assert.True(Game.Until(() => Game.Guard.transform.position.z > 12, 3));
	}

	[Fact]
	public void CameraRaisesHeatWhileItSeesThePlayerAndNotBehindAWall()
	{
		Game.Enter("Level01");
		Game.Teleport(8, -15);
		Assert.True(Game.Until(() => Game.World.heat > 0, 0.2f));
		// The first step with the player in view adds exactly 170 heat, and 0.3 seconds more
		// pushes it past 300.
		Assert.Equal(170, Game.World.heat);
		Host.Run(0.3f);
		Assert.True(Game.World.heat > 300);

		// A new scene with a camera at the origin and a thin wall at x = -2, which hides the
		// player at (-5, 0).
		Game.Scene(() =>
		{
			Scenes.Camera(0, 0);
			Scenes.Wall(-2, 0, 0.5f, 4);
		});
		Game.Teleport(-5, 0);
		Host.Run(0.5f);
		// The camera's playerTraceTest flag is set, yet no heat is added, because the wall blocks
		// the line.
		Assert.True(Game.Get<SecurityCamera>("Camera").playerTraceTest);
		Assert.Equal(0, Game.World.heat);

		// One player in view and one behind the wall, who came in last: the camera still sees the first.
		Game.Teleport(30, 30);
		// Player2 at (-2.1, 2.8) is past the wall's end, in the camera's view; the Step lets the
		// camera take it in before player one returns.
		Scenes.Box(Scenes.Obj("Player2", -2.1f, 2.8f, null, "Player"), 1, 2, 1, false);
		Host.Step();
		Game.Teleport(-5, 0);
		Host.Run(0.3f);
		Assert.True(Game.World.heat > 0);
	}

	[Fact]
	public void MotionDetectorNoticesAMovingPlayerOnly()
	{
		Game.Enter("Level01");
		Light light = GameObject.Find("DetectorLight").light;
		Game.Teleport(-9, -12);
		// A 0.1-second move lights the detector but adds no heat; a second move raises the alarm
		// and spawns one agent.
		Game.Move(1, 0, 0.1f);
		Assert.True(light.intensity > 0);
		Assert.Equal(0, Game.World.heat);
		Game.Move(1, 0, 0.1f);
		Assert.True(GameObject.Find("AlarmLight").light.enabled);
		Assert.Equal(1, Game.World.numberOfAgents);
		Host.Step();
		// One still step turns the detector light off, so it reacts only to movement.
		Assert.Equal(0, light.intensity);
	}

	[Fact]
	public void AlarmSendsGuardsSpawnsAnAgentAndStopsAfterTwelveSeconds()
	{
		Game.Enter("Level01");
		GameObject alarm = GameObject.Find("SecurityAlarm");
		// Passing through (-16, -4) sets off the alarm even though the player leaves at once for a
		// point far from everything.
		Game.Teleport(-16, -4);
		Game.Teleport(60, -60);
		Assert.True(alarm.GetComponent<SecurityAlarm>().AlarmLight.light.enabled);
		Assert.Equal("Searching", Game.Guard.State);
		Assert.NotNull(GameObject.Find("Agent(Clone)"));
		Host.Run(0.3f);
		// The alarm light reaches intensity 4 within the next 0.3 seconds, and 12 seconds later it
		// is off.
		Assert.True(Game.Until(() => alarm.GetComponent<SecurityAlarm>().AlarmLight.light.intensity == 4, 0.3f));
		Host.Run(12);
		Assert.False(alarm.GetComponent<SecurityAlarm>().AlarmLight.light.enabled);
	}

	// Pays 300 at the camera of Level01, standing out of its view.
	internal static void BreakCamera()
	{
		Game.Enter("Level01");
		Game.World.score = 300;
		Game.Teleport(13, -16);
		// Standing at (13, -16) the player is out of the camera's view, so no heat is added while
		// the 3.2-second hold pays the 300.
		Game.Hold("Player1_Use", 3.2f);
	}

	[Fact]
	public void BrokenCameraStaysBrokenOnReturnAndIsRepairedByTheClosestGuard()
	{
		BreakCamera();
		Assert.False(Game.Get<SecurityCamera>("Camera").isEnabled);
		Assert.Equal(0, GameObject.Find("RadiusVisualization").light.intensity);
		// The broken state is saved under the camera's position as disabled, which is what keeps
		// it broken after the round trip to Level02.
		Assert.Equal("disabled", SaveSystem.Instance.LoadState(GameObject.Find("Camera").transform.position));
		Host.LoadLevel("Level02");
		Host.LoadLevel("Level01");
		// 1.2 seconds and then Space get past the splash before the camera is checked.
		Host.Run(1.2f);
		Game.Key(KeyCode.Space);
		SecurityCamera camera = Game.Get<SecurityCamera>("Camera");
		Assert.False(camera.isEnabled);
		Assert.False(Game.Get<SecurityItem_Trigger>("SecurityCamera").interactiontriggerIsOn);
		Assert.Empty(Host.Exceptions);
		// Moving the player far off stops the guard from chasing, so it is free to go and repair.
		Game.Teleport(30, -30);
		Assert.True(Game.Until(() => Game.Guard.securityItemToRepair != null, 5.5f));
		Assert.True(Game.Until(() => Game.Guard.State == "Interacting", 15));
		Assert.True(Game.Guard.GetComponent<Iconhandler>().repair.renderer.enabled);
		// A second guard using the repair's action node must not end the repair; the camera is
		// still off after 24 seconds.
		GameObject passer = Scenes.Guard<AIGuardController>("Guard02", 30, -20);
		Host.Step();
		Game.Guard.objectWhichIsBeingInteractedWith.GetComponent<ActionNode_SecurityItem>().Interact(passer);
		Host.Run(24);
		Assert.False(camera.isEnabled);
		Assert.True(Game.Until(() => camera.isEnabled, 2));
		Assert.False(Game.Guard.GetComponent<AISenses>().isBlind);
		// Once repaired, the radius light is back at 5 and the guard can see again.
		Assert.Equal(5, GameObject.Find("RadiusVisualization").light.intensity);
	}

	[Fact]
	public void RepairControllerWalksToTheItemItIsSentTo()
	{
		GameObject item = null;
		Game.Scene(() =>
		{
			item = Scenes.Node(0, 10);
			Scenes.Guard<AIRepairController>("Repairer", 0, 0).tag = "Untagged";
		});
		// The repairer gets 0.1 seconds to start before RepairSecurityItem is called; its state is
		// GoingToRepair at once.
		Host.Run(0.1f);
		AIRepairController repairer = Game.Get<AIRepairController>("Repairer");
		repairer.RepairSecurityItem(item);
		Assert.Equal("GoingToRepair", repairer.State);
		Assert.True(Game.Until(() => Vector3.Distance(repairer.transform.position, item.transform.position) < 3, 3));
	}

	// A guard standing with its back to the player, who pays 1000 to knock it out.
	internal static AIGuardController KnockOutGuard()
	{
		Game.Scene(() => Scenes.Guard<AIGuardController>("Guard01", 0, 0));
		Game.World.score = 1000;
		Game.Teleport(0, -1.5f);
		// The 3.2-second hold pays the 1000 and knocks the guard out.
		Game.Hold("Player1_Use", 3.2f);
		return Game.Guard;
	}

	[Fact]
	public void GuardKnockedOutWhileBlindAtARepairSleepsThirtySecondsThenWakesSeeing()
	{
		BreakCamera();
		Game.Teleport(30, -30);
		AIGuardController guard = Game.Guard;
		// The wait ends only when the guard is both repairing and blind, which is the case the
		// test name describes.
		Assert.True(Game.Until(() => guard.State == "Interacting" && guard.GetComponent<AISenses>().isBlind, 15));
		Game.World.score = 1000;
		Host.Run(1);
		// (14.8, -13) is behind the guard at the camera; the knockout takes the whole 1000.
		Game.Teleport(14.8f, -13);
		Game.Hold("Player1_Use", 3.2f);
		Assert.Equal("Sleeping", guard.State);
		Assert.Equal(0, Game.World.score);
		Assert.False(guard.GetComponent<AISenses>().enabled);
		Assert.False(guard.GetComponent<Iconhandler>().exclamationmark.renderer.enabled);
		// Still sleeping after 29.4 seconds and awake within 1.5 more, so the sleep lasts about
		// thirty seconds; with senses back on, the nearby player is chased.
		Host.Run(29.4f);
		Assert.Equal("Sleeping", guard.State);
		Assert.True(Game.Until(() => guard.State != "Sleeping", 1.5f));
		Assert.True(guard.GetComponent<AISenses>().enabled);
		Assert.True(Game.Until(() => guard.State == "Chasing", 0.2f));
	}

	[Fact]
	public void HeatFallsAndAtNinetyPercentAnAgentComesThenLeaves()
	{
		Game.Enter("Level01");
		// The player is moved far from every camera, guard and detector, so no heat is added while
		// decay is measured.
		Game.Teleport(300, -300);
		Worldentity world = Game.World;
		Host.Run(0.2f);
		world.heat = 100;
		Host.Step();
		// One step takes heat from 100 to 95.
		Assert.Equal(95, world.heat);
		// 905 is enough to bring in the agent, which resets heat to 0, appears at (18, 1, 14),
		// pauses player and agent and becomes the camera's only point of interest.
		world.heat = 905;
		Host.Step();
		GameObject agent = GameObject.Find("Agent(Clone)");
		Assert.True(agent.transform.position == new Vector3(18, 1, 14));
		Assert.Equal(0, world.heat);
		Assert.True(Game.Player.GetComponent<PlayerController>().isPaused && agent.GetComponent<AIAgentController>().isPaused);
		Assert.Equal(new[] { agent }, Game.Get<WorldCameraInterest>("CameraInterest").listOfInterestObjects);
		AudioSource music = GameObject.Find("Music").audio;
		// The music starts about 3.1 seconds in, and the player is free one second later.
		Host.Run(3.1f);
		Assert.True(music.isPlaying);
		Host.Run(1);
		Assert.False(Game.Player.GetComponent<PlayerController>().isPaused);
		Assert.True(Game.Until(() => agent.transform.position.z < 5, 30));
		Assert.Equal("Searching", agent.GetComponent<AIAgentController>().State);
		// The agent walks south past z = 5 while searching, then leaves and is destroyed; the
		// agent count returns to 0 and the music stops.
		Assert.True(Game.Until(() => agent == null, 60));
		Assert.Equal(0, world.numberOfAgents);
		Assert.True(Game.Until(() => !music.isPlaying, 3));
	}

	[Fact]
	public void CaughtPlayerLosesFiveHundredAndGoesToPrison()
	{
		Game.Enter("Level01");
		Game.World.score = 1500;
		Transform guard = Game.Guard.transform;
		// 5 units straight ahead of the guard, well inside its 10-unit sight.
		Vector3 front = guard.position + guard.forward * 5;
		Game.Teleport(front.x, front.z);
		Assert.True(Game.Until(() => Game.Player.GetComponent<PlayerController>().isKnockedDown, 3));
		Host.Step();
		Assert.True(Game.Drew("texture Imprisoned"));
		Assert.True(Game.Get<Worldentity>("WorldEntities").shouldFadeOutMusic);
		Assert.True(Game.Until(() => Application.loadedLevelName == "Level_prison", 3.2f));
		// Getting caught costs 500: 1500 becomes 1000, and the spawn state is Prison.
		Assert.Equal(1000, SaveSystem.Instance.LoadScore());
		Assert.Equal(SaveSystem.SpawnState.Prison, SaveSystem.Instance.LoadPlayerGoingUpOrDownOrToPrison());
		Host.Run(0.9f);
		// On the prison level the prompt is missing at 0.9 seconds and shown by 1.1, drawn
		// together with the prison picture.
		Assert.False(Game.Drew("Press Any Key To Continue"));
		Host.Run(0.2f);
		Assert.True(Game.Drew("Press Any Key To Continue") && Game.Drew("texture Imprisoned"));
	}

	[Fact]
	public void SafeAndGoldenCrateWinTheGame()
	{
		Game.Load("Menu");
		// A minute spent in the menu must not count, since the time shown after the win is 00:06.
		Host.Run(60);
		Game.Click(600, 290);
		Host.LoadLevel("Level02");
		Host.Run(1.2f);
		Game.Key(KeyCode.Space);
		Game.Teleport(10, 0);
		Game.Hold("Player1_Use", 3.2f);
		Assert.True(Game.Drew("texture YouWon"));
		Host.Run(4.1f);
		// 4.1 seconds after the win three labels are drawn, one of them the time 00:06, and 21
		// seconds later the game is back at the menu.
		Assert.Equal(3, Host.Drawn.FindAll(d => d.StartsWith("label")).Count);
		Assert.True(Game.Drew("label \"00:06\""));
		Host.Run(21);
		Assert.Equal("Menu", Application.loadedLevelName);

		// The second win needs no button: standing at (0, -10) for 5 seconds shows the win
		// picture, and the level stays loaded.
		Game.Enter("Level02");
		Game.Teleport(0, -10);
		Host.Run(5);
		Assert.True(Game.Drew("texture YouWon"));
		Assert.Equal("Level02", Application.loadedLevelName);
	}

	[Fact]
	public void WinLooseScreenDrawsItsPicture()
	{
		// An empty scene, so the only win or lose screen is the one built here by hand.
		Game.Scene(() => { });
		GUIPlayerWinLooseScreen screen = GameObject.Find("Main Camera").AddComponent<GUIPlayerWinLooseScreen>();
		screen.background = Scenes.Tex("GUI/LoadingBackground");
		screen.youWon = Scenes.Tex("GUI/YouWon");
		screen.youLost = Scenes.Tex("GUI/Imprisoned");
		Host.Step();
		Assert.False(Game.Drew("texture YouWon"));
		screen.showPlayerWinScreen = true;
		Host.Step();
		// The win picture is drawn at (128, 104) in a 1024x512 rectangle, and the camera's
		// GUIborders are switched off while it shows.
		Assert.True(Game.Drew("texture YouWon (128, 104, 1024x512)"));
		Assert.False(Game.Get<GUIborders>("Main Camera").enabled);
		screen.showPlayerWinScreen = false;
		screen.showPlayerLooseScreen = true;
		Host.Step();
		Assert.True(Game.Drew("texture Imprisoned"));
	}

	[Fact]
	public void HudShowsScoreAndHeatAndEscapePauses()
	{
		Game.Enter("Level01");
		Game.World.score = 42;
		Host.Step();
		Assert.True(Game.Drew("label \"$ 42\"") && Game.Drew("texture heatbar "));
		Game.World.heat = 800;
		// At 800 heat the bar background turns red within 0.4 seconds.
		Assert.True(Game.Until(() => Game.Drew("texture heatbarbackground_red"), 0.4f));
		Game.World.removeScore(10);
		// Removing score shows a 10 label near the top middle of the screen, at (600, 9 and up).
		Assert.True(Game.Until(() => Game.Drew("label \"10\" (600, 9"), 0.5f));
		Game.Key(KeyCode.Escape);
		// Escape sets the time scale to 0. The guard does not move during the next second, and the
		// tutorial button still works while paused.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Game.Drew("texture PauseMenuBackground") && Game.Drew("button (512, 296, 256x64) exitbutton"));
		Vector3 guard = Game.Guard.transform.position;
		Game.Click(1200, 50);
		Assert.True(Game.Drew("texture TutorialScreen"));
		Host.Run(1);
		Assert.True(guard == Game.Guard.transform.position);
		Game.Key(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		// A second Escape reopens the pause menu; its exit button at (600, 320) asks the host to
		// quit.
		Game.Key(KeyCode.Escape);
		Game.Click(600, 320);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void CameraInterestFollowsThePlayerAndTheCameraGlidesAbove()
	{
		Game.Enter("Level01");
		Game.Move(0, -1, 1);
		Transform interest = GameObject.Find("CameraInterest").transform;
		// After a 1-second move south the interest point is within 0.2 of the player's position
		// shifted 16 units in -x.
		Assert.True(Vector3.Distance(interest.position, Game.Player.transform.position + new Vector3(-16, 0, 0)) < 0.2f);
		Transform camera = GameObject.Find("Main Camera").transform;
		// The camera keeps a fixed 30-unit height above the interest point and closes the
		// horizontal gap over time instead of jumping there.
		Assert.Equal(interest.position.y + 30, camera.position.y);
		float before = Vector3.Distance(camera.position, interest.position);
		Host.Run(1);
		Assert.True(Vector3.Distance(camera.position, interest.position) < before);
	}

	[Fact]
	public void PedestrianWalksItsRouteAndStartsOver()
	{
		Game.Enter("Level01");
		AICheapPedestrian pedestrian = Game.Get<AICheapPedestrian>("Pedestrian");
		int start = pedestrian.currentPatrolRouteNumber;
		// The route index goes up by one, reaches 2 and wraps to 0, and the pedestrian is then
		// exactly back at (-18, 1, -20).
		Assert.True(Game.Until(() => pedestrian.currentPatrolRouteNumber == start + 1, 12));
		Assert.True(Game.Until(() => pedestrian.currentPatrolRouteNumber == 2, 20));
		Assert.True(Game.Until(() => pedestrian.currentPatrolRouteNumber == 0, 20));
		Assert.True(pedestrian.transform.position == new Vector3(-18, 1, -20));
	}

	[Fact]
	public void CombineMeshesJoinsThePartsInWorldSpace()
	{
		Game.Scene(() =>
		{
			GameObject first = Scenes.Obj("First", 2, 0), second = Scenes.Obj("Second", 0, 5);
			// Rotating 90° about y turns the vertex (1, 0, 0) into (0, 0, -1). Added to Second's
			// position (0, 1, 5) it gives (0, 1, 4), while First's vertex gives (2, 1, 0) + (1, 0,
			// 0) = (3, 1, 0).
			second.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
			foreach (GameObject part in new[] { first, second })
			{
				part.AddComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(1, 0, 0) };
				part.AddComponent<MeshRenderer>();
			}
			Scenes.Obj("Combined", 0, 0).AddComponent<CombineMeshes>().MeshesToCombine = new[] { first, second };
		});
		Vector3[] vertices = Game.Get<MeshFilter>("Combined").mesh.vertices;
		Assert.True(vertices.Length == 2 && vertices[0] == new Vector3(3, 1, 0) && vertices[1] == new Vector3(0, 1, 4));
		// The source objects are destroyed once their meshes are combined.
		Assert.Null(GameObject.Find("First"));
		Assert.Null(GameObject.Find("Second"));
	}

	[Fact]
	public void LevelToolsSearchPathsFindTheClosestNodeAndDestroyThemselves()
	{
		GameObject near = null;
		Game.Scene(() =>
		{
			Scenes.Node(10, -6);
			near = Scenes.Node(3, 0);
			Scenes.Node(-10, 6);
			Scenes.Wall(0, 3, 20, 1);
			Scenes.Obj("Tester", 0, 0).AddComponent<PathFinderTestScript>();
			Scenes.Obj("ZoneTester", 0, 0).AddComponent<ZoneTester>();
			Scenes.Obj("Gone", 0, 0).AddComponent<DestroyMe>();
		});
		// DestroyMe has removed its object by the time the scene is built.
		Assert.Null(GameObject.Find("Gone"));
		Host.Run(0.2f);
		// (3, 0) is 3 units from the ZoneTester at the origin, while the other two nodes are about
		// 11.7 away, so it is the closest node.
		Assert.Equal(near, Game.Get<ZoneTester>("ZoneTester").closestNode);
		PathNode far = GameObject.FindGameObjectsWithTag("PathNode")[2].GetComponent<PathNode>();
		// The node's Parent is still unset after 0.2 seconds and set after one more second, when
		// the test script's search has reached it.
		Assert.Null(far.Parent);
		Host.Run(1);
		Assert.NotNull(far.Parent);
	}
}
