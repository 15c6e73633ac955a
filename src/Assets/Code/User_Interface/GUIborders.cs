/*
 * Draws the in-game HUD and the pause menu with immediate-mode GUI. Start loads textures from
 * Resources and builds the button styles. Update toggles pause, freezes time through
 * Time.timeScale, flips the heat bar's flash flag, and moves and fades the score popup. OnGUI then
 * draws the pause screen, or nothing while the LevelChangeScreen on the same object shows its load
 * splash, or else the heat meter, score and popup. Other code calls animateScoreChange to change
 * Worldentity.score with a popup.
 */
using UnityEngine;

public class GUIborders : MonoBehaviour {

	public Texture aTexture;
	public Texture heatbarbackground;
	public Texture scoreBackground;
	public Font fontToUse;
	
	private float heatbarWidth = 1200;
	private float heatbarHeight = 70;
	private Worldentity Worldentity;
	private float smoothHeat = 0;

	private GUIContent animatedScoreContentText;
	private GUIContent guiScoreToDraw;
	private GUIStyle animatedScoreGUIStyle;
	private GUIStyle scoreGuiStyle;
	public float scoreBackgroundOffset = 10;
	private Texture2D exitButtonBackground;
	private Texture2D exitButton;
	private Texture2D exitButton_hover;
	private Texture2D pauseMenuBackground;
	private GUIStyle styleQuitButton;
	private GUIStyle styleTutorialButton;
	private GUIStyle styleBackButton;
	private bool isPaused;

	private Color animatedTextColor;
	private float currentTextPosition;

	private float amountToDisplay;
	private bool isAnimating;
	private float animationTick;
	private bool isAddingScore = true;

	private float animationTime = 1.5f;
	private float speedToMove = 32f;

	private bool shouldDrawRedHeatBackground = false;
	private float FlipShouldDrawRedHeatBackgroundtick = 0f;

	private Texture2D tutorialButton;
	private Texture2D tutorialButton_hover;
	private Texture2D backButton;
	private Texture2D backButton_hover;
	private Texture2D tutorialScreen;
	private bool showTutorialScreen;
	private Texture heatbarbackground_red;

	// Use this for initialization
	void Start ()
	{
		// Needs an object named WorldEntities with a Worldentity component; heat, maxHeat and
		// score are read from it on every GUI pass.
		Worldentity = GameObject.Find ("WorldEntities").GetComponent<Worldentity> ();
		guiScoreToDraw = new GUIContent ();
		animatedScoreContentText = new GUIContent ();
		scoreGuiStyle = new GUIStyle ();
		animatedScoreGUIStyle = new GUIStyle ();

		styleQuitButton = new GUIStyle ();
		styleTutorialButton = new GUIStyle ();
		styleBackButton = new GUIStyle ();
		animatedTextColor = Color.white;

		scoreGuiStyle.alignment = TextAnchor.UpperCenter;
		scoreGuiStyle.normal.textColor = Color.white;

		animatedScoreGUIStyle.alignment = TextAnchor.UpperCenter;
		animatedScoreGUIStyle.normal.textColor = animatedTextColor;

		exitButtonBackground = Resources.Load ("ExitButtonBackground") as Texture2D;
		exitButton_hover = Resources.Load ("ExitButton_hover") as Texture2D;
		exitButton = Resources.Load ("exitbutton") as Texture2D;
		pauseMenuBackground = Resources.Load ("PauseMenuBackground") as Texture2D;
		heatbarbackground_red = Resources.Load ("heatbarbackground_red") as Texture;

		tutorialButton = Resources.Load ("GUI/tutorialButton") as Texture2D;
		tutorialButton_hover = Resources.Load ("GUI/tutorialButton_hover") as Texture2D;
		backButton = Resources.Load ("GUI/backButton") as Texture2D;
		backButton_hover = Resources.Load ("GUI/backButton_hover") as Texture2D;
		tutorialScreen = Resources.Load ("GUI/TutorialScreen") as Texture2D;


		styleTutorialButton.onNormal.background = tutorialButton;
		styleTutorialButton.onHover.background = tutorialButton_hover;
		styleTutorialButton.onActive.background = tutorialButton;
		styleTutorialButton.onFocused.background = tutorialButton_hover;

		styleTutorialButton.normal.background = tutorialButton;
		styleTutorialButton.hover.background = tutorialButton_hover;
		styleTutorialButton.active.background = tutorialButton;
		styleTutorialButton.focused.background = tutorialButton_hover;


		styleBackButton.normal.background = backButton;
		styleBackButton.hover.background = backButton_hover;
		styleBackButton.active.background = backButton;
		styleBackButton.focused.background = backButton_hover;


		styleQuitButton.onNormal.background = backButton;
		styleQuitButton.onHover.background = backButton_hover;
		styleQuitButton.onFocused.background = backButton_hover;
		styleQuitButton.onActive.background = backButton;
	

		styleQuitButton.normal.background = exitButton;
		styleQuitButton.hover.background = exitButton_hover;
		styleQuitButton.active.background = exitButton;
		styleQuitButton.focused.background = exitButton_hover;
		styleQuitButton.onNormal.background = exitButton;
		styleQuitButton.onHover.background = exitButton_hover;
		styleQuitButton.onFocused.background = exitButton_hover;
		styleQuitButton.onActive.background = exitButton;

		print (currentTextPosition);
	}

