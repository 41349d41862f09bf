/*
 * Handles chat UI buttons. Two methods load a homepage prefab into the CurrentWindow of the
 * MenuManager three parents up; the helpers page is chosen by day number and a flag. Six activate
 * methods forward to DialogueSystemLogic_Simple on the object named "JohnPanel", except on day 9
 * or in gray mode. The class also declares static react, activate and deactivate events for each
 * character delegate type.
 */
using UnityEngine;

public class ChatEventSender : MonoBehaviour
{
    /// <summary>
    /// All six delegate types take no arguments and return nothing, so the events differ only in
    /// their declared type.
    /// </summary>
    public delegate void LauraAction();
    public delegate void JenniAction();
    public delegate void SamuelAction();
    public delegate void AlexAction();
    public delegate void AndyAction();
    public delegate void JohnAction();

    public GameObject PGFans_Homepage;
    public GameObject GameHelpers_Homepage;
    public GameObject GameHelpers_Alt;

    public static event LauraAction LauraReact;
    public static event LauraAction LauraActivateEvent;
    public static event LauraAction LauraDeactivate;
    public static event JenniAction JenniReact;
    public static event JenniAction JenniActivateEvent;
    public static event JenniAction JenniDeactivate;
    public static event SamuelAction SamuelReact;
    public static event SamuelAction SamuelActivateEvent;
    public static event SamuelAction SamuelDeactivate;
    public static event AlexAction AlexReact;
    public static event AlexAction AlexActivateEvent;
    public static event AlexAction AlexDeactivate;
    public static event AndyAction AndyReact;
    public static event AndyAction AndyActivateEvent;
    public static event AndyAction AndyDeactivate;
    public static event JohnAction JohnReact;
    public static event JohnAction JohnActivateEvent;
    public static event JohnAction JohnDeactivate;
    public static event JohnAction PixelleReact;
    public static event JohnAction PixelleActivateEvent;
    public static event JohnAction PixelleDeactivate;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SwitchToPGFans() 
    {
        // Needs the MenuManager exactly three parents above this object and a Panel_Logic on its
        // CurrentWindow.
        transform.parent.transform.parent.transform.parent.GetComponent<MenuManager>().CurrentWindow.GetComponent<Panel_Logic>().LoadNewPage(PGFans_Homepage);
    }

    public void SwitchToGamehelpers() 
    {
        // The normal homepage loads only when the day is not 4 and the flag is unset. Either
        // condition alone selects the alternate page, so day 4 always gets the alternate.
        if(ReminderHolder.DayNumber != 4 && !ReminderHolder.FlagDatabase.ContainsKey("SeeYouSpaceCowboy")) {
            transform.parent.transform.parent.transform.parent.GetComponent<MenuManager>().CurrentWindow.GetComponent<Panel_Logic>().LoadNewPage(GameHelpers_Homepage);
        } else {
            transform.parent.transform.parent.transform.parent.GetComponent<MenuManager>().CurrentWindow.GetComponent<Panel_Logic>().LoadNewPage(GameHelpers_Alt);
        }
    }

    public void LauraActivate()
    {
        // Every activate method repeats this guard, and on day 9 or in gray mode the call is
        // silently dropped. GameObject.Find searches by name on each call and finds only active
        // objects, so "JohnPanel" must be active.
        if (ReminderHolder.DayNumber != 9 && !ReminderHolder.Graymode) {
            GameObject.Find("JohnPanel").GetComponent<DialogueSystemLogic_Simple>().LauraActivate();
        }
    }
    public void JenniActivate()
    {
        if (ReminderHolder.DayNumber != 9 && !ReminderHolder.Graymode) {
            GameObject.Find("JohnPanel").GetComponent<DialogueSystemLogic_Simple>().JenniActivate();
        }
    }
    public void SamuelActivate()
    {
        if (ReminderHolder.DayNumber != 9 && !ReminderHolder.Graymode) {
            GameObject.Find("JohnPanel").GetComponent<DialogueSystemLogic_Simple>().SamuelActivate();
        }
    }
    public void AndyActivate()
    {
        if (ReminderHolder.DayNumber != 9 && !ReminderHolder.Graymode) {
            GameObject.Find("JohnPanel").GetComponent<DialogueSystemLogic_Simple>().AndyActivate();
        }
    }
    public void JohnActivate()
    {
        if (ReminderHolder.DayNumber != 9 && !ReminderHolder.Graymode) {
            GameObject.Find("JohnPanel").GetComponent<DialogueSystemLogic_Simple>().JohnActivate();
        }
    }
    public void PixelleActivate()
    {
        if (ReminderHolder.DayNumber != 9 && !ReminderHolder.Graymode) {
            GameObject.Find("JohnPanel").GetComponent<DialogueSystemLogic_Simple>().PixelleActivate();
        }
    }
}
