using UnityEngine;

public class Door : MonoBehaviour
{
	public bool isLocked;
	private Quaternion closedRotation;

	private void Awake()
	{
		closedRotation = transform.localRotation;
	}

	public void Lock()
	{
		isLocked = true;
	}

	public void Unlock()
	{
		isLocked = false;
	}

	public void OpenForward()
	{
		Swing(90);
	}

	public void OpenBackward()
	{
		Swing(-90);
	}

	public void CloseDoor()
	{
		transform.localRotation = closedRotation;
	}

	// Turns the door about its up axis from where it stands closed, unless it is locked.
	private void Swing(float degrees)
	{
		if (!isLocked)
		{
			transform.localRotation = closedRotation * Quaternion.AngleAxis(degrees, Vector3.up);
		}
	}
}