	private void OnGUI ()
	{
		if (isPaused)
		{
			DrawPauseScreen ();
			return;
		}
		// GetComponent runs on each OnGUI call, so the HUD hides as soon as the splash flag is
		// set.
		if (gameObject.GetComponent<LevelChangeScreen>().bshouldDrawLoadSplash)
		{
			return;
		}
		DrawHeatMeter ();
		DrawScoreBoard ();
		DrawScoreNumber ();

		if (isAnimating)
		{
			GUI.Label (new Rect (Screen.width * 0.5f - 40, currentTextPosition, scoreBackground.width - 380, scoreBackground.height), animatedScoreContentText, animatedScoreGUIStyle);
		}
	}

	// Update is called once per frame
	private void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button7))
		{
			// Opening the menu clears showTutorialScreen, so it always opens on the quit view.
			// While timeScale is 0, Time.deltaTime is zero, which freezes the popup and the flash
			// timer.
			if (!isPaused)
			{
				isPaused = true;
				Time.timeScale = 0f;
				showTutorialScreen = false;
			}
			else if (isPaused)
			{
				isPaused = false;
				Time.timeScale = 1f;
			}
		}
		
		// Flips the red flash every 0.15 s of game time; the timer is advanced at the end of
		// Update, so this check sees the previous frame's total.
		if (FlipShouldDrawRedHeatBackgroundtick > 0.15f)
		{
			shouldDrawRedHeatBackground = !shouldDrawRedHeatBackground;
			FlipShouldDrawRedHeatBackgroundtick = 0;
		}
		if (isAnimating)
		{
			// fade in
			if (animationTick < animationTime * 0.25f)
			{
				animatedTextColor.a += Time.deltaTime * animationTime * 1.33f;
			}
			else
			{
				animatedTextColor.a -= Time.deltaTime * animationTime * 0.5f;
			}
			animatedScoreGUIStyle.normal.textColor = animatedTextColor;

			// At 32 pixels per second for 1.5 s the text travels about 48 pixels. A gain starts at
			// y 138 and rises toward 90, while a loss starts at 89 and sinks toward 137.
			if (!isAddingScore)
			{
				currentTextPosition += Time.deltaTime * speedToMove;
			}
			else
			{
				currentTextPosition -=  Time.deltaTime * speedToMove;
			}


			// StopAnimatingScoreChange runs on the first frame at or past 1.5 s and applies a
			// pending gain.
			if (animationTick >= animationTime)
			{
				StopAnimatingScoreChange ();
			}
			else
			{
				animationTick += Time.deltaTime;
			}
		}
		FlipShouldDrawRedHeatBackgroundtick  += Time.deltaTime;
	}
	
	private void DrawPauseScreen() {
		// An oversized rect scaled to fit keeps the background's aspect ratio and centres it on
		// screen.
		GUI.DrawTexture (new Rect (0,0,4000,4000), pauseMenuBackground, ScaleMode.ScaleToFit);
		if (!showTutorialScreen) {
			GUI.DrawTexture (new Rect (Screen.width * 0.5f - exitButtonBackground.width * 0.5f, Screen.height * 0.5f - exitButtonBackground.height * 0.61f, exitButtonBackground.width, exitButtonBackground.height), exitButtonBackground, ScaleMode.ScaleToFit);
			if (GUI.Button (new Rect (Screen.width * 0.5f - exitButton.width * 0.5f, Screen.height * 0.5f - exitButton.height , exitButton.width , exitButton.height), string.Empty, styleQuitButton))
			{
				Application.Quit ();
			}
			// The quit and tutorial buttons show only on the main pause view; the back button
			// takes the same 64 px slot, 32 px in from the top-right corner.
			if (GUI.Button(new Rect (Screen.width - 64 - 32 , 32, 64, 64), string.Empty, styleTutorialButton)) {
				showTutorialScreen = true;
			}
		} else {
			if (GUI.Button (new Rect (Screen.width - 64 - 32, 32, 64, 64), string.Empty, styleBackButton)) {
				showTutorialScreen = false;
			}
			GUI.DrawTexture(new Rect (Screen.width*0.5f - tutorialScreen.width*0.5f, Screen.height * 0.5f - tutorialScreen.height*0.5f, tutorialScreen.width, tutorialScreen.height), tutorialScreen, ScaleMode.ScaleToFit);
		}
	}

	private void DrawHeatMeter ()
	{
		// Below 60% heat the normal background shows. Above 70% it alternates with the red one
		// each time the flash flag flips. Between 60% and 70% it stays normal.
		if (Worldentity.heat/Worldentity.maxHeat < 0.6f) {
			GUI.DrawTexture (new Rect (Screen.width * 0.5f - heatbarWidth * 0.5f, Screen.height - heatbarHeight * 2, heatbarWidth, heatbarHeight), heatbarbackground, ScaleMode.StretchToFill, true, 10f);
		// performs a very crude flash, not linear but good enugh
		} else if (Worldentity.heat/Worldentity.maxHeat > 0.7f && shouldDrawRedHeatBackground) {
			GUI.DrawTexture (new Rect (Screen.width * 0.5f - heatbarWidth * 0.5f, Screen.height - heatbarHeight * 2, heatbarWidth, heatbarHeight), heatbarbackground_red, ScaleMode.StretchToFill, true, 10f);
		}  else {
			GUI.DrawTexture (new Rect (Screen.width * 0.5f - heatbarWidth * 0.5f, Screen.height - heatbarHeight * 2, heatbarWidth, heatbarHeight), heatbarbackground, ScaleMode.StretchToFill, true, 10f);
		}

		// At full heat the fill is (1200 - 20) x 1.0 x 0.59, about 696 pixels wide, starting 250
		// pixels into the bar.
		float value = Worldentity.heat / Worldentity.maxHeat;

		// OnGUI runs several times per frame for layout and input events, so smoothing is stepped
		// only on Repaint, once per frame. Each step closes a deltaTime fraction of the gap: going
		// from 0 toward 0.5 with deltaTime 0.02 adds 0.01.
		if (Event.current.type == EventType.Repaint)
			smoothHeat += (value - smoothHeat) * Time.deltaTime * 1.0f;

		// minus 20 to properly align the two backgrounds
		float percentageHeat = (heatbarWidth - 20f) * smoothHeat;

		// *0.59f to adhere to the image size, lame I know
		GUI.DrawTexture (new Rect (Screen.width * 0.5f - heatbarWidth * 0.5f  + 250f, Screen.height - heatbarHeight * 2  + 22, percentageHeat * 0.59f, heatbarHeight - 40), aTexture, ScaleMode.StretchToFill, true, 10f);
	}

	private void DrawScoreBoard ()
	{
		GUI.DrawTexture (new Rect (Screen.width * 0.5f - scoreBackground.width * 0.5f, 0, scoreBackground.width, scoreBackground.height), scoreBackground, ScaleMode.StretchToFill, true, 10f);
	
	}

	private void DrawScoreNumber ()
	{
		scoreGuiStyle.onNormal.textColor = Color.white;
		// Rebuilt on every GUI pass, so any change to score shows immediately.
		guiScoreToDraw.text = "$ "+ Worldentity.score.ToString();

		scoreGuiStyle.font = fontToUse;
		scoreGuiStyle.fontSize = 52;

		GUI.Label (new Rect (0, 30, Screen.width, scoreBackground.height), guiScoreToDraw, scoreGuiStyle);
	}

	/// <summary>
	/// A loss is subtracted as soon as this is called, while a gain lands only when the 1.5 s popup
	/// ends. A call made while a popup is running changes the score at once and shows no popup of
	/// its own.
	/// </summary>
	public void animateScoreChange (bool _isAddingScore, float _amountToDisplay)
	{
		// dont start a new one if currently animating a score
		if (isAnimating)
		{
			// Both directions are applied right away here, because no popup will carry this
			// amount.
			if (_isAddingScore)
			{
				Worldentity.score += _amountToDisplay;
			}
			else
			{
				Worldentity.score -= _amountToDisplay;
			}
			return;
		}

		// Resets the colour to white with zero alpha, so each popup fades in from invisible
		// whatever the last one left behind.
		animatedTextColor.r = 1;
		animatedTextColor.g = 1;
		animatedTextColor.b = 1;
		isAddingScore = _isAddingScore;

		amountToDisplay = _amountToDisplay;
		animatedTextColor.a = 0;

		if (_isAddingScore)
		{
			currentTextPosition = 138;
		}
		else
		{
			currentTextPosition = 89;
		}

		print (currentTextPosition);
		animatedScoreContentText.text = amountToDisplay.ToString();
		animatedScoreGUIStyle.fontSize = 48;
		isAnimating = true;
		animationTick = 0;

		// since we don't want to keep them hanging when they have played the next part
		if (!isAddingScore)
		{
			PerformActualScoreChange ();
		}
	}

	/// <summary>
	/// Reads the direction and amount saved by animateScoreChange. These stay fixed while a popup
	/// runs, because new calls during it skip the setup.
	/// </summary>
	private void PerformActualScoreChange ()
	{
		if (isAddingScore)
		{
			Worldentity.score += amountToDisplay;
		}
		else
		{
			Worldentity.score -= amountToDisplay;
		}
	}

	private void StopAnimatingScoreChange ()
	{
		isAnimating = false;
		animationTick = 0;

		// since we don't want to keep them hanging when they have played the next part
		if (isAddingScore)
		{
			PerformActualScoreChange ();
		}
	}
}
