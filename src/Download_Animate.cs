/*
 * Animates a progress bar in download or connection mode and triggers unlocks and scene changes
 * around it. Awake records an unlock key chosen by EventType for downloads, or for EventType -1
 * and -2 starts a four-second wait. Start sends the boot scene to a login scene once Day1End is
 * flagged. Update grows the bar by random steps until IncrementRandom or IncrementConnection
 * clears IncrementStart, and on the following frame it runs the reveal, sound and fade once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Download_Animate : MonoBehaviour
{
    /// <summary>
    /// In download mode, 0, 1 and 2 choose the unlock key; -1 and -2 choose what WaitBeforeLoading
    /// does; 1 and -1 also choose the reveal in Update.
    /// </summary>
    public int EventType;
    public RectTransform BarRect;
    public GameObject IconToReveal;
    /// <summary>
    /// Copy of BarRect.sizeDelta whose width grows and is written back after each step.
    /// </summary>
    private Vector2 BarSize;
    /// <summary>
    /// True while growing; clearing it ends growth and allows the one-time reveal, which FadeStart
    /// then blocks from repeating.
    /// </summary>
    private bool IncrementStart = true;
    private bool FadeStart;

    public delegate void DownloadAction(string AppType);
    public static event DownloadAction DownloadFlag;
    public delegate void DownloadCompleteAction();
    public static event DownloadCompleteAction DownloadCompleteEvent;

    /// <summary>
    /// False selects download mode, true selects connection mode.
    /// </summary>
    public bool DownloadOrConnection;
    
    /// <summary>
    /// Three parallel arrays indexed by stage; each flag makes its stage's image swap happen only
    /// once.
    /// </summary>
    public Sprite[] ConnectionImages;
    public Transform[] ConnectionLocations;
    public bool[] ConnectionBools;
    private GameObject ClockObj;
    
    void Start()
    {
        BarSize = BarRect.sizeDelta;

        ClockObj = GameObject.FindGameObjectWithTag("MainCamera");
        Debug.Log("FirstBoot " + ReminderHolder.FlagDatabase.ContainsKey("FirstBoot"));
        // Once Day1End is flagged the boot scene is skipped: LoginGrayScene when Day3End is set
        // but Day4GrayEnd is not, otherwise LoginScene.
        if(SceneManager.GetActiveScene().name == "BootScene" && (ReminderHolder.FlagDatabase.ContainsKey("Day1End")))
        {
            if(ReminderHolder.FlagDatabase.ContainsKey("Day3End") && !ReminderHolder.FlagDatabase.ContainsKey("Day4GrayEnd"))
            {
                SceneManager.LoadScene("LoginGrayScene");
            }
            else
            {
                SceneManager.LoadScene("LoginScene");
            }
            
        }
       
    }

    void Awake()
    {
        // Only the first matching branch runs, and each key is added only if absent because
        // Dictionary.Add throws on duplicates. The furry branch also has the MainCamera's
        // ReminderHolder rebuild its string form of the flags at once.
        if(( !DownloadOrConnection && EventType == 0)&&(ReminderHolder.FlagDatabase.ContainsKey("DownloadMinori")== false) ) 
        {
             ReminderHolder.FlagDatabase.Add("DownloadMinori", 1); 
        }
        else if(( !DownloadOrConnection && EventType == 1)&&(ReminderHolder.FlagDatabase.ContainsKey("DownloadEggFriend")== false) )
        {
            ReminderHolder.FlagDatabase.Add("DownloadEggFriend", 1);
        }
        else if(( !DownloadOrConnection && EventType == 2)&&(ReminderHolder.FlagDatabase.ContainsKey("DownloadFurry")== false) )
        {
            Debug.Log("Furry Added");
            ReminderHolder.FlagDatabase.Add("DownloadFurry", 1);
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ReminderHolder>().ConvertDictionaryToString();
        }
        else if(EventType == -1 || EventType == -2)
        {
            StartCoroutine(WaitBeforeLoading(4));
        }

        
    }

    // Update is called once per frame
    void Update()
    {
        // Steps average 0.1, so a download bar growing from width 0 needs about 1000 frames.
        // IncrementRandom stops at 100 and IncrementConnection at 342, so the 102 and 345 guards
        // are never the limit.
        if(!DownloadOrConnection && IncrementStart && BarSize.x < 102)
        {
            IncrementRandom();
        }
        else if(DownloadOrConnection && IncrementStart && BarSize.x < 345)
        {
            IncrementConnection();
        }
        else if(!IncrementStart && !FadeStart)
        {
            // EventType 1 spawns the icon under the desktop panel, labels it and calls
            // ReminderHolder.MakeEggFile. EventType -1 fades the parent out and fades IconToReveal
            // in.
            if(IconToReveal != null && (EventType == 1))
            {
                IncrementStart = false;
                Debug.Log("Creating WRN icon");
                GameObject temp = Instantiate(IconToReveal, new Vector3(1,1,1), Quaternion.identity,GameObject.FindGameObjectWithTag("DesktopIconPanel").transform );
                temp.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Egg Friend";
                ReminderHolder.MakeEggFile();
                
                
            }
            else if(IconToReveal != null && EventType == -1)
            {
                
                transform.parent.gameObject.GetComponent<FadeIn>().FadeOutStart();
                IconToReveal.SetActive(true);
                IconToReveal.GetComponent<FadeIn>().FadeInStart();

            }
            
           
            
            // Setting FadeStart keeps this block from running again on later frames.
            FadeStart = true;
            GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>().PlayGivenSound(6);
            gameObject.GetComponent<FadeIn>().FadeOutStart();
        }
        

    }
    void IncrementRandom()
    {
        float r =UnityEngine.Random.Range(0f, 0.2f);
        BarSize.x = BarSize.x + r;
        BarRect.sizeDelta = BarSize;

        // The event is raised only when it has subscribers, and the fade runs only if a FadeIn
        // component is present.
        if(BarSize.x >=100 && IncrementStart)
        {
            Debug.Log("Starting fadeout");
            IncrementStart = false;
            if(DownloadFlag != null)
            {
                DownloadFlag("Download");
            }
            
            if(gameObject.GetComponent<FadeIn>() != null)
            {
                gameObject.GetComponent<FadeIn>().FadeOutStart();
            }
            
            
        }
    }

    void IncrementConnection()
    {
        // Stage boundaries: below 100 the step is up to 0.4 and shows image 0, below 300 up to 1.2
        // with image 1, below 342 up to 1.7 with image 2. At a width of 150, for example, stage
        // two is active.
        if(BarSize.x < 100)
    {
        float r =UnityEngine.Random.Range(0f, 0.4f);
        BarSize.x = BarSize.x + r;
        BarRect.sizeDelta = BarSize;
        
        if(ConnectionBools[0] == false)
        {   
            ConnectionBools[0] =true;
            ConnectionLocations[0].GetComponent<Image>().sprite = ConnectionImages[0];
        }


       
    }
    else if(BarSize.x < 300)
    {
        float r =UnityEngine.Random.Range(0f, 1.2f);
        BarSize.x = BarSize.x + r;
        BarRect.sizeDelta = BarSize;
        if(ConnectionBools[1] == false)
        {   
            ConnectionBools[1] =true;
            ConnectionLocations[1].GetComponent<Image>().sprite = ConnectionImages[1];
        }
    }
    else if(BarSize.x < 342)
    {
        float r =UnityEngine.Random.Range(0f, 1.7f);
        BarSize.x = BarSize.x + r;
        BarRect.sizeDelta = BarSize;
        if(ConnectionBools[2] == false)
        {   
            ConnectionBools[2] =true;
            ConnectionLocations[2].GetComponent<Image>().sprite = ConnectionImages[2];
        }
    }
    else if(IncrementStart)
    {
        IncrementStart = false;
         Debug.Log("Switching scene");
          gameObject.GetComponent<FadeIn>().FadeOutStart();
        if(GameObject.Find("Scene_Transition") != null)
        {
            Debug.Log("Scene Transition found");
        }
        GameObject.Find("Scene_Transition").GetComponent<Transition>().StartFadeToNewDay();
    }
    
    
    
    }

    /// <summary>
    /// After the given number of seconds, -2 starts the new-day transition and -1 fades the parent
    /// in and hides the active object named "Hello", since GameObject.Find only returns active
    /// objects.
    /// </summary>
    IEnumerator WaitBeforeLoading(float time)
    {
        yield return new WaitForSeconds(time);
        Debug.Log("Starting transition with Event Type: " + EventType);
        if(EventType == -2)
        {
            GameObject.Find("Scene_Transition").GetComponent<Transition>().StartFadeToNewDay();
        }
        else if(EventType == -1)
        {
            transform.parent.gameObject.GetComponent<FadeIn>().FadeInStart();
            GameObject.Find("Hello").SetActive(false);
        }
        
    }
}
