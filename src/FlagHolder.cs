/*
 * Keeps one character's dialogue flags as integer keys in FlagDict. It gives itself to the
 * ReminderHolder on the main camera whenever SaveAllFlagsEvent fires. The TriggerNextBubble
 * methods make a panel produce its next bubble by hand. Each method uses a fixed index into the
 * AllOtherPanels list of this object's DialogueSystemLogic_Simple. The local and Laura variants
 * also record the flag, either in this dictionary or in panel 0's.
 */
using System.Collections.Generic;
using UnityEngine;
using BrunoMikoski.TextJuicer;

[System.Serializable]
public class FlagHolder : MonoBehaviour
{
    [SerializeField]
    internal Dictionary<int, int> FlagDict;

    public Sender_ID HolderName;
    DialogueSystemLogic_Simple MyDialogue;
    public GameObject Clock;
    // Start is called before the first frame update
    void Start()
    {
        MyDialogue = gameObject.GetComponent<DialogueSystemLogic_Simple>();
        FlagDict = new Dictionary<int, int>();
        // Overrides any inspector value with the object tagged MainCamera, which is where the
        // ReminderHolder is looked up.
        Clock = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        ReminderHolder.SaveAllFlagsEvent += SendFlagsToMommy;
    }

    void OnDisable()
    {
        ReminderHolder.SaveAllFlagsEvent -= SendFlagsToMommy;
    }

    void SendFlagsToMommy()
    {
        Clock.GetComponent<ReminderHolder>().SaveOrLoadOneFlagSet(HolderName, gameObject.GetComponent<FlagHolder>(), false);
    }

    public void CheckForFlag(int FlagInt)
    {
        if (FlagDict.ContainsKey(FlagInt))
        {
            Debug.Log("FlagInt " + FlagInt + " is the same as current NodeID " + MyDialogue.MyData.nodeData.nodeID);
            // A flag recorded earlier, for example by TriggerNextBubble_Local's else branch, makes
            // panel 0 load new dialogue.
            MyDialogue.AllOtherPanels[0].GetComponent<DialogueSystemLogic_Simple>().LoadNewDialogue();
        }
    }

    public void TriggerNextBubble_Local(int FlagInt)
    {
        Debug.Log("FlagInt " + FlagInt + " and NodeID is " + MyDialogue.MyData.nodeData.nodeID);
        // A flag that matches this panel's current node is recorded here and produces a bubble at
        // once. Any other flag is stored in panel 0's FlagHolder for its CheckForFlag to find.
        // Dictionary.Add throws if that key is already present, so each flag can be added only
        // once per dictionary.
        if(gameObject.GetComponent<DialogueSystemLogic_Simple>().MyData.nodeData.nodeID == FlagInt)
        {
            FlagDict.Add(FlagInt, 1);
            gameObject.GetComponent<DialogueSystemLogic_Simple>().ManuallyMakeBubble();
        }
        else
            MyDialogue.AllOtherPanels[0].GetComponent<FlagHolder>().FlagDict.Add(FlagInt, 1);
    }

    public void TriggerNextBubble_Laura(int FlagInt)
    {
        Debug.Log("FlagInt " + FlagInt + " and NodeID is " + MyDialogue.MyData.nodeData.nodeID);
        // Records the flag locally but makes the bubble on panel 0. Like the other Add calls, a
        // repeated flag throws.
        FlagDict.Add(FlagInt, 1);
        MyDialogue.AllOtherPanels[0].GetComponent<DialogueSystemLogic_Simple>().ManuallyMakeBubble();
    }
     
    public void TriggerNextBubble_Jenni(int FlagInt)
    {
        // Panel indices are fixed: 1 here, then 2, 3, 4 and 5 in the methods below.
        MyDialogue.AllOtherPanels[1].GetComponent<DialogueSystemLogic_Simple>().ManuallyMakeBubble();
    }

    public void TriggerNextBubble_Samuel(int FlagInt)
    {
        MyDialogue.AllOtherPanels[2].GetComponent<DialogueSystemLogic_Simple>().ManuallyMakeBubble();
    }

    public void TriggerNextBubble_Andy(int FlagInt)
    {
        MyDialogue.AllOtherPanels[3].GetComponent<DialogueSystemLogic_Simple>().ManuallyMakeBubble();
    }

    public void TriggerNextBubble_John(int FlagInt)
    {
        MyDialogue.AllOtherPanels[4].GetComponent<DialogueSystemLogic_Simple>().ManuallyMakeBubble();
    }

    public void TriggerNextBubble_Pixelle(int FlagInt)
    {
        // Pixelle's bubble appears only once the global FlagDatabase has a "Pixelle" key, whatever
        // its value.
        if (ReminderHolder.FlagDatabase.ContainsKey("Pixelle"))
        {
            MyDialogue.AllOtherPanels[5].GetComponent<DialogueSystemLogic_Simple>().ManuallyMakeBubble();
            Debug.Log("Manually making Pixelle bubble");
        }
    }
}
