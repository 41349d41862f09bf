/*
 * Swaps the desktop wallpaper behind a fade. FadeAndChange stores the new sprite and fades the
 * canvas group to 0 over one second, shaped by FadeCurve. The sprite is then applied and a second
 * coroutine fades back to 1 over another second. SMBReset raises the static CloseAll event before
 * resetting the MenuManager on the object tagged "SMB".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Background_Reset : MonoBehaviour
{
    /// <summary>
    /// Mirrors the sprite currently shown on the Image. It is read from the Image at Start and
    /// updated whenever a new sprite is applied.
    /// </summary>
    internal Sprite Wallpaper; 
    private Sprite PassedWallpaper;
    private GameObject SMBObj;
    public GameObject FileBrowserObj;

    public delegate void MenuCloseAction();
    public static event MenuCloseAction CloseAll;
    public AnimationCurve FadeCurve;

    public Color normal = new Color(1f, 1f, 1f, 1f);
    public Color blackedout = new Color(0f, 0f, 0f, 1f);

    // Start is called before the first frame update
    void Start()
    {
        Wallpaper = gameObject.GetComponent<Image>().sprite;
        SMBObj = GameObject.FindGameObjectWithTag("SMB").gameObject;
    }

    public void SMBReset() {
        CloseAll();
        SMBObj.GetComponent<MenuManager>().ResetToDefault();
    }

    public void FadeAndChange(Sprite WallpaperImg)
    {
        // Forcing alpha to 1 makes the fade-out start from fully visible, even if an earlier fade
        // stopped midway.
        this.gameObject.GetComponent<CanvasGroup>().alpha = 1;
        PassedWallpaper = WallpaperImg;
        StartCoroutine(FadeAndChangeNeo());
    }

    //Don't run this unless you're prepared to say goodbye to your sanity
    IEnumerator FadeAndChangeNeo()
    {
        float journey = 0f;
        float time = 1f;
        
        // journey adds up frame time, and percent clamps journey/time to 0..1, so at 0.5 s percent
        // is 0.5. The curve then maps percent to the lerp factor that takes alpha from 1 down to
        // 0. The loop ends on the first frame journey passes 1 s, so the check below it always
        // holds.
        while(journey <= time)
        {
            Debug.Log($"Fading to: {journey}");
            journey += Time.deltaTime;
            float percent = Mathf.Clamp01(journey/time);

            // Evaluating the animation curve
            float curvePercent = FadeCurve.Evaluate(percent);
            
            // Lerping our values
            float CurrentLerp = Mathf.Lerp(1f, 0f, curvePercent);
            this.gameObject.GetComponent<CanvasGroup>().alpha = CurrentLerp;

            yield return null;
        }
        if(journey > time)
        {
            // The sprite changes only while the group is fully faded out; the fade back in starts
            // after that.
            Wallpaper = PassedWallpaper;
            this.gameObject.GetComponent<Image>().sprite = PassedWallpaper;
            StartCoroutine(FadeAndChangeAfterNeo());
        }
    }

    IEnumerator FadeAndChangeAfterNeo()
    {
        float journey = 0f;
        float time = 1f;
        
        while(journey <= time)
        {
            Debug.Log($"Fading to: {journey}");
            journey += Time.deltaTime;
            float percent = Mathf.Clamp01(journey/time);

            // Evaluating the animation curve
            float curvePercent = FadeCurve.Evaluate(percent);
            
            // Lerping our values
            float CurrentLerp = Mathf.Lerp(0f, 1f, curvePercent);
            this.gameObject.GetComponent<CanvasGroup>().alpha = CurrentLerp;

            yield return null;
        }
        if(journey > time)
        {
            // Stops every coroutine on this component, including a fade started by a second
            // FadeAndChange call.
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Applies whatever sprite FadeAndChange last stored, at once and with no fade.
    /// </summary>
    public void SwitchWallpaper() {
        Wallpaper = PassedWallpaper;
        this.gameObject.GetComponent<Image>().sprite = PassedWallpaper;
    }
}
