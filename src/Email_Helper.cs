/*
 * Switches an email window between an inbox pane and an outbox pane, and lets it raise a shared
 * "Email" event. Each switch fully shows one CanvasGroup and fully hides the other. It also moves
 * a marker object just below the tab button that was chosen.
 */
using UnityEngine;
using BrunoMikoski.TextJuicer;
using UnityEngine.UI;

public class Email_Helper : MonoBehaviour
{
    public CanvasGroup InboxObj;
    public CanvasGroup OutboxObj;

    public RectTransform InboxButton;
    public RectTransform OutboxButton;

    public Text SenderSlot;
    public Text RecipientSlot;

    public GameObject RedDot;

    public delegate void EmailAction(string AppType);
    /// <summary>
    /// Static, so one subscriber list serves every instance, and any listener receives the app name
    /// as its string argument.
    /// </summary>
    public static event EmailAction EmailFlag;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SwitchToInbox()
    {
        InboxObj.alpha = 1;
        InboxObj.interactable = true;
        InboxObj.blocksRaycasts = true;
        OutboxObj.alpha = 0;
        OutboxObj.interactable = false;
        OutboxObj.blocksRaycasts = false;
        // The marker sits 0.08 world units below the button's position. The button is read on each
        // switch, so the marker still lines up if the button has moved.
        RedDot.transform.position = InboxButton.position - new Vector3(0, 0.08f, 0);
        Debug.Log("Switching to Inbox");
    }

    public void SwitchToOutbox()
    {
        InboxObj.alpha = 0;
        InboxObj.interactable = false;
        InboxObj.blocksRaycasts = false;
        OutboxObj.alpha = 1;
        OutboxObj.interactable = true;
        OutboxObj.blocksRaycasts = true;
        RedDot.transform.position = OutboxButton.position - new Vector3(0, 0.08f, 0);
        Debug.Log("Switching to Outbox");
    }

    public void EmailFlagSender()
    {
        // With no subscribers the event is null, and invoking it would throw a
        // NullReferenceException. In that case nothing is sent or logged.
        if(EmailFlag != null)
        {
            EmailFlag("Email");
            Debug.Log("Email flag sent");
        }

    }
}
