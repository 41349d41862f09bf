using System.Collections;
using System.Collections.Generic; // needed to call Lists
using UnityEngine;

/// <summary>
/// Handles the hidden Pixelle icon. A client icon raises RevealIcon, and senders subscribed to it
/// either show the icon or start its dialogue.
/// </summary>
public class IconReveal : MonoBehaviour
{
    public bool SenderOrClient; //Sender is true, Client is false
    public bool IconOrPanel; //Set this to true if it's Pixelle's desktop icon, false for her panel button.


    public static event RevealAction RevealIcon;
    public delegate void RevealAction();

    /// <summary>
    /// Restores the revealed state on load if the "Pixelle" flag was saved earlier.
    /// </summary>
    void Start()
    {
        //This is to check for prior completion of the thing.
        if (ReminderHolder.FlagDatabase.ContainsKey("Pixelle") && IconOrPanel == false)
            {
                gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
                gameObject.GetComponent<CanvasGroup>().interactable = true;
                gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
    }

    IEnumerator PixelleForceReveal()
    {
        float journey = 0f;

        // The loop does not yield, so it finishes within one frame. The check inside it has the
        // same effect as running it once.
        while (journey <= 1f)
        {
            journey += Time.deltaTime;
            if (ReminderHolder.FlagDatabase.ContainsKey("Pixelle") && IconOrPanel == false)
            {
                gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
                gameObject.GetComponent<CanvasGroup>().interactable = true;
                gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }

        yield return null;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        // Only senders subscribe. Clients raise the event but never receive it.
        if(SenderOrClient == true)
        {
            RevealIcon += ReceiveRevealEvent;
        }
    }

    void OnDisable()
    {
        if(SenderOrClient == true)
        {
            RevealIcon -= ReceiveRevealEvent;
        }
    }

    //This comes from the client (Pixelle icon or button) and sends to reveal the icon. They
    //never actually open the window simultaneously.
    public void SendRevealEvent()
    {
        if (ReminderHolder.DayNumber > 1) //If Pixelle's reveal is already done, then this event is sent. But this code IS triggered when it disables, so we do this check instead.
        {
            gameObject.GetComponent<IconLauncher>().LaunchWindow();
        } else if (RevealIcon != null)
        {
            RevealIcon();
        }
        Debug.Log("Sending reveal event");
        
    }

    //This is the event received by the sender. Sender button for Pixelle and Thomas.
    void ReceiveRevealEvent()
    {
        // The first reveal happens only on day 1, before the flag exists. The panel button sets
        // the flag and, after one second, starts the dialogue bubble. The icon shows on day 1 even
        // if the panel's handler ran first and set the flag already.
        if ((!ReminderHolder.FlagDatabase.ContainsKey("Pixelle") || IconOrPanel == false) && ReminderHolder.DayNumber == 1)
        {
            if(IconOrPanel == false)
            {
                gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
                gameObject.GetComponent<CanvasGroup>().interactable = true;
                gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
            } else
            {
                if (!ReminderHolder.FlagDatabase.ContainsKey("Pixelle"))
                {
                    ReminderHolder.FlagDatabase.Add("Pixelle", 1);
                }
                Debug.Log("Triggering Pixelle bubble for object " + gameObject.name);
                StartCoroutine(WaitToTrigger());
            }
        } else if (ReminderHolder.FlagDatabase.ContainsKey("Pixelle") && IconOrPanel == true)
        {
            gameObject.GetComponent<DialogueSystemLogic_Simple>().PixelleActivate();
        }
    }

    IEnumerator WaitToTrigger()
    {
        yield return new WaitForSeconds(1f);
        gameObject.GetComponent<FlagHolder>().TriggerNextBubble_Pixelle(0);
    }
}
