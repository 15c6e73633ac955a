/*
 * Drives AIGuardController through a host that advances the game in fixed steps, and checks
 * patrol, sight, chase and search by the state names the guard reports. Each test builds its scene
 * inside Game.Scene, then moves time on with Host.Step, Host.Run or Game.Until and asserts on
 * positions, states and icon renderers. The name Guard01 ties the scene to the later lookups.
 */
using UnityEngine;
using Xunit;

public class GuardTests
{
	[Fact]
	public void GuardPatrolsAroundAWallOverThePathNodes()
	{
		GameObject east = null, west = null;
		Game.Scene(() =>
		{
			// The two nodes at z = -11 lie south of the wall's end and give the path a way around
			// it; east and west face each other across the wall.
			Scenes.Node(3, -11);
			east = Scenes.Node(8, 0);
			west = Scenes.Node(-8, 0);
			Scenes.Node(-3, -11);
			Scenes.Wall(0, 0, 2, 16);
			Scenes.Guard<AIGuardController>("Guard01", 8, 0, east, west);
		});
		GameObject guard = GameObject.Find("Guard01");
		float closestToWest = float.MaxValue;
		for (int i = 0; i < 600; i++)
		{
			Host.Step();
			Vector3 p = guard.transform.position;
			// The forbidden box is the wall's 2-unit width plus half a unit each side, x in (-1.5,
			// 1.5), down to z = -8.5. It is checked after every step, so a guard that cuts through
			// and comes back out is still caught.
			Assert.False(p.x > -1.5f && p.x < 1.5f && p.z > -8.5f, "the guard walked through the wall at " + p);
			closestToWest = Mathf.Min(closestToWest, Vector3.Distance(p, west.transform.position));
		}
		Assert.True(closestToWest < 3, "the guard never reached the far side");
		Assert.Equal("Patrolling", guard.GetComponent<AIGuardController>().State);
		Assert.Empty(Host.Exceptions);
	}
}

public class GuardSightTests
{
	/// <summary>
	/// Runs the extra builders inside the same Game.Scene call as the guard, so walls exist before
	/// the first step.
	/// </summary>
	static AIGuardController IdleGuard(params System.Action[] extra)
	{
		Game.Scene(() =>
		{
			Scenes.Guard<AIGuardController>("Guard01", 0, 0);
			foreach (System.Action build in extra) build();
		});
		return Game.Guard;
	}

	[Fact]
	public void GuardSeesChasesAndKnocksDownThePlayer()
	{
		AIGuardController guard = IdleGuard();
		Game.Teleport(0, 7);
		Assert.True(Game.Until(() => guard.State == "Chasing", 0.2f));
		Assert.True(guard.GetComponent<Iconhandler>().exclamationmark.renderer.enabled);
		Assert.Contains(guard.gameObject, Game.Get<WorldCameraInterest>("CameraInterest").listOfInterestObjects);
		Assert.True(Game.Until(() => Game.World.heat >= 55, 0.2f));
		Assert.True(Game.Until(() => Game.Player.GetComponent<PlayerController>().isKnockedDown, 2));
		Assert.True(Vector3.Distance(guard.transform.position, Game.Player.transform.position) < 2.35f);
		Host.Step();
		Assert.True(Game.Drew("texture Imprisoned"));
	}

	[Fact]
	public void GuardSearchesWherePlayerWasLostThenGoesBackWhenBored()
	{
		AIGuardController guard = IdleGuard(() => Scenes.Wall(0, 12, 12, 1));
		Game.Teleport(0, 8);
		Assert.True(Game.Until(() => guard.State == "Chasing", 0.2f));
		Game.Teleport(0, 16);
		Assert.True(Game.Until(() => guard.State == "Searching", 0.2f));
		Assert.True(guard.GetComponent<Iconhandler>().threeDots.renderer.enabled);
		Host.Run(9);
		Assert.Equal("Searching", guard.State);
		Assert.True(Game.Until(() => guard.State == "Idle", 3));
	}

	// AISenses looks 10 units ahead within 45° where nothing blocks the line; at 10 to 20 units in view the mark fades in as a warning.
	[Fact]
	public void GuardDoesNotSeeTooFarAsideOrBehindAWallButWarns()
	{
		AIGuardController guard = IdleGuard(() => Scenes.Wall(-2, 3.5f, 1, 1));
		Renderer mark = guard.GetComponent<Iconhandler>().exclamationmark.renderer;
		Game.Teleport(0, 15);
		Host.Run(0.2f);
		Assert.Equal("Idle", guard.State);
		Assert.True(mark.enabled);
		Assert.Equal(0.25f, mark.material.color.a, 2);
		// (7, 5) lies about 54° off the guard's forward axis, which is past the 45° cone, so not
		// even the warning shows.
		Game.Teleport(7, 5);
		Host.Run(0.2f);
		Assert.False(mark.enabled);
		// The wall at (-2, 3.5) sits exactly halfway along the line from the guard to (-4, 7), so
		// the line of sight is blocked even though the player is under 10 units away and inside
		// the cone.
		Game.Teleport(-4, 7);
		Host.Run(0.2f);
		Assert.Equal("Idle", guard.State);
		Game.Teleport(0, 9);
		Assert.True(Game.Until(() => guard.State == "Chasing", 0.2f));
	}
}
