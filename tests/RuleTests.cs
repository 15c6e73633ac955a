/*
 * Tests the rules under the gameplay one at a time: A* paths and action node weights, search
 * termination, CurrentPath hand-out, visible-node pruning and zone splitting, then heat, prison
 * cost, delayed score, door swing, per-level saves and timers on Worldentity. Most build a minimal
 * scene by hand and call the component methods directly instead of going through input.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, grouped by part.
public class PathRuleTests
{
	// S and E stand on either side of a wall; the way past X is shorter than past Y, but X is an active action node.
	[Fact]
	public void AStarTakesTheShortestWayUnlessAnActiveActionNodeWeighsOnIt()
	{
		GameObject s = null, e = null, x = null, y = null;
		Game.Scene(() =>
		{
			s = Scenes.Node(0, -10);
			e = Scenes.Node(0, 10);
			y = Scenes.Node(-8, 0);
			x = Scenes.Obj("ActionNode", 4, 0, null, "PathNode");
			x.AddComponent<ActionNode>();
			Scenes.Wall(0, 0, 6, 1);
		});
		// FindPath returns the path from the goal back to the start, so the route from s to e
		// reads e, y, s.
		Assert.Equal(new List<GameObject> { e, y, s }, PathFinder.Pathfinder.FindPath(s, e));
		// Once the action node is inactive its weight is gone, so the shorter way past x wins, in
		// both directions.
		x.GetComponent<ActionNode>().SetInActive();
		Assert.Equal(new List<GameObject> { e, x, s }, PathFinder.Pathfinder.FindPath(s, e));
		Assert.Equal(new List<GameObject> { s, x, e }, PathFinder.Pathfinder.FindPath(e, s));
	}

	// A node already open is re-parented only to a closed one, so no search of Level01's graph runs round a cycle.
	[Fact]
	public void EverySearchOverLevel01sGraphEnds()
	{
		Game.Load("Level01");
		GameObject[] nodes = GameObject.FindGameObjectsWithTag("PathNode");
		// The searches run on a worker task, so a search that never ends fails the ten-second wait
		// instead of hanging the test run.
		System.Threading.Tasks.Task search = System.Threading.Tasks.Task.Run(() =>
		{
			foreach (GameObject node in nodes) node.GetComponent<PathNode>().runBatchPathFinderTest();
		});
		Assert.True(search.Wait(10000));
	}

	[Fact]
	public void CurrentPathHandsOutNodesFromTheStartThenTheLastNode()
	{
		Game.Scene(() => Scenes.Obj("Walker", 0, 0).AddComponent<CurrentPath>());
		CurrentPath path = Game.Get<CurrentPath>("Walker");
		GameObject a = Scenes.Obj("A", 1, 0), b = Scenes.Obj("B", 2, 0), end = Scenes.Obj("End", 3, 0);
		// storePath takes the nodes in reverse order plus the end node; they come out as a, b,
		// end.
		path.storePath(new List<GameObject> { b, a }, end);
		Assert.True(path.getNextNodeCoordinates() == a.transform.position);
		Assert.Equal(new[] { a, b, end }, new[] { path.getNextPathNode(), path.getNextPathNode(), path.getNextPathNode() });
		// When the path is used up, getNextPathNode keeps returning LastNode, and
		// getNextNodeCoordinates returns (-99, -99, -99).
		Assert.Equal(path.LastNode, path.getNextPathNode());
		Assert.True(path.LastNode.transform.position == end.transform.position);
		Assert.True(path.getNextNodeCoordinates() == new Vector3(-99, -99, -99));
		path.clearCurrentPath();
		Assert.True(path.isEmpty);
	}

	[Fact]
	public void CleanVisibleObjectsKeepsOnlyTheNearestNodeInADirection()
	{
		Game.Scene(() => { });
		PathNode origin = Scenes.Node(0, 0).GetComponent<PathNode>();
		GameObject near = Scenes.Node(5, 0), far = Scenes.Node(10, 0.5f), aside = Scenes.Node(0, 5);
		origin.visibleObjects = new List<GameObject> { far, near, aside };
		// far at (10, 0.5) is about 3° from near's direction, so only the nearer node is kept;
		// aside, at 90°, stays.
		Assert.Equal(new List<GameObject> { near, aside }, origin.cleanVisibleObjects());
	}

	// Nodes listed from west to east and from north to south: the world zone still holds them all.
	[Fact]
	public void TheWorldZoneHoldsTheNodesInAnyOrder()
	{
		Game.Scene(() =>
		{
			Scenes.Node(-10, 10);
			Scenes.Node(0, 0);
			Scenes.Node(10, -10);
		});
		Host.Step();
		Assert.Equal(3, Game.Get<ZoneSystem>("WorldEntities").FetchPathNodes(Vector3.zero).Count);
	}

	// Twenty nodes split the world zone into four leaves; a lookup gives the nodes of the leaves around a place.
	[Fact]
	public void ZonesSplitAboveFifteenNodesAndLookUpTheLeafAround()
	{
		Game.Scene(() =>
		{
			// 2 nodes here, 3 for x = 9 and 5 for each of the other three columns: 2 + 3 + 15 =
			// 20.
			Scenes.Node(9, -8);
			Scenes.Node(9, 8);
			foreach (float x in new[] { 9f, 3f, -3f, -9f })
			{
				foreach (float z in new[] { -4f, 0f, 4f }) Scenes.Node(x, z);
				if (x != 9) { Scenes.Node(x, -8); Scenes.Node(x, 8); }
			}
		});
		Host.Run(0.1f);
		ZoneSystem zones = Game.Get<ZoneSystem>("WorldEntities");
		// Five children, the first not a leaf. Around (9, -6) the lookup returns (9, -8), (9, -4),
		// (3, -4) and (3, -8), all with x > 0 and z < 0.
		Assert.Equal(5, zones.children.Count);
		Assert.False(zones.children[0].GetComponent<Zone>().isLeaf);
		List<GameObject> found = zones.FetchPathNodes(new Vector3(9, 1, -6));
		Assert.Equal(4, found.Count);
		Assert.All(found, n => Assert.True(n.transform.position.x > 0 && n.transform.position.z < 0));
	}
}

public class WorldRuleTests
{
	[Fact]
	public void NoHeatIsAddedWhileAnAgentWasJustSpawnedAndHeatIsCapped()
	{
		Game.Scene(() => Scenes.Wall(30, 30, 4, 4));
		Worldentity world = Game.World;
		// 5000 is cut to maxHeat, and the agent appears within 1.2 seconds.
		world.addHeat(5000);
		Host.Step();
		Assert.Equal(world.maxHeat, world.heat);
		Host.Run(1.2f);
		Assert.NotNull(GameObject.Find("Agent(Clone)"));
		// While the agent is fresh, added heat is dropped; 25 seconds later the same 100 counts.
		world.addHeat(100);
		Assert.Equal(0, world.heat);
		Host.Run(25);
		world.addHeat(100);
		Assert.Equal(100, world.heat);
	}

	[Fact]
	public void PrisonTakesFiveHundredOnlyAboveElevenHundred()
	{
		// At 1100 nothing is taken; at 1101 the player keeps 1101 - 500 = 601.
		foreach ((float score, float kept) in new[] { (1100f, 1100f), (1101f, 601f) })
		{
			Game.Enter("Level01");
			Game.World.score = score;
			Game.World.PlayerLost();
			Host.Run(3.1f);
			Assert.Equal("Level_prison", Application.loadedLevelName);
			Assert.Equal(kept, SaveSystem.Instance.LoadScore());
		}
	}

	[Fact]
	public void ScoreAddedWhenItsAnimationEndsAndRemovedAtOnce()
	{
		Game.Enter("Level01");
		Worldentity world = Game.World;
		world.addScore(300);
		world.removeScore(100);
		// removeScore acts at once, giving 0 - 100 = -100, while the 300 only lands when its
		// animation ends, leaving 200.
		Assert.Equal(-100, world.score);
		Assert.True(Game.Until(() => world.score == 200, 2));
		world.removeScore(50);
		Assert.Equal(150, world.score);
	}

	[Fact]
	public void UnlockedDoorOpensAwayFromASideThePlayerComesFrom()
	{
		Game.Enter("Level01");
		Door door = Game.Get<Door>("Door");
		door.Unlock();
		// Coming from the north side at z = 10.4, the unlocked door swings its right axis toward
		// -z, away from the player, and OpenForward on the locked door keeps it there.
		Game.Teleport(14.5f, 10.4f);
		Assert.True(door.transform.right.z < -0.9f);
		door.Lock();
		door.OpenForward();
		Assert.True(door.transform.right.z < -0.9f);
	}

	[Fact]
	public void SaveSystemKeepsStatesPerLevelUntilUnloaded()
	{
		Game.Load("Level02");
		Vector3 place = new Vector3(1, 2, 3);
		SaveSystem.Instance.SaveState(place, "Destroyed");
		Host.LoadLevel("Level01");
		// Saved states belong to one level: Level01 does not see what was saved in Level02, and
		// Level02's state survives the trip.
		Assert.False(SaveSystem.Instance.HasSavedState(place));
		SaveSystem.Instance.SaveState(place, "Sleeping");
		Host.LoadLevel("Level02");
		Assert.Equal("Destroyed", SaveSystem.Instance.LoadState(place));
		string hint = SaveSystem.Instance.loadCurrentHint();
		// loadNewHint returns a hint different from the current one and makes it the current hint.
		Assert.NotEqual(hint, SaveSystem.Instance.loadNewHint());
		Assert.NotEqual(hint, SaveSystem.Instance.loadCurrentHint());
		SaveSystem.Instance.SaveScore(900);
		SaveSystem.Instance.SavePlayerGoingUpOrDownOrToPrison(SaveSystem.SpawnState.Up);
		// UnloadAllData clears the states, sets the score to 0 and the spawn state to null.
		SaveSystem.Instance.UnloadAllData();
		Assert.False(SaveSystem.Instance.HasSavedState(place));
		Assert.Equal(0, SaveSystem.Instance.LoadScore());
		Assert.Null(SaveSystem.Instance.LoadPlayerGoingUpOrDownOrToPrison());
	}

	[Fact]
	public void TimersRepeatOrFireOnceAndStandStillWhilePaused()
	{
		Game.Scene(() => { });
		Worldentity world = Game.World;
		int repeated = 0, once = 0;
		world.AddTimer(() => repeated++, 0.1f, true);
		world.AddTimer(() => once++, 0.1f);
		// In 0.35 seconds a repeating 0.1-second timer fires three times and a one-shot timer
		// once.
		Host.Run(0.35f);
		Assert.Equal(3, repeated);
		Assert.Equal(1, once);
		world.PauseActor();
		// While paused neither timer advances; after resuming, 0.1 seconds brings the fourth
		// firing.
		Host.Run(0.5f);
		Assert.Equal(3, repeated);
		world.ResumeActor();
		Host.Run(0.1f);
		Assert.Equal(4, repeated);
	}
}
