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
			Assert.False(p.x > -1.5f && p.x < 1.5f && p.z > -8.5f, "the guard walked through the wall at " + p);
			closestToWest = Mathf.Min(closestToWest, Vector3.Distance(p, west.transform.position));
		}
		Assert.True(closestToWest < 3, "the guard never reached the far side");
		Assert.Equal("Patrolling", guard.GetComponent<AIGuardController>().State);
		Assert.Empty(Host.Exceptions);
	}
}
