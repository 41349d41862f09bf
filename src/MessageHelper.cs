/*
 * Counts down a per-message Delay and, once it reaches zero, asks the DialogueSystemLogic_Simple
 * four parents up to check the next dialogue with data, then disables itself.
 */
using UnityEngine;
using UnityEngine.Events;
using VIDE_Data;
using TMPro;
using UnityEngine.UI;

public class MessageHelper : MonoBehaviour
{
    public Text TextAnchor;
    public Text NameAnchor;
    public Image BubbleAnchor;
    public GameObject MediaButton;
    internal Text MessageText;
    internal float Delay;
    internal GameObject itemPopUp;
    internal GameObject uiContainer;
    internal Sender_ID SenderID;
    private bool NewDataLoaded;
    private bool DelayOver;
    internal VD2 data;

    public delegate void DelayAction();
    public static event DelayAction DelayEnd;
    // Start is called before the first frame update
    void Start()
    {

    }

    void LateUpdate()
    {
    }

    /// <summary>
    /// Delay 0.3 shrinks each call until it is ≤ 0. Then, if TextAnchor is set, it fires
    /// NextDialogueChecker once and drops by 1 to below -0.9, so the following call ends it.
    /// </summary>
    void DelayDecrement()
    {
        if (Delay > 0)
        {
            Delay -= Time.deltaTime * 1.0f;
        } else if(Delay <= 0 && Delay >= -0.9f && TextAnchor != null)
        {
            transform.parent.transform.parent.transform.parent.transform.parent.GetComponent<DialogueSystemLogic_Simple>().NextDialogueChecker(data);
            Delay -= 1;
        }
        else
        {
            DelayOver = true;
            gameObject.GetComponent<MessageHelper>().enabled = false;
        }
    }
}
