/*
 * Holds the glitch material used during scene transitions and a FadeOutStarted flag.
 * GlitchFadeTransition starts the fade-in on whichever transition object is active. It then
 * switches the glitch on or off depending on ReminderHolder.Graymode. StartGlitchEffect and
 * StopGlitchEffect set the same flag and material directly. The glitch material comes from the
 * AlternateLinkHolder's AndyGlitch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlitchHolder : MonoBehaviour
{
    public Material GlitchMaterial;

    public bool FadeOutStarted;
    public GameObject SceneTrans;
    public GameObject SceneTransGray;

    void OnEnable()
    {
        FadeOutStarted = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GlitchFadeTransition()
    {
        Debug.Log("Transition starting (lol) - bool status: " + FadeOutStarted);

        // FadeOutStarted is cleared first, so the block below runs on every call.
        FadeOutStarted = false;
        if (FadeOutStarted == false)
        {
            if (SceneTrans.activeInHierarchy == true)
                SceneTrans.GetComponent<Transition>().StartFadeIn();
            else
            {
                // When the normal transition is inactive, the gray one fades in instead, and the
                // normal one's alpha is set to 0 so it cannot show.
                SceneTransGray.GetComponent<Transition>().StartFadeIn();
                SceneTrans.GetComponent<CanvasGroup>().alpha = 0;
            }

            // Coming out of graymode, the flag is cleared and the glitch material is dropped.
            // Otherwise the glitch turns on and FadeOutStarted is set.
            if (ReminderHolder.Graymode == true)
            {
                ReminderHolder.Graymode = false;
                GlitchMaterial = null;
            }
            else
            {
                FadeOutStarted = true;
                GlitchMaterial = gameObject.GetComponent<AlternateLinkHolder>().AndyGlitch;
            }
        }
    }

    public void StartGlitchEffect()
    {
        Debug.Log("Starting glitch");
        FadeOutStarted = true;
        GlitchMaterial = gameObject.GetComponent<AlternateLinkHolder>().AndyGlitch;
    }

    public void StopGlitchEffect()
    {
        FadeOutStarted = false;
        GlitchMaterial = null;
    }
}
