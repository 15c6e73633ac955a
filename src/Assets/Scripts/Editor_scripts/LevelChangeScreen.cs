/*
 * Shows the full-screen splash and level-change screens, fades them in, and on the win screen
 * reveals the completion time, collected score and final score one after another. Start builds the
 * styles, reads the current hint from SaveSystem and pauses every pawn through the "WorldEntities"
 * object; Update waits for a key press to remove the splash and resume them. OnGUI draws two
 * layers: the load splash while bshouldDrawLoadSplash is set, and the fading screen once one of
 * the FadeIn methods has set showLevelLoadScreen. The FadeIn methods must set textureToLoad first,
 * because OnGUI sizes and centres the screen from that texture. The win-screen values come from
 * timers started by FadeInPlayerWonScreen.
 */
using UnityEngine;
using Timer;

public class LevelChangeScreen : BaseActor {
    public bool showLevelLoadScreen;
    public Texture levelLoadScreenTextureUp; // Texture to display when player goes UP the stairs
    public Texture levelLoadScreenTextureDown; // Texture to display when player goes DOWN the stairs
    public Texture playerImprisonedTexture; // Texture to display when the player gets imprisoned
    public Texture playerWonScrenTexture; // Texture Displayed when playe won the game.
    public Texture background;

    public GUIContent completiontimeToDraw,collectedScoreToDraw,finalScoreToDraw; // The values that are displayed on the Win screen
    public GUIStyle scoreGuiStyle; // The style that the score is rendered in
    private bool bshowCompletionTime, bshowCollectedScore, bshowFinalScore; //Bools that control the existence of the displayed score 

    private bool brenderContinueButton;
    private bool bplayerCanContinue;

    private GUIContent Hint; // A content with the current hint text
    private GUIContent loadingTheLevel; // A content with a level loading text
    private GUIContent pressAnyKeyToContinue; // A content with the continue prompt
    private GUIStyle GUIpressAnyKeyToContinue;
    private GUIStyle loadingText; // A GUIStyle for loading...
    private float loadingTextAlpha;
    private float pressAnyKeyToContinueAlpha;

    public bool bshouldDrawLoadSplash = true;

    private Color alphacolor;
    private float fadeSpeed = 0.35f;
    private float alpha;

    private float completionTime;
    private float collectedScore;

    //Magic offsets for the score labels on the win screen.
    private float fMagicHeightCollectedScoreToDraw = 20.5f;
    private float fMagicHeightCompletiontimeToDraw = 80f;
    private float fMagicHeightFinalScoreToDraw = -34f;
    private Font winScreenFont;
    private Texture textureToLoad;
    // Use this for initialization

    void Start () 
    {
        completiontimeToDraw = new GUIContent();
        collectedScoreToDraw = new GUIContent();
        finalScoreToDraw = new GUIContent();
        Hint = new GUIContent();
        loadingTheLevel = new GUIContent();
        pressAnyKeyToContinue = new GUIContent();
        scoreGuiStyle = new GUIStyle();
        loadingText = new GUIStyle();
        GUIpressAnyKeyToContinue = new GUIStyle();


        //Loading fonts
        winScreenFont = Resources.Load("Fonts/segoeui") as Font;

        //Setting up style for loading text
        loadingText.font = winScreenFont;
        loadingText.alignment = TextAnchor.MiddleLeft;
        loadingText.fontSize = 16;
        if(Screen.width <= 1024)
        {
            loadingText.fontSize = 12;
        }
        loadingText.normal.textColor = Color.white;

        //Setting up style for press any key to continue!
        GUIpressAnyKeyToContinue.font = winScreenFont;
        GUIpressAnyKeyToContinue.alignment = TextAnchor.LowerRight;
        GUIpressAnyKeyToContinue.fontSize = 16;
        if(Screen.width <= 1024)
        {
            GUIpressAnyKeyToContinue.fontSize = 12;
        }
        GUIpressAnyKeyToContinue.normal.textColor = Color.white;

        //Setting up style for score
        scoreGuiStyle.font = winScreenFont;
        scoreGuiStyle.alignment = TextAnchor.MiddleLeft;
        scoreGuiStyle.fontSize = 28;
        scoreGuiStyle.fontStyle = FontStyle.Bold;
        scoreGuiStyle.normal.textColor = Color.white;
        
        if(Application.loadedLevelName == "Menu")
        {
            // The menu scene starts with no splash, so the pawns paused below are never resumed by
            // a key press from Update.
            bshouldDrawLoadSplash = false;
        }

        if(Application.loadedLevelName == "Level_prison")
        {
            // After one second the continue prompt starts fading in and key presses are accepted.
            // No other place in this class schedules it.
            AddTimer(AllowPlayerToContinueAfterLoad, 1f);
        }

        Hint.text = SaveSystem.Instance.loadCurrentHint();
        loadingTheLevel.text = "Level Loading...";
        pressAnyKeyToContinue.text = "Press Any Key To Continue";

        //Pausing all Pawns while the splash screen is shown.
        GameObject.Find("WorldEntities").GetComponent<Worldentity>().PauseAllPawns();
    }
	
