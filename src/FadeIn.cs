/*
 * Fades this object's CanvasGroup alpha in or out over half a second, shaped by FadeCurve. When a
 * fade-out ends, the window's WindowMovement_Helper type decides what happens next. Most chat
 * windows are only hidden and kept alive. Neko windows and all other types are destroyed. While
 * enabled, a chat window listens to MessageHelper.DelayEnd, which shows it again through
 * ChatUnhider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BrunoMikoski.TextJuicer;
using UnityEngine.SceneManagement;

public class FadeIn : MonoBehaviour
{
    public AnimationCurve FadeCurve;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        // Only windows that have a WindowMovement_Helper of type Chat subscribe. Every other
        // window never reacts to DelayEnd.
        if (GetComponent<WindowMovement_Helper>() != null)
            if ( GetComponent<WindowMovement_Helper>().MenuType == WindowTypes.Chat)
            {
                MessageHelper.DelayEnd += ChatUnhider;
            }

    }

    void OnDisable()
    {
        // The same checks as OnEnable, so the handler added there is removed. A destroyed window
        // is then no longer called.
        if (GetComponent<WindowMovement_Helper>() != null)
            if (GetComponent<WindowMovement_Helper>().MenuType == WindowTypes.Chat)
            {
                MessageHelper.DelayEnd -= ChatUnhider;
            }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void FadeInStart()
    {
        StartCoroutine(FadeInNeo());
    }

    IEnumerator FadeInNeo()
    {
        // journey counts elapsed seconds. percent is clamped, so the last frame evaluates the
        // curve at exactly 1 even when journey overshoots 0.5.
        float journey = 0f;
        float time = 0.5f;

        while (journey <= time)
        {
            journey = journey + Time.deltaTime;

            float percent = Mathf.Clamp01(journey / time);
            float curvePercent = FadeCurve.Evaluate(percent);
            float CurrentLerp = Mathf.Lerp(0f, 1f, curvePercent);

            gameObject.GetComponent<CanvasGroup>().alpha = CurrentLerp;

            yield return null;
        }
        if (journey > time)
        {
            // Ends only this fade-in, so a fade-out started meanwhile still closes or hides the
            // window.
            yield break;
        }
    }

    IEnumerator FadeOutNeo()
    {
        float journey = 0f;
        float time = 0.5f;
        // The fade-out sound (entry 2 of the AudioList on the object tagged SoundEffects) plays
        // once, at the start. It does not wait for the fade to finish.
        GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>().PlayGivenSound(2);
        
        while (journey <= time)
        {
            journey = journey + Time.deltaTime;

            float percent = Mathf.Clamp01(journey / time);
            float curvePercent = FadeCurve.Evaluate(percent);
            float CurrentLerp = Mathf.Lerp(1f, 0f, curvePercent);

            gameObject.GetComponent<CanvasGroup>().alpha = CurrentLerp;
            
            yield return null;
        }
        if (journey > time)
        {
            if (gameObject.GetComponent<WindowMovement_Helper>() != null)
            {
                // A chat window is hidden unless its ChildReference is tagged Day4GrayChat. A Neko
                // window goes to CatCloser. Any other type, including a Day4GrayChat chat, is
                // destroyed through Closer. With no WindowMovement_Helper, the object just stays
                // at alpha 0.
                if (gameObject.GetComponent<WindowMovement_Helper>().ChildReference.tag != "Day4GrayChat" && gameObject.GetComponent<WindowMovement_Helper>().MenuType == WindowTypes.Chat)
                    ChatHider();
                else if (gameObject.GetComponent<WindowMovement_Helper>().MenuType != WindowTypes.Neko)
                    Closer();
                else
                    CatCloser();
            }
            // Stops every coroutine this component is running, such as a fade-in started during
            // the fade-out, so none can set alpha after the close or hide.
            StopAllCoroutines();
        }
    }

    public void FadeOutStart()
    {
        StartCoroutine(FadeOutNeo());
    }

    public void Opener()
    {
        gameObject.GetComponent<CanvasGroup>().alpha = 0;
        FadeInStart();
    }

    public void Closer()
    {
        // Destroy takes effect at the end of the frame, so the WindowMovement lookup on the next
        // line still finds its component.
        Destroy(gameObject);
        gameObject.GetComponent<WindowMovement>().Destroy();
    }

    public void CatCloser()
    {
        Destroy(gameObject);
    }

    public void ChatUnhider()
    {
        FadeInStart();
        // This undoes ChatHider: input comes back along with the fade-in. ResetPosition then moves
        // the window back through its helper.
        gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        gameObject.GetComponent<CanvasGroup>().interactable = true;

        gameObject.GetComponent<WindowMovement_Helper>().ResetPosition();
    }

    public void ChatHider()
    {
        Debug.Log("Hiding");
        // The object is not destroyed here, only made invisible and unclickable, so ChatUnhider
        // can bring it back later.
        gameObject.GetComponent<CanvasGroup>().alpha = 0;
        gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        gameObject.GetComponent<CanvasGroup>().interactable = false;
    }
}
