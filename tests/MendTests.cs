/*
 * Checks through the same host that Level01's zone system starts without an exception, that the
 * stairs icon stops fading once the player leaves, and that a knocked-out guard's sleep outlasts a
 * trip to another level only while it lasts.
 */
using UnityEngine;
using Xunit;

// Places where the game stopped, each mended in place; the camera that stays broken on return is tested with its repair.
public class MendTests
{
	[Fact]
	public void ZoneSystemStartsWithoutThrowingAndServesThePathNodes()
	{
		Game.Enter("Level01");
		Assert.DoesNotContain(Host.Exceptions, e => e.StackTrace.Contains("ZoneSystem"));
		ZoneSystem zones = Game.Get<ZoneSystem>("WorldEntities");
		Assert.Single(zones.children);
		Assert.Equal(13, zones.FetchPathNodes(Vector3.zero).Count);
	}

	[Fact]
	public void StairsIconStopsFadingOnceThePlayerLeaves()
	{
		Game.Enter("Level01");
		Material icon = GameObject.Find("StairsIcon").renderer.material;
		Game.Teleport(-16, 10.5f);
		Host.Run(0.1f);
		// Near the stairs the icon fades to an alpha of about 0.85 within 0.1 seconds; the alpha
		// read on leaving must not change afterwards.
		Assert.Equal(0.85f, icon.color.a, 2);
		Game.Teleport(-16, 0);
		float left = icon.color.a;
		Game.Teleport(-16, -10);
		Host.Run(0.5f);
		Assert.Equal(left, icon.color.a);
	}

	[Fact]
	public void KnockedOutGuardStillSleepsAfterGoingAwayAndBackAndNotOnceAwake()
	{
		JobTests.KnockOutGuard();
		Host.LoadLevel("Level02");
		Host.LoadLevel("Test");
		Host.Step();
		Assert.Equal("Sleeping", Game.Guard.State);

		JobTests.KnockOutGuard();
		Host.Run(30);
		Host.LoadLevel("Level02");
		Host.LoadLevel("Test");
		Host.Step();
		// After 30 seconds the guard has woken, so on return it is Idle and not Sleeping.
		Assert.Equal("Idle", Game.Guard.State);
	}
}
