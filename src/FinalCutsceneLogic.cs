/*
 * Plays a closing slideshow on this object's Image. Each slide change waits in a coroutine that
 * then starts the next one. The first step begins after 2 seconds and also starts the AudioSource.
 * Each slide then stays up for its own entry in TimeForEachSlide. After the last slide, the
 * Transition component on Transition starts the fade to a new day.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalCutsceneLogic : MonoBehaviour
{
    public GameObject Transition;
    public Sprite[] CutsceneSlides;

    /// <summary>
    /// Starts at -1 so the first step plays the audio and then moves to slide 0.
    /// </summary>
    private int CurrentSlide = -1;
    public float[] TimeForEachSlide;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitForNextSlide(2f));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator WaitForNextSlide(float Time)
    {
        yield return new WaitForSeconds(Time);
        if(CurrentSlide == -1)
        {
            gameObject.GetComponent<AudioSource>().Play();
        }
        Debug.Log(CurrentSlide);
        // Trace: -1 becomes 0, and so on up to 9, which becomes 10. When CurrentSlide is 10, the
        // next step takes the else branch. So slides 0 through 10 are shown, and both arrays need
        // at least 11 entries.
        if (CurrentSlide <10)
        {
            CurrentSlide++;
            gameObject.GetComponent<UnityEngine.UI.Image>().sprite = CutsceneSlides[CurrentSlide];
            StartCoroutine(WaitForNextSlide(TimeForEachSlide[CurrentSlide]));
        } else
        {
            Transition.GetComponent<Transition>().StartFadeToNewDay();
        }
    }
}
