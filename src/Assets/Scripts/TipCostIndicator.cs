/*
 * Shows a floating cost label over a background plate that follows a parent transform and turns
 * toward the main camera while visible. DisplayCost picks the background texture and font size,
 * stores the text and makes the tip visible, and Hide clears it again. ShouldFlicker starts a
 * chain of timers that blinks the text and background, and both that chain and the per-frame
 * placement run only while the shouldBeVisible flag is set.
 */
using UnityEngine;

public class TipCostIndicator : BaseActor {
    private GameObject Camera; // The mainCamera in the scene; Is being fetched onStart() from searching after it         
    private GameObject backgroundObject;
    private bool shouldBeVisible, isCurrentlyHidden;
    private int flickerIterations;
    /// <summary>
    /// Keeps the last displayed text so a flicker step can restore it after blanking the label.
    /// </summary>
    private string tempCostDisplayBank;
    private Texture costTipBackground, costTipBackgroundRed;
    private TextMesh scoreIndicator;
    private Transform bigParent;
	

    // Set everything up
     internal override void Awake () {
        scoreIndicator = gameObject.GetComponentInChildren<TextMesh>();
        backgroundObject = (gameObject.transform.FindChild("Background").gameObject);
        Camera = GameObject.Find("Main Camera");
        backgroundObject.renderer.enabled = false;
        scoreIndicator.text = string.Empty;
        // The material's texture at Awake is kept so DisplayCost can switch back to it after
        // showing the red variant.
        costTipBackground = transform.FindChild("Background").gameObject.renderer.material.mainTexture;
        costTipBackgroundRed = Resources.Load("GUI/costTipBackground_red") as Texture;
    }
	internal override void FixedUpdate () {
        base.FixedUpdate();
       
        if(shouldBeVisible)
        {
            if(bigParent != null)
            {
                gameObject.transform.position = bigParent.position; // Place the tip direct on top of the bigger object to place it above the head of the player // NPC            
            }
            gameObject.transform.LookAt(Camera.transform.position ,Vector3.forward); // Alway look towards camera
        }
	}
    public void Hide()
    {
        fadeOut();
    }

    public void SetParent(Transform parent)
    {
        bigParent = parent;
    }

    public void DisplayCost(float cost, string additionalSignToDisplay, bool isTooExpensive){
        string costString = cost.ToString();
        //Set background color depnding if player can afford the desired cost or not.
        if(isTooExpensive)
        {
            (transform.FindChild("Background").gameObject).renderer.material.SetTexture("_MainTex",costTipBackgroundRed);
        }
        else
        {
            (transform.FindChild("Background").gameObject).renderer.material.SetTexture("_MainTex",costTipBackground);
        }

        //Use a smaller font and position for costs above 999
        if(cost > 999)
        {
            // For example, a cost of 1000 gets size 100 and a label moved left to x 0.35, while
            // 999 keeps size 128 at x 0.45.
            scoreIndicator.fontSize = 100;
            (gameObject.transform.FindChild("Cost")).transform.localPosition = new Vector3(0.35f,0.0f,0.01f); 
        }
        else
        {
            scoreIndicator.fontSize = 128;
            (gameObject.transform.FindChild("Cost")).transform.localPosition = new Vector3(0.45f,0.0f,0.01f); 

        }
        tempCostDisplayBank = additionalSignToDisplay + costString;        
        scoreIndicator.text = additionalSignToDisplay + costString;
        fadeIn();
    }

    public void ShouldFlicker()
    {
        AddTimer(flipFlicker, 0.1f);
    }

    void flipFlicker()
    {
        // Each call toggles once and schedules the next call 0.1 s later. The run stops after 12
        // toggles, an even count, so the label ends shown, or it stops as soon as the tip is
        // hidden.
        if(flickerIterations < 12 && shouldBeVisible)
        {
            if(isCurrentlyHidden)
            {
                scoreIndicator.text = tempCostDisplayBank;
                backgroundObject.renderer.enabled = true;
            }
            else
            {
                scoreIndicator.text = string.Empty;
                backgroundObject.renderer.enabled = false;
            }
            flickerIterations ++;
            isCurrentlyHidden = !isCurrentlyHidden; 
            AddTimer(flipFlicker, 0.1f);
        }
        else
        {
            // Resetting the counter lets the next ShouldFlicker run a full sequence.
            flickerIterations = 0;
        }
    }

    void fadeIn()
    {
        backgroundObject.renderer.enabled = true;
        // Turns on the per-frame placement in FixedUpdate and lets flickering proceed.
        shouldBeVisible = true;
    }

    void fadeOut()
    {
        backgroundObject.renderer.enabled = false;
        shouldBeVisible = false;
        // Blanks the text so neither the label nor its background stays on screen.
        scoreIndicator.text = string.Empty;
    }
}
