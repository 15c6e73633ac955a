/*
 * Base for actors that can be paused. Awake looks up the WorldEntities and CameraInterest scene
 * objects, leaving null where one is absent. Update ticks the timers added by AddTimer, and
 * FixedUpdate hands each step to the FixedUpdateWithPause override; while paused, both the timers
 * and that override stop.
 */
using UnityEngine;
using System.Collections.Generic;
using Timer;

public class BaseActor : MonoBehaviour
{
	internal Worldentity worldentity;
	internal WorldCameraInterest cameraFocalPoint;
	internal bool isPaused;
	private List<ActorTimer> timers = new List<ActorTimer>();

	internal virtual void Awake()
	{
		GameObject worldEntities = GameObject.Find("WorldEntities");
		GameObject cameraInterest = GameObject.Find("CameraInterest");
		worldentity = worldEntities != null ? worldEntities.GetComponent<Worldentity>() : null;
		cameraFocalPoint = cameraInterest != null ? cameraInterest.GetComponent<WorldCameraInterest>() : null;
	}

	internal virtual void Update()
	{
		if (isPaused)
		{
			return;
		}
		// Iterates a copy, so removing finished timers or a callback adding a timer does not break
		// the loop; a timer added here first ticks on the next frame.
		foreach (ActorTimer timer in timers.ToArray())
		{
			if (timer.Tick(Time.deltaTime))
			{
				timers.Remove(timer);
			}
		}
	}

	internal virtual void FixedUpdate()
	{
		if (!isPaused)
		{
			FixedUpdateWithPause();
		}
	}

	internal virtual void FixedUpdateWithPause()
	{
	}

	public void PauseActor()
	{
		isPaused = true;
	}

	public void ResumeActor()
	{
		isPaused = false;
	}

	public void AddTimer(System.Action callback, float seconds, bool repeat = false)
	{
		timers.Add(new ActorTimer(callback, seconds, repeat));
	}

	internal void DrawPathLine(List<GameObject> path, Color color)
	{
		for (int i = 1; i < path.Count; i++)
		{
			Debug.DrawLine(path[i - 1].transform.position, path[i].transform.position, color);
		}
	}
}
