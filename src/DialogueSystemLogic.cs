using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VIDE_Data;
using TMPro;

//This class manages the dialogue UI using a VIDE dialogue tree
public class DialogueSystemLogic : MonoBehaviour
{
    public Text npcText, npcName, playerText;

    public GameObject itemPopUp, uiContainer;
    
    bool dialoguePaused;

    bool animatingText;

    public Transform MainChatPanel;

    /// <summary>
    /// Found in Start: the engine forbids scene lookups while it constructs the component.
    /// </summary>
    private Transform CanvasTransform;

    public Transform PlayerResposePanel;

    public GameObject OptionPrefab;

    internal float CurrentDelay;

    internal bool IsDecision;

    List<Text> currentOptions = new List<Text>();
    
    private void Start()
    {
        CanvasTransform = GameObject.Find("Canvas").transform;
        VD.LoadDialogues();
    }

    void OnLoadedAction()
    {
        Debug.Log("Finished loading all dialogues");
    }

    void OnDisable()
    {
        
    }

    //Action events and general dialogue handling--------------------------------------------------
    private void ActionHandler(int action)
    {
        Debug.Log("ACTION TRIGGERED: "+action.ToString());
    }

    //Shows an NPC node's speaker and comment, or one option per comment of a player node
    private void NodeChangeHandler(VD.NodeData data)
    {
        foreach (Text option in currentOptions)
        {
            Destroy(option.gameObject);
        }
        currentOptions.Clear();
        if (data.isPlayer)
        {
            foreach (string comment in data.comments)
            {
                Text option = Instantiate(OptionPrefab, PlayerResposePanel).GetComponentInChildren<Text>();
                option.text = comment;
                currentOptions.Add(option);
            }
        }
        else
        {
            npcName.text = data.tag;
            npcText.text = data.comments[data.commentIndex];
        }
    }

    //DATA MANAGEMENT--------------
    public void Begin(VIDE_Assign diagToLoad)
    {
        npcText.text = string.Empty;
        npcName.text = string.Empty;

        //Set up events
        VD.OnActionNode += ActionHandler;
        VD.OnNodeChange += NodeChangeHandler;
        // Handlers are added on every Begin and removed in EndDialogue; calling Begin twice
        // without ending registers them twice.
        VD.OnEnd += EndDialogue;
        SpecialStartNodeOverrides(diagToLoad);

        //Begins the tree with the desired dialogue
        VD.BeginDialogue(diagToLoad);

        uiContainer.SetActive(true);
    }

        private void SpecialStartNodeOverrides(VIDE_Assign diagToLoad)
    {

    }

    //UPDATE---------------
    private void Update()
    {

        VD.NodeData data = VD.nodeData;
        
        //Only listen for input while a dialogue is active, not paused and while in focus. 
        if (VD.isActive && transform.parent.parent.gameObject.GetComponent<WindowMovement>().isInFocus && !data.pausedAction)
        {
           



            //Navigating through the comments. The action of choosing is the CallNext function. This only moves the selection.
            if (Input.GetKeyDown("s") && data.commentIndex < currentOptions.Count -1) {
                // Selection stays within 0 to currentOptions.Count - 1; with no options, neither
                // key changes it.
                data.commentIndex++;
            }
            if (Input.GetKeyDown("w") && data.commentIndex > 0)
            {
                data.commentIndex--;
            }
            // Recolours every option each frame, leaving only the selected one blue.
            for (int i = 0; i < currentOptions.Count; i++) {
                currentOptions[i].color = Color.black;
                if (i == data.commentIndex) {
                    currentOptions[i].color = Color.blue;
                }
            }

            
            
        }

        // Counts down the delay read from a node's "Delay" extra variable; it can end slightly
        // below zero.
        if (CurrentDelay > 0) {
            CurrentDelay -= Time.deltaTime;
        }
    }

    //Moves on to the next dialogue node 'sends the staged player response'
    public void CallNext()
    {
        // A first call while text is animating only clears that state and does not advance the
        // dialogue.
        if (animatingText)
        {
            animatingText = false;
            return;
        }
   

        //When we aren't paused, proceed further along the dialogue, otherwise, disable the item pop-up if it is enabled.
        if (!dialoguePaused)
        {
            // This always returns false, so it never blocks VD.Next; it only loads CurrentDelay.
            if (GetSetDelay(VD.nodeData, true))
            {
                return;
            }

            
            VD.Next();
        }
        else if (dialoguePaused)
        {
            if (itemPopUp.activeSelf)
            {
                dialoguePaused = false;
                itemPopUp.SetActive(false);
            }
        }


    }

    void DelayNPCResponse(float node) {
        
    }

    bool GetSetDelay(VD.NodeData data, bool PreCall) {
      
        if (!data.pausedAction) {

            if (!data.isPlayer) {
                if (PreCall) {
                    if (data.extraVars.ContainsKey("Delay"))
                    {
                        {
                            // Reads the delay only when the node data is not dirty. The cast
                            // requires the stored value to be a boxed float, or it throws.
                            if (data.dirty == false) {
                                Dictionary<string, System.Object> Vars = data.extraVars;
                                CurrentDelay = (float)Vars["Delay"];
                           }
                        }
                    }
                }
            }
            else
            {
            }



        }
        return false;
    }

    //ENDING DIALOGUES-------------
    void EndDialogue(VD.NodeData data)
    {
        //Deregister events
        VD.OnActionNode -= ActionHandler;
        VD.OnNodeChange -= NodeChangeHandler;
        VD.OnEnd -= EndDialogue;

        uiContainer.SetActive(false);

        // Events are removed before VD.EndDialogue so these handlers cannot run again for the
        // closed dialogue.
        VD.EndDialogue();
    }


}