	internal override void Update () 
    {
        base.Update();

        if(bshouldDrawLoadSplash)
        {
            // The loading text is fully opaque at once on the splash. The gradual fade in OnGUI
            // applies only to the level-change screen.
            loadingTextAlpha = 1;
            //As soon We press a key, continue game
            if(Input.anyKey && bplayerCanContinue)
            {
                // The key is ignored until bplayerCanContinue is set, so an early press cannot
                // skip the splash.
                bshouldDrawLoadSplash = false;
                ResumeGame();
            }
            if(brenderContinueButton)
            {
                if(pressAnyKeyToContinueAlpha < 1)
                {
                    // Adds about one unit per second, so the prompt reaches full opacity roughly
                    // one second after it appears.
                    pressAnyKeyToContinueAlpha += Time.deltaTime;
                }
            }

        }

    }

    void OnGUI()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        alphacolor = Color.white;

        // draw splashscreen
        if(bshouldDrawLoadSplash)
        {
            DrawSplashScreen(); // Draw Background and image
            DrawLevelLoadText(); // draw text "Level Loading...." and the hint
            if(brenderContinueButton)
            {
                DrawPressAnyKeyToContinue();
            }

        }
        // GUI.color is set before drawing, so every texture and label drawn after it in this pass
        // uses the faded alpha. At 0.35 per second, going from 0 to 1 takes about 2.9 seconds.
        if(showLevelLoadScreen == true) // Renders alpha gradient in and out
        {
            if(loadingTextAlpha < 1)
            {
                loadingTextAlpha += Time.deltaTime * 0.5f;
            }
            alpha += fadeSpeed * Time.deltaTime; 
            alpha = Mathf.Clamp01(alpha);
            alphacolor.a = alpha;
            GUI.color = alphacolor;

            //Disable the GUI borders while the screen is shown
            if (gameObject.GetComponent<GUIborders>())
            {
                gameObject.GetComponent<GUIborders>().enabled = false;
            }

            // The 4000 by 4000 rectangle covers the whole screen at any resolution up to that
            // size.
            GUI.DrawTexture(new Rect(0, 0, 4000, 4000), background, ScaleMode.ScaleToFit, true);
            GUI.DrawTexture(new Rect(screenWidth * 0.5f - textureToLoad.width * 0.5f, screenHeight * 0.5f - textureToLoad.height * 0.5f, textureToLoad.width, textureToLoad.height), textureToLoad, ScaleMode.ScaleToFit, true);
            RenderPlayerWonScreenData();
            DrawLevelLoadText();

        }
    }
    void DrawSplashScreen()
    {
        // Reads back the texture that a FadeIn method stored through SaveSystem. The splash
        // therefore shows the same image as the level-change screen that led to it.
        textureToLoad = SaveSystem.Instance.LoadSplashTextureToDraw();
        GUI.DrawTexture(new Rect(0, 0, 4000, 4000), background, ScaleMode.ScaleToFit, true);
        GUI.DrawTexture(new Rect(Screen.width * 0.5f - textureToLoad.width * 0.5f, Screen.height * 0.5f - textureToLoad.height * 0.5f, textureToLoad.width, textureToLoad.height),
                                    SaveSystem.Instance.LoadSplashTextureToDraw(), ScaleMode.ScaleToFit, true);
    }

    void ResumeGame()
    {
        GameObject.Find("WorldEntities").GetComponent<Worldentity>().ResumeAllPawns();
    }
    void DrawLevelLoadText()
    {
        // Once the win screen shows the completion time, the loading text and hint are no longer
        // drawn.
        if(!bshowCompletionTime)
        {
            Color color = Color.white;
            color.a = loadingTextAlpha;
            loadingText.normal.textColor = color;
            // The label area is inset by 128 pixels on every side. The same rectangle is used
            // twice with two alignments: the loading text sits at the lower left and the hint at
            // the lower centre.
            Rect rect = new Rect(128, 128, Screen.width - 256, Screen.height - 256);
            loadingText.alignment = TextAnchor.LowerLeft;
            GUI.Label(rect,loadingTheLevel, loadingText);
            loadingText.alignment = TextAnchor.LowerCenter;
            GUI.Label(rect,Hint, loadingText);
        }
        
        
        
        
    }

    void DrawPressAnyKeyToContinue()
    {
        Color col = Color.white;
        col.a = pressAnyKeyToContinueAlpha;
        GUIpressAnyKeyToContinue.normal.textColor = col;
        Rect rect = new Rect(128, 128, Screen.width - 256, Screen.height - 256);
        GUI.Label(rect,pressAnyKeyToContinue, GUIpressAnyKeyToContinue);
    }

    void RenderPlayerWonScreenData()
    {


        //Render Score Screen
        if(bshowCompletionTime)
        {
            // Each score label starts 15% of the texture width to the right of screen centre. Its
            // top is the texture's top edge minus its own offset. For a 600-pixel-high texture on
            // a 1080-pixel screen, the top edge is at 240, so completion time sits at 160,
            // collected score at 219.5 and final score at 274.
            GUI.Label(new Rect(Screen.width * 0.5f + textureToLoad.width * 0.15f, Screen.height * 0.5f - textureToLoad.height * 0.5f - fMagicHeightCompletiontimeToDraw, textureToLoad.width, textureToLoad.height), completiontimeToDraw, scoreGuiStyle);
        }
        if(bshowCollectedScore)
        {
            GUI.Label(new Rect(Screen.width * 0.5f + textureToLoad.width * 0.15f, Screen.height * 0.5f - textureToLoad.height * 0.5f - fMagicHeightCollectedScoreToDraw, textureToLoad.width, textureToLoad.height), collectedScoreToDraw, scoreGuiStyle);
        }
        if(bshowFinalScore)
        {
            GUI.Label(new Rect(Screen.width * 0.5f + textureToLoad.width * 0.15f, Screen.height * 0.5f - textureToLoad.height * 0.5f - fMagicHeightFinalScoreToDraw, textureToLoad.width, textureToLoad.height), finalScoreToDraw, scoreGuiStyle);
        }
    }

    void showCompletiontime()
    {
        bshowCompletionTime = true;
        // Measured from the start time that MainMenu saves when a game begins, in real seconds.
        completionTime = Time.realtimeSinceStartup - SaveSystem.Instance.LoadStartTime();    
        // Only minutes and seconds are printed, so hours are dropped. For example, 3725 seconds
        // becomes "02:05".
        completiontimeToDraw.text = ConvertToTimeSpan(completionTime);

    }

    void showCollectedScore()
    {
        bshowCollectedScore = true;
        collectedScore = worldentity.score + 100;
        collectedScoreToDraw.text = collectedScore.ToString();


    }

    public void showFinalScore()
    {
        // Relies on showCompletiontime and showCollectedScore having run first; the 2, 3 and 4
        // second timers give that order. For example, a collected score of 600 in 150 seconds
        // gives adder 2 and a score of 600 × 2 × 100 = 120000.
        float adder = (300 / completionTime);

        float score = (collectedScore * adder) * 100;
        score = RoundOff(score);

        finalScoreToDraw.text = score.ToString();

        bshowFinalScore = true;
    }

    public void FadeInLevelChangeScreen(bool playerGoingUp)
    {

        if(playerGoingUp)
        {
            textureToLoad = levelLoadScreenTextureUp;
        }
        else
        {
            textureToLoad = levelLoadScreenTextureDown;
        }
        // Resets the loading text to transparent so that OnGUI fades it in again. Also stores the
        // texture and moves to a new hint for the splash that follows.
        showLevelLoadScreen = true;
        loadingTextAlpha = 0;
        SaveSystem.Instance.SaveSplashTextureToDraw(textureToLoad);
        Hint.text = SaveSystem.Instance.loadNewHint();

    }
    public void FadeInPlayerImPrisonedScreen()
    {
        textureToLoad = playerImprisonedTexture;
        showLevelLoadScreen = true;
        loadingTextAlpha = 0;
        SaveSystem.Instance.SaveSplashTextureToDraw(textureToLoad);
        Hint.text = SaveSystem.Instance.loadNewHint();

    }

    public void FadeInPlayerWonScreen()
    {
        // Unlike the other FadeIn methods, this one saves no splash texture and loads no new hint.
        // The three score labels appear at 2, 3 and 4 seconds.
        textureToLoad = playerWonScrenTexture;
        showLevelLoadScreen = true;
        AddTimer(showCompletiontime,2f);
        AddTimer(showCollectedScore, 3f);
        AddTimer(showFinalScore, 4f);

    }

    public void AllowPlayerToContinueAfterLoad()
    {
        brenderContinueButton = true;
        bplayerCanContinue = true;

    }
    int RoundOff(float i)
	{
	  // Rounds to the nearest hundred. System.Math.Round rounds halves to the even value, so 1250
	  // becomes 1200 and 1350 becomes 1400.
	  return ((int)System.Math.Round(i / 100.0)) * 100;
	}

    string ConvertToTimeSpan(float secs)
    {
        System.TimeSpan time = System.TimeSpan.FromSeconds(secs);     
        string str = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds); 
        return str;

    }
}
