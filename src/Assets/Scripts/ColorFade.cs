using UnityEngine;

/// <summary>
/// Fades a renderer's _Color from fromColor to toColor over fadeTime seconds, while the _Emission
/// alpha ramps from 0 to 1.
/// </summary>
public class ColorFade : MonoBehaviour {
    public Color fromColor,toColor; // The colors to lerp between
    private bool shouldFade;
    private float fadeTime, elapsedTime;
    private GameObject objectToFade;
	
	// Update is called once per frame
	void Update () {

        // Lerp object between from color and to color
        if(shouldFade)
        {
            PerformColorFade();
            elapsedTime += Time.deltaTime; // Update the elapsed time
        }
	}

    public void FadeColor(GameObject _objectToFade, Color _fromColor, Color _toColor, float _fadeTime) { 

        elapsedTime = 0;
        fadeTime = _fadeTime; // How long the fade should take
        objectToFade = _objectToFade; 
        toColor = _toColor;
        fromColor = _fromColor;
        shouldFade = true;
    }

    void PerformColorFade() {    
    
        // Clamped at 1 so the last frame lands exactly on toColor and ends the fade. For example,
        // fadeTime 2 and elapsed 1 give 0.5.
        float lerpValue = Mathf.Min(elapsedTime / fadeTime, 1.0f);
        Color lerpedColor = Color.Lerp(fromColor,toColor,lerpValue);
        // A new Color is all zero, so only the emission alpha is ever set.
        Color emmisionColor = new Color();
        emmisionColor.a = lerpValue;
        objectToFade.renderer.material.SetColor("_Color", lerpedColor);
        objectToFade.renderer.material.SetColor("_Emission", emmisionColor);

        if(lerpValue == 1.0f)
        {
            shouldFade = false;
        }
    
    }
}
