/*
 * Draws a full-screen background and a centered win or lose texture while the matching flag is
 * set, and turns off this object's GUIborders component.
 */
using UnityEngine;

public class GUIPlayerWinLooseScreen : MonoBehaviour
{


	public bool showPlayerWinScreen;
	public bool showPlayerLooseScreen;
	public Texture youLost;
	public Texture youWon;
	public Texture background;

	// Use this for initialization
	private void Start ()
	{


	}
	
	private void OnGUI ()
	{
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;

	

		if (showPlayerLooseScreen)
		{
			// Disabled each frame the screen is shown; nothing here re-enables it.
			gameObject.GetComponent<GUIborders>().enabled = false;
			GUI.DrawTexture (new Rect (0,0,4000,4000), background, ScaleMode.ScaleToFit);
			// The texture keeps its pixel size and is centered by subtracting half its width and
			// height from the screen center.
			GUI.DrawTexture (new Rect (screenWidth * 0.5f - youLost.width * 0.5f, screenHeight * 0.5f - youLost.height * 0.5f, youLost.width, youLost.height), youLost, ScaleMode.ScaleToFit);

		}
		if (showPlayerWinScreen)
		{
			gameObject.GetComponent<GUIborders>().enabled = false;
			GUI.DrawTexture (new Rect (0,0,4000,4000), background, ScaleMode.ScaleToFit);
			GUI.DrawTexture (new Rect (screenWidth * 0.5f - youWon.width * 0.5f, screenHeight * 0.5f - youWon.height * 0.5f, youWon.width, youWon.height), youWon, ScaleMode.ScaleToFit);

		}
	}
}
