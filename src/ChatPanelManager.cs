/*
 * Creates one VD2 dialogue-data instance per child and hands them to chat windows by sender, and
 * on day one starts the Pixelle chat. The list fills about 0.2 seconds after Start, and
 * DataDistributor reads it by fixed index.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using VIDE_Data;

public class ChatPanelManager : MonoBehaviour {

    /// <summary>
    /// One entry per child, added by WaitToCreate; DataDistributor reads slots 0 to 5.
    /// </summary>
    public List<VD2> dialogueDataInstances = new List<VD2>();

    private void Start() {
        // Six children give six coroutines and slots 0 to 5.
        for (int i = 0; i < transform.childCount; i++)
        {
            StartCoroutine(WaitToCreate());
        }
        StartCoroutine(WaitToTriggerPixelle());
    }

    private void Awake()
    {

    }

    private void Update()
    {

    }

    private IEnumerator WaitToTriggerPixelle() {
        // Fires well after the 0.2 second delay that fills dialogueDataInstances.
        yield return new WaitForSeconds(10f);
        if ((ReminderHolder.DayNumber == 1) && (ReminderHolder.FlagDatabase.ContainsKey("Pixelle"))) {
            // Uses the sixth child's FlagHolder, starting at bubble 0.
            transform.GetChild(5).GetComponent<FlagHolder>().TriggerNextBubble_Pixelle(0);
        }
    }

    private IEnumerator WaitToCreate() {
        yield return new WaitForSeconds(0.2f);
        dialogueDataInstances.Add(new VD2());
    }

    /// <summary>
    /// HENRY shares slot 2 with SAMUEL; an id without a case does nothing.
    /// </summary>
    public void DataDistributor(Sender_ID id, GameObject sender) {
        switch (id)
        {
            case Sender_ID.LAURA:
                sender.GetComponent<DialogueSystemLogic_Simple>().ReceiveData(dialogueDataInstances[0]);
                break;
            case Sender_ID.JENNI:
                sender.GetComponent<DialogueSystemLogic_Simple>().ReceiveData(dialogueDataInstances[1]);
                break;
            case Sender_ID.SAMUEL:
                sender.GetComponent<DialogueSystemLogic_Simple>().ReceiveData(dialogueDataInstances[2]);
                break;
            case Sender_ID.ANDY:
                sender.GetComponent<DialogueSystemLogic_Simple>().ReceiveData(dialogueDataInstances[3]);
                break;
            case Sender_ID.JOHN:
                sender.GetComponent<DialogueSystemLogic_Simple>().ReceiveData(dialogueDataInstances[4]);
                break;
            case Sender_ID.PIXELLE:
                sender.GetComponent<DialogueSystemLogic_Simple>().ReceiveData(dialogueDataInstances[5]);
                break;
            case Sender_ID.HENRY:
                sender.GetComponent<DialogueSystemLogic_Simple>().ReceiveData(dialogueDataInstances[2]);
                break;
        }
    }
}
