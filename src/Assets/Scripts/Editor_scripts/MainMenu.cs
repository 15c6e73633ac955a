/*
 * Runs the main menu. It draws a background with either the button tablet or the tutorial screen,
 * and starts a single-player game. Starting a game saves the co-op flag and the start time in
 * SaveSystem, then hands over to the "ChangeLevel" object. At the same moment it begins fading out
 * the menu music in Update.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public Texture background; // Background for the menu
	public Texture singleplayerButton;
    public Texture singlePlayerButton_hover;
	public Texture quitButton;// Quit Button
    public Texture quitButton_hover;
	public Texture menuscreen_Background; // Menuscreen with options on
    public Texture tutorialButton; // Texture for the tutorial Button
    public Texture backButton; // Back button, when tutorial is shown
    public Texture tutorialScreen; // Screen to be shown with the tutorial commands.
    
    public GUIStyle styleSinglePlayerButton;
    public GUIStyle styleQuitButton;
    public GUIStyle styleTutorialButton;
    public GUIStyle styleBackButton;

    private bool showTutorial; //Bool determighning if the Tutorial screen should be shown.


    private float singleplayerHeight = 0.2f;
    private float quitHeight = -0.05f;
    private bool shouldFadeOutMusic;


	void Awake () 
    {
        Screen.showCursor = true;
	}
    void Start()
    {
        // Clears saved data each time the menu opens, so a new game does not carry over the
        // previous run's state.
        SaveSystem.Instance.UnloadAllData();
    }

    void Update()
    {
        print(shouldFadeOutMusic);
        if(shouldFadeOutMusic)
        {
            print("This should reduce the volume");
            // Lowers the volume by 0.5 per second, so full volume falls to silence in about two
            // seconds while the level change runs.
            audio.volume -= Time.deltaTime * 0.5f;
        }
    }


	void OnGUI () 
    {
        //Calculate centers depending on resolutions
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		
		//Draw Background
		GUI.DrawTexture(new Rect(0, 0, 4000, 4000), background, ScaleMode.ScaleToFit, true);
        // The tablet and its buttons appear only while the tutorial is hidden. The tutorial screen
        // and its back button replace them.
        if(!showTutorial)
        {
            //Draw Background "Tabelt"
            GUI.DrawTexture(new Rect(screenWidth * 0.5f - menuscreen_Background.width * 0.5f, screenHeight * 0.5f - menuscreen_Background.height * 0.5f, menuscreen_Background.width, menuscreen_Background.height), menuscreen_Background, ScaleMode.ScaleToFit, true);
		    // Single player Button
		    if (GUI.Button (new Rect (screenWidth * 0.5f - singleplayerButton.width * 0.5f , screenHeight * 0.5f - menuscreen_Background.height * singleplayerHeight, singleplayerButton.width, singleplayerButton.height), string.Empty, styleSinglePlayerButton))
            {
                // The buttons are drawn with empty text, so their look comes only from the
                // GUIStyle. The single-player button sits 20% of the tablet height above screen
                // centre. A quitHeight of -0.05 places the quit button 5% below centre.
                StartGameWithSinglePlayer();
                shouldFadeOutMusic = true;
            }

            if (GUI.Button (new Rect (screenWidth - tutorialButton.width -32 , 32, tutorialButton.width, tutorialButton.height), string.Empty, styleTutorialButton))
            {
                ShowTutorialScreen();
            }
            // Quit Button
            if (GUI.Button (new Rect (screenWidth * 0.5f - quitButton.width * 0.5f , screenHeight * 0.5f - menuscreen_Background.height * quitHeight, quitButton.width, quitButton.height), string.Empty, styleQuitButton))
            {
                Quit();
            }
        }
        else
        {
            
            // The back button uses the tutorial button's size and spot, 32 pixels from the
            // top-right corner, so the two swap in place.
            if (GUI.Button (new Rect (screenWidth - tutorialButton.width -32 , 32, tutorialButton.width, tutorialButton.height), string.Empty, styleBackButton))
            {
                HideTutorialScreen();
            }

            GUI.DrawTexture(new Rect(screenWidth * 0.5f - tutorialScreen.width * 0.5f, screenHeight * 0.5f - tutorialScreen.height * 0.5f, tutorialScreen.width, tutorialScreen.height), tutorialScreen, ScaleMode.ScaleToFit, true);
		    
        }
	}

    void StartGameWithSinglePlayer()
    {
        SaveSystem.Instance.SaveCoopState(false);
        // LevelChangeScreen subtracts this start time from the real time to get the completion
        // time shown on the win screen.
        SaveSystem.Instance.SaveStartTime(Time.realtimeSinceStartup);
        GameObject.Find("ChangeLevel").GetComponent<Changelevel>().StartLevelChange();


    }

    void ShowTutorialScreen()
    {
        showTutorial = true;
    }

    void HideTutorialScreen()
    {
        showTutorial = false;
    }

    void Quit()
    {
        Application.Quit();
    }

}
