/*
 * Drives a full-screen fade on this object's CanvasGroup and, once the canvas is opaque, moves the
 * game on. It either swaps the normal and gray desktop siblings under the same parent, or it loads
 * the next scene from the progress flags. Update runs a countdown each frame, chosen by IsFadeIn,
 * so StartFadeIn or StartFadeToNewDay must first set the timer, the step sizes and the flags.
 * Progress and gray-mode state are shared through ReminderHolder's static fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Transition : MonoBehaviour
{
    /// <summary>
    /// Counts frames, not seconds: FadeIn and FadeOut subtract 1 on each Update until it reaches 0.
    /// </summary>
    public float timer;
    private float InitialTimer;
    /// <summary>
    /// Fade mode read by Update: 1 runs FadeIn, 2 runs FadeOut, and any other value leaves the
    /// canvas alone.
    /// </summary>
    public int IsFadeIn;
    /// <summary>
    /// Set once the fade-in has reached 0 and fired its change, so that change happens only once
    /// per StartFadeIn or StartFadeToNewDay.
    /// </summary>
    private bool FadeInDone;
    private bool SceneLoaded;
    /// <summary>
    /// Chooses what a finished fade does: true loads a real scene, and false swaps the normal and
    /// gray siblings in place.
    /// </summary>
    private bool DayTransition;
    private Dictionary<string, int> ClockObj;
    public AnimationCurve animationCurve;
    public Sprite LockWallpaper;
    public GameObject PasswordPromptWindow;
    public AudioSource BGM;
    private float FadeValue;
    private float BGMFadeValue;
    public GameObject TextCamObj;

    /// <summary>
    /// Used only by CheckForDayEnd_OLD; the other methods read the static ReminderHolder.DayNumber
    /// instead.
    /// </summary>
    public int DayNumber = 1;

    public delegate void ChatAction(string AppType);
    public static event ChatAction ChatFlag;
    public delegate void ChatCloseAction();
    public static event ChatCloseAction ChatCloseFlag;

    // Start is called before the first frame update
    void Start()
    {
        // The parent's name tells which desktop this overlay belongs to, and the global gray flag
        // is set to match.
        if (this.transform.parent.name == "NormalScene")
        {
            ReminderHolder.Graymode = false;
            Debug.Log("Stopping glitch");
        }
        else if (this.transform.parent.name == "GrayMode")
        {
            ReminderHolder.Graymode = true;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GlitchHolder>().StartGlitchEffect();
            Debug.Log("Starting glitch");
        }

        // Kept so that later fades can restore the frame count after an earlier fade has run it
        // down.
        InitialTimer = timer;
        Debug.Log("Initial Timer: " + timer);
        // Step per frame so that the alpha rises by 1 over the whole countdown, e.g. a timer of 60
        // gives about 0.0167 per frame.
        FadeValue = 1f / timer;

        if (BGM != null)
        {
            // Music drops by its whole starting volume over the same frames, e.g. a volume of 0.6
            // and a timer of 60 give 0.01 per frame.
            BGMFadeValue = BGM.volume / timer;
        }

    }
    
    // Update is called once per frame
    void Update()
    {
        if (IsFadeIn == 1)
        {
            FadeIn();
        }
        else if (IsFadeIn == 2)
        {
            FadeOut();
        }
    }

    public void StartFadeIn()
    {
        // A timer below 100, such as one already counted down to 0, is restored to the start
        // value; a value of 100 or more is kept as set.
        if (timer < 100)
        {
            timer = InitialTimer;
        }
        Debug.Log("Starting fade in, timer: " + timer);
        IsFadeIn = 1;
        FadeValue = 1f / timer;
        if (BGM != null)
        {
            BGMFadeValue = BGM.volume / timer;
        }
        FadeInDone = false;
        SceneLoaded = false;
        DayTransition = false;
    }

    public void StartFadeToNewDay()
    {
        IsFadeIn = 1;
        FadeInDone = false;
        SceneLoaded = false;
        DayTransition = true;
        if (timer < 100)
        {
            timer = InitialTimer;
        }
        //hardcode Day 4: extend timer
        if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ReminderHolder>() != null && ReminderHolder.DayNumber == 4)
        {
            timer = InitialTimer * 2;
        }
        FadeValue = 1f / timer;
        if (BGM != null)
        {
            BGMFadeValue = BGM.volume / timer;
        }
    }

    public void FadeIn()
    {
        if (!FadeInDone)
        {
            // The step is added to the current alpha rather than setting it, so the fade starts
            // from whatever alpha the canvas already has.
            if (timer > 0)
            {
                timer -= 1;
                this.gameObject.GetComponent<CanvasGroup>().alpha = this.gameObject.GetComponent<CanvasGroup>().alpha + FadeValue;
                if (BGM != null)
                {
                    BGM.volume = BGM.volume - BGMFadeValue;
                }
            }
            if (timer <= 0)
            {
                ChatFlagger();
                Debug.Log("Starting scene load");
                if (!DayTransition)
                {
                    FakeSceneLoader();
                }
                else
                {
                    SceneLoader();
                }
                FadeInDone = true;
                // When entering gray mode, three glitch shader properties are turned on only while
                // displacement wrapping is still off. The second AudioSource on the parent of the
                // SoundEffects-tagged object is then played.
                if (this.transform.parent.name == "GrayMode")
                {
                    //play effects
                    if (TextCamObj.GetComponent<GlitchCamera>().GlitchMaterial.GetFloat("_WrapDispCoords") == 0)
                    {
                        TextCamObj.GetComponent<GlitchCamera>().GlitchMaterial.SetFloat("_WrapDispCoords", 1);
                        TextCamObj.GetComponent<GlitchCamera>().GlitchMaterial.SetFloat("_DispGlitchOn", 1);
                        TextCamObj.GetComponent<GlitchCamera>().GlitchMaterial.SetFloat("_ColorGlitchOn", 1);          
                    }
                    AudioSource[] SFXSounds = GameObject.FindGameObjectWithTag("SoundEffects").transform.parent.GetComponents<AudioSource>();
                    SFXSounds[1].Play();
                }
            }
        }      
    }

    public IEnumerator FadeInNeo()
    {
        // Time-based form of FadeIn: alpha follows animationCurve from 0 to 1 over 2 seconds of
        // frame time, e.g. at a journey of 0.5 the curve is sampled at 0.25.
        float journey = 0f;
        while (journey <= 2f)
        {
            Debug.Log(journey);
            journey = journey + Time.deltaTime;
            float percent = Mathf.Clamp01(journey / 2f);
            float curvePercent = animationCurve.Evaluate(percent);
            float CurrentLerp = Mathf.Lerp(0f, 1f, curvePercent);
            this.gameObject.GetComponent<CanvasGroup>().alpha = CurrentLerp;
            yield return null;
        }
        if (journey > 2f)
        {
            // The loop ends only after journey passes 2, so this block finishes the fade in the
            // same way FadeIn does.
            ChatFlagger();
            if (!DayTransition)
            {
                FakeSceneLoader();
            }
            else
            {
                SceneLoader();
            }
            if (this.transform.parent.name == "GrayMode")
            {
                //play effects
                AudioSource[] SFXSounds = GameObject.FindGameObjectWithTag("SoundEffects").transform.parent.GetComponents<AudioSource>();
                SFXSounds[1].Play();
            }
            StopAllCoroutines();
        }
    }

    public IEnumerator FadeOutNeo()
    {
        // Mirror of FadeInNeo: alpha goes from 1 to 0 over 2 seconds, then the overlay stops
        // catching input and the Text on its second child is hidden.
        float journey = 0f;
        while (journey <= 2f)
        {
            Debug.Log(journey);
            journey = journey + Time.deltaTime;
            float percent = Mathf.Clamp01(journey / 2f);
            float curvePercent = animationCurve.Evaluate(percent);
            float CurrentLerp = Mathf.Lerp(1f, 0f, curvePercent);
            this.gameObject.GetComponent<CanvasGroup>().alpha = CurrentLerp;
            yield return null;
        }
        if (journey > 2f)
        {
            this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
            this.gameObject.GetComponent<CanvasGroup>().interactable = false;
            this.transform.GetChild(1).GetComponent<Text>().enabled = false;
            StopAllCoroutines();
        }
    }


    private void SceneLoader()
    {
        // Branch order matters. BootScene and a first LoginScene visit are routed by scene name.
        // After that, a day number of 1, 2, 3, 4 or 9 wins before the remaining scene-name checks
        // are reached.
        string SceneName = SceneManager.GetActiveScene().name;
        Debug.Log("Day #: " + ReminderHolder.DayNumber);
        if (SceneName == "BootScene")
        {
            SceneManager.LoadScene("LoginScene");
        }
        else if ((SceneName == "LoginScene") && (!SceneLoaded))
        {
            SceneLoaded = true;
            Debug.Log("Login transition");
            // Flags are tested from the latest progress down, so the furthest day reached picks
            // the scene, e.g. with Day1End and Day2End both set, Day3 loads. UnlockJohn is removed
            // once used, so it acts only once.
            if (ReminderHolder.FlagDatabase.ContainsKey("UnlockJohn"))
            {
                ReminderHolder.FlagDatabase.Remove("UnlockJohn");
                SceneManager.LoadScene("DadScene");
            }
            else if (ReminderHolder.FlagDatabase.ContainsKey("Day4GrayEnd"))
            {
                SceneManager.LoadScene("Day4");
            }
            else if (ReminderHolder.FlagDatabase.ContainsKey("Day3End"))
            {
                SceneManager.LoadScene("Day4Gray");
            }
            else if (ReminderHolder.FlagDatabase.ContainsKey("Day2End"))
            {
                SceneManager.LoadScene("Day3");
            }
            else if (ReminderHolder.FlagDatabase.ContainsKey("Day1End"))
            {
                SceneManager.LoadScene("Day2");
            }
            else
            {
                SceneManager.LoadScene("TestScene");
            }           
        }
        else if ((ReminderHolder.DayNumber == 1)|| (ReminderHolder.DayNumber == 2) || (ReminderHolder.DayNumber == 9))
        {
            Debug.Log("Day1/2/4G transition");
            SceneManager.LoadScene("LoginScene");
        }
        else if (ReminderHolder.DayNumber == 3)
        {
            Debug.Log("Day3 transition");
            SceneManager.LoadScene("LoginGrayScene");
        }
        else if (ReminderHolder.DayNumber == 4)
        {
            Debug.Log("Day 4 transition");

            SceneManager.LoadScene("EndingScene");
        }
        else if (SceneName == "EndingScene")
        {
            SceneManager.LoadScene("CreditsScene");
        }
        else if (SceneName == "CreditsScene")
        {
            Application.Quit();
        }
        else if (SceneName == "LoginGrayScene")
        {
            SceneManager.LoadScene("Day4Gray");
        }

        // Runs after every branch, so the next call falls through to the scene-name checks unless
        // a day number is set again.
        ReminderHolder.DayNumber = 0;
    }

    private void FakeSceneLoader()
    {
        // Swaps desktops without loading a scene. The sibling at index 1 or 0 under the
        // grandparent is activated, and the matching CRT preset is loaded from Resources. This
        // object's own parent is then turned off, which also stops this component's Update.
        if (this.transform.parent.name == "NormalScene")
        {
            Debug.Log("Switching to graymode");
            this.transform.parent.transform.parent.GetChild(1).gameObject.SetActive(true);
            //CRT/VNT Gray
            TextCamObj.GetComponent<SimpleCRT>().curPreset = Resources.Load("CRT_Filters/LCD_Gray") as Preset;
            ReminderHolder.ChatOpen = false;
            ReminderHolder.Graymode = true;
            this.transform.parent.gameObject.SetActive(false);
        }
        else if (this.transform.parent.name == "GrayMode")
        {
            this.transform.parent.transform.parent.GetChild(0).gameObject.SetActive(true);
            //CRT/VNT NORMAL
            TextCamObj.GetComponent<SimpleCRT>().curPreset = Resources.Load("CRT_Filters/LCD") as Preset;
            ReminderHolder.ChatOpen = false;
            ReminderHolder.Graymode = false;
            this.transform.parent.gameObject.SetActive(false);
            Gray_Activator.GraymodeEntry = false;
        }

        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GlitchHolder>().FadeOutStarted = false;

    }


    private void FadeOut()
    {
        // Runs only while the second child's Text is enabled. At 0 the overlay stops blocking
        // clicks and that child object is deactivated.
        if (this.transform.GetChild(1).GetComponent<Text>().enabled)
        {
            if (timer > 0)
            {
                timer -= 1;
                this.gameObject.GetComponent<CanvasGroup>().alpha = this.gameObject.GetComponent<CanvasGroup>().alpha - FadeValue;
            }
            else if (timer <= 0)
            {
                this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
                this.gameObject.GetComponent<CanvasGroup>().interactable = false;
                this.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    private void ChatFlagger()
    {
        // A static event with no subscribers is null, so raising it without this check would
        // throw.
        if (ChatFlag != null)
        {
            ChatFlag("Chat");
        }
    }

    public void SetTransition()
    {
        this.gameObject.GetComponent<Image>().enabled = true;
        GameObject.Find("Scene_Transition_Text").GetComponent<Text>().enabled = true;
    }

    /// <summary>
    /// Tests the instance DayNumber and clears it to 0 after any outcome. On day 4 without an end
    /// flag, it launches a window through IconLauncher instead of ending the day.
    /// </summary>
    public void CheckForDayEnd_OLD()
    {
        if ((DayNumber == 1) && (ReminderHolder.FlagDatabase.ContainsKey("Day1End")))
        {
            StartFadeToNewDay();
        }
        else if ((DayNumber == 2) && (ReminderHolder.FlagDatabase.ContainsKey("Day2End")))
        {
            StartFadeToNewDay();
        }
        else if ((DayNumber == 3) && (ReminderHolder.FlagDatabase.ContainsKey("Day3End")))
        {
            StartFadeToNewDay();
        }
        else if ((DayNumber == 4) && (ReminderHolder.FlagDatabase.ContainsKey("Day4GrayEnd")))
        {
            StartFadeToNewDay();
        }
        else if ((DayNumber == 4) && (ReminderHolder.FlagDatabase.ContainsKey("Day4End")))
        {
            StartFadeToNewDay();
        }
        else if (DayNumber == 4)
        {
            this.gameObject.GetComponent<IconLauncher>().LaunchWindow();
        }
        else
        {
            GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>().PlayGivenSound(7);
        }
        DayNumber = 0;
    }

    public void CheckForDayEnd()
    {
        // The flag dictionary is converted to a string on every call, before the day checks.
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ReminderHolder>().ConvertDictionaryToString();
        // Each day needs its own end flag, with day 9 paired to Day4GrayEnd. Any other case plays
        // sound 7 from the AudioList and nothing else happens.
        if ((ReminderHolder.DayNumber == 1) && (ReminderHolder.FlagDatabase.ContainsKey("Day1End")))
        {
            StartFadeToNewDay();
        }
        else if ((ReminderHolder.DayNumber == 2) && (ReminderHolder.FlagDatabase.ContainsKey("Day2End")))
        {
            StartFadeToNewDay();
        }
        else if ((ReminderHolder.DayNumber == 3) && (ReminderHolder.FlagDatabase.ContainsKey("Day3End")))
        {
            StartFadeToNewDay();
        }
        else if ((ReminderHolder.DayNumber == 4) && (ReminderHolder.FlagDatabase.ContainsKey("Day4End")))
        {
            StartFadeToNewDay();
        }
        else if ((ReminderHolder.DayNumber == 9) && (ReminderHolder.FlagDatabase.ContainsKey("Day4GrayEnd")))
        {
            StartFadeToNewDay();
        }
        else
        {
            GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>().PlayGivenSound(7);
        }
    }

    private IEnumerator LockDesktop(bool UpOrDown)
    {
        // Tweens the CRT material's _Jitter and _Wobble over 2 seconds: false raises them from
        // 0.05 to 1, and true lowers them from 1 back to 0.05.
        float journey = 0f;
        while (journey <= 2f)
        {
            journey = journey + Time.deltaTime;
            float percent = Mathf.Clamp01(journey / 2f);
            float curvePercent = animationCurve.Evaluate(percent);
            if (!UpOrDown)
            {
                float CurrentLerp = Mathf.Lerp(0.05f, 1f, curvePercent);
                TextCamObj.GetComponent<SimpleCRT>().mat.SetFloat("_Jitter", CurrentLerp);
                TextCamObj.GetComponent<SimpleCRT>().mat.SetFloat("_Wobble", CurrentLerp);
                yield return null;
            }
            else
            {
                float CurrentLerp = Mathf.Lerp(1f, 0.05f, curvePercent);
                TextCamObj.GetComponent<SimpleCRT>().mat.SetFloat("_Jitter", CurrentLerp);
                TextCamObj.GetComponent<SimpleCRT>().mat.SetFloat("_Wobble", CurrentLerp);
                yield return null;
            }
        }
        // After the rise, the sibling at index 0 fades to LockWallpaper and a falling tween
        // starts, so the distortion peaks while the wallpaper changes. That call also stops this
        // coroutine, which loses nothing because it has already reached its end.
        if ((journey > 2f) && (!UpOrDown))
        {            
            this.transform.parent.GetChild(0).gameObject.GetComponent<Background_Reset>().FadeAndChange(LockWallpaper);
            LockDesktopStart(true);
        }

    }

    public void LockDesktopStart(bool UpOrDown)
    {
        // Only one tween may run at a time, and any fade coroutine running on this component is
        // stopped as well.
        StopAllCoroutines();
        StartCoroutine(LockDesktop(UpOrDown));
    }
}
