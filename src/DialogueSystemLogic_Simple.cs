using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text;

public class DialogueSystemLogic_Simple : MonoBehaviour
{
    //ALL dialogue ids must be unique!
    //Can I assign each button in parent folder to these things?


    internal  bool PanelInFocus=false;                  //Is the panel the player is currently looking at? (Used for determining whether new messages should notifify or not)
    public Sender_ID PanelID;                           //Public to specify each NPC, player can ignore this
    public VIDE_Data.VD2 MyData;                        //Will free-flow textfile lives on the child objects. Must make sure each NPC has it's own child with a dialogue file!
    public GameObject MessagePrefab;                    //The message prefab that will hopefully be spammed all day on the player
    public GameObject PlayerMessagePrefab;              //A separate prefab for the player's messages (because only the player has the answers)
    public GameObject PlayerResponsePanel;              //Calls parent panel functions based on reference I think??
    public GameObject ChildPanel;                       //Setting up the buttons which other objects look to for text/response options
    public GameObject ScrollBarObj;                     //Provides scroll functionality to populate the child panel
    internal AudioList SFXObj;
    public GameObject NotificationBubble;               //Internal message notifier 
    internal GameObject ParentWindow;                   //Is a script reference for the frame that hosts a chat window
    public GameObject[] AllOtherPanels;                 //References all other panels that are part of the same app 
    public GameObject[] ResponseButtonArray;            //The array that stores the player-facing buttons which redirect to their own respective player-facing child panels

    private Transform CanvasObj;                        //In order to not cake the transform of the message prefabs in a sticky mess, this will manually define their parent tf
    internal GameObject CreatedBubble;                  //The latest message (removing the other players' series' abiliity to overwrite each other)

    private string AppWaiter;                           //What app this object updated it's dialogue last, either it's last message was in anticipation of or in response to an event
    private bool DelayOver = true;                      //Is there a delay currently?
    private float timer = 5f;                           //Scroll thang - do I need this??
    private bool animatingText = false;                 //Is the text currently animating?
    private bool DelaySkip = false;                     //Should the conversation naturally overlap in special circumstances?
    private bool AllDelaysOneSecond=false;              //Was an app updated in the dialogue? (Will create more extreme delays)
    private bool StartScrolling = false;                //Do I want to start my code now?
    internal float Delay = 0.0f;                        //An empty int to store delay values from questions, events, word counts, etc.
    private uint PassedResponseInt;                     //The number passed on by the class when deciding bubble color
    internal GameObject ModularBubble;                  //Calls a bubble if it contains a change keyword from the start of dialogue
    private bool IsntPauseNode;                         //Determines whether the current node loads a new button or pauses the conversation (will be calibrated for every new push and every new NPC)
    public Image DollImage;                             //The image of whoever is speaking to the player

    //cs files
    private CanvasGroup canvasGroup;
    private NotificationFlasher notificationFlasher;
    private AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);        //Uses a lerp function to scroll to bottom


    //It scrolls to bottom?
    #region script events
    //ALEX/PIL (3/4)
    public delegate void AlexAction();
    public static event AlexAction AlexReact;
    public static event AlexAction AlexActivateEvent;
    public static event AlexAction AlexDeactivate;

    //ANDY (2/4)
    public delegate void AndyAction();
    public static event AndyAction AndyReact;
    public static event AndyAction AndyActivateEvent;
    public static event AndyAction AndyDeactivate;

    public delegate void ChatAction(string AppType);
    public static event ChatAction ChatFlag;

    //JENNI (1/4)
    public delegate void JenniAction();
    public static event JenniAction JenniReact;
    public static event JenniAction JenniActivateEvent;
    public static event JenniAction JenniDeactivate;

    //JOHN/SAM (4/4)
    public delegate void JohnAction();

    public static event JohnAction JohnReact;                   //Sam
    public static event JohnAction JohnActivateEvent;
    public static event JohnAction JohnDeactivate;

    public static event JohnAction PixelleReact;                //Pixelle
    public static event JohnAction PixelleActivateEvent;
    public static event JohnAction PixelleDeactivate;



    //LAURA (0/4)
    public delegate void LauraAction();
    public static event LauraAction LauraReact;
    public static event LauraAction LauraActivateEvent;
    public static event LauraAction LauraDeactivate;


    //SAMUEL (1/4)
    public delegate void SamuelAction();
    public static event SamuelAction SamuelReact;
    public static event SamuelAction SamuelActivateEvent;
    public static event SamuelAction SamuelDeactivate;

    #endregion

    #region basic script events

    // Start is called before the first frame update
    void Start()
    {
        //Scripts from 'Dialogue_Panel_Basic' used to be used in this speed produce
        CanvasObj = GameObject.FindGameObjectWithTag("Canvas").transform;               //Sets UI as parent of all buttons spawned from this point
        transform.GetChild(0).GetComponent<ScrollRect>().scrollSensitivity = 15f;       //Speeds up the scrollrect
        // A random 1 to 5 second start spreads out the panels' first data requests.
        float randomTime = UnityEngine.Random.Range(1f, 5f);                            //When does some text start being pushed, will be reconfigured according to each NPC's needs
        StartCoroutine(AskMommyForData(randomTime));                                    //Used the foreach component to figure out when we should push a new chat
        // The panel has to sit exactly three levels below its window frame; both this and
        // CloseImmediate count on that depth.
        ParentWindow = transform.parent.transform.parent.transform.parent.gameObject;   //An internal GameObject to ping back to, calling upon notifications and colors stored in the parent
        NotificationBubble.GetComponent<NotificationFlasher>().BubbleReset();           //Sets the notification bubble to null
        SFXObj = GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>();    //Plays the SFX that was written there, allows for effects to trigger in constructors or other places

        #region Null Checks
        if (ParentWindow.GetComponent<WindowMovement_Helper>().NotificationBubbleObj != null)     //Nullchecker for notification bubble
        {
            ParentWindow.GetComponent<WindowMovement_Helper>().NotificationBubbleObj.GetComponent<NotificationFlasher>().BubbleReset();
        }
        #endregion
    }
    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        notificationFlasher = NotificationBubble.GetComponent<NotificationFlasher>();

        #region Null Checks
        if (canvasGroup == null)
        {
            Debug.Log("No canvas group");
        }
        if (notificationFlasher == null)
        {
            Debug.Log("No notification flasher");
        }
        #endregion


    }

    IEnumerator AskMommyForData(float time)
    {
        yield return new WaitForSeconds(time);
        // ChatPanelManager is expected to answer through ReceiveData, which starts the dialogue.
        transform.parent.GetComponent<ChatPanelManager>().DataDistributor(PanelID, gameObject);  //Cites parent manager for distributing data, returning the dialogue files for each object 
    }

    void ScrollToBottom()
    {
        //Scrolls to the bottom of a text window (SHOULD snap to newest message)
        timer--;
        if (timer <= 0)
        {
            ScrollBarObj.GetComponent<Scrollbar>().value = 0;
            timer = 5f; ;
            StartScrolling = false;                                                      //Redundancies

            if (gameObject.GetComponent<CanvasGroup>().alpha == 1)
            {
                SFXObj.PlayGivenSound(5);
            }
        }


    }
    IEnumerator WaitToScroll()
    {
        // The short wait gives the layout time to grow the content before the scroll begins.
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(ScrollToBottomNeo());
    }
    IEnumerator ScrollToBottomNeo()
    {
        float journey = 0;
        float percent = 0;
        float CurvePercent = 0;
        float StartBarLocation = ScrollBarObj.GetComponent<Scrollbar>().value;
        // The bar eases from its current value to 0 (the bottom) over 0.2 seconds on the
        // ease-in-out curve.
        while (journey <= 0.2f)
        {
            journey = journey + Time.deltaTime;
            percent = Mathf.Clamp01(journey / 0.2f);
            CurvePercent = MoveCurve.Evaluate(percent);
            float CurrentLerp = Mathf.Lerp(StartBarLocation, 0, CurvePercent);
            ScrollBarObj.GetComponent<Scrollbar>().value = CurrentLerp;
            yield return null;

        }
        // The scroll sound plays only while this panel is fully visible.
        if (gameObject.GetComponent<CanvasGroup>().alpha == 1)
        {
            SFXObj.PlayGivenSound(5);
        }
    }
    #endregion
    void Update()
    {
        //Update gets real
        if (StartScrolling)
        {
            ScrollToBottom();
        }       
    }
    public void ReceiveData(VIDE_Data.VD2 mydata)
    {
        //Redundant function called from parentscript, not sure why...

        MyData = mydata;
        VIDE_Assign Dummy =  ChildPanel.GetComponent<VIDE_Assign>();
        MyData.BeginDialogue(Dummy);                                                    //Assigns the node argument of the dummy object where no comment will be made, allows for attribute retreival
        // Only the panel with this exact object name starts in focus, so its first messages raise
        // no notifications.
        if (gameObject.name == "SamuelPanel")                                           //Checker for if the focus is on Samuel
        {
            NotificationBubble.GetComponent<NotificationFlasher>().BubbleReset();
            PanelInFocus = true;
        }
        NextDialogueChecker(MyData);

    }


    private void OnEnable()
    {
        //Constructors for events contained in the Events script

        Calendar_Logic.CalendarFlag += AppReact;
        // ChatFlag is static, so one panel raising "Chat" reaches every panel that is waiting on
        // chat.
        ChatFlag += AppReact;
        Transition.ChatFlag += AppReact;
        // A close event destroys the whole window three levels up, the same object saved as
        // ParentWindow.
        Transition.ChatCloseFlag += CloseImmediate;
        Panel_Logic.BrowserFlag += AppReact;
        Doll_Logic.DollFlag += AppReact;
        Download_Animate.DownloadFlag += AppReact;
        Terminal_Logic.TerminalFlag += AppReact;
        Email_Helper.EmailFlag += AppReact;          
        Gem_Writer_Logic.GemFlag += AppReact;          

        #region Character Events
        // Each panel subscribes only to its own character's React, Activate and Deactivate events,
        // chosen by PanelID.
        if (PanelID == Sender_ID.LAURA)
        {
            LauraReact += ForceMessage;                                               //Force the first dialogue line to appear before player has chance to talk
            LauraActivateEvent += Activate;                                           //Activate panel and send/receive events
            LauraDeactivate += Deactivate;
        }
        else if (PanelID == Sender_ID.JENNI)
        {
            JenniReact += ForceMessage;
            JenniActivateEvent += Activate;
            JenniDeactivate += Deactivate;
        }
        else if (PanelID == Sender_ID.SAMUEL)
        {                                          
            SamuelReact += ForceMessage;
            SamuelActivateEvent += Activate;
            SamuelDeactivate += Deactivate;
        }
        else if (PanelID == Sender_ID.ALEX)
        {                                         
            AlexReact += ForceMessage;
            AlexActivateEvent += Activate;
            AlexDeactivate += Deactivate;
        }
        else if (PanelID == Sender_ID.ANDY)
        {                                          
            AndyReact += ForceMessage;
            AndyActivateEvent += Activate;
            AndyDeactivate += Deactivate;
        }
        else if (PanelID == Sender_ID.JOHN)
        {                                          
            JohnReact += ForceMessage;
            JohnActivateEvent += Activate;
            JohnDeactivate += Deactivate;
        }
        else if (PanelID == Sender_ID.PIXELLE)
        {
            PixelleReact += ForceMessage;
            PixelleActivateEvent += Activate;
            PixelleDeactivate += Deactivate;
        }
        #endregion
    }
    private void OnDisable()
    {
        //Destructors

        Calendar_Logic.CalendarFlag -= AppReact;
        ChatFlag -= AppReact;
        Transition.ChatFlag -= AppReact;
        Transition.ChatCloseFlag -= CloseImmediate;
        Doll_Logic.DollFlag -= AppReact;
        Panel_Logic.BrowserFlag -= AppReact;
        Download_Animate.DownloadFlag -= AppReact;
        Terminal_Logic.TerminalFlag -= AppReact;
        Email_Helper.EmailFlag -= AppReact;
        Gem_Writer_Logic.GemFlag -= AppReact;

        if (PanelID == Sender_ID.LAURA)
        {
            LauraReact -= ForceMessage;                                               //Force the first dialogue line to appear before player has chance to talk
            LauraActivateEvent -= Activate;                                           //Activate panel and send/receive events
            LauraDeactivate -= Deactivate;
        }
        else if (PanelID == Sender_ID.JENNI)
        {
            JenniReact -= ForceMessage;
            JenniActivateEvent -= Activate;
            JenniDeactivate -= Deactivate;
        }
        else if (PanelID == Sender_ID.SAMUEL)
        {
            SamuelReact -= ForceMessage;
            SamuelActivateEvent -= Activate;
            SamuelDeactivate -= Deactivate;
        }
        else if (PanelID == Sender_ID.ALEX)
        {
            AlexReact -= ForceMessage;
            AlexActivateEvent -= Activate;
            AlexDeactivate -= Deactivate;
        }
        else if (PanelID == Sender_ID.ANDY)
        {
            AndyReact -= ForceMessage;
            AndyActivateEvent -= Activate;
            AndyDeactivate -= Deactivate;
        }
        else if (PanelID == Sender_ID.JOHN)
        {
            JohnReact -= ForceMessage;
            JohnActivateEvent -= Activate;
            JohnDeactivate -= Deactivate;
        }
        else if (PanelID == Sender_ID.PIXELLE)
        {
            PixelleReact -= ForceMessage;
            PixelleActivateEvent -= Activate;
            PixelleDeactivate -= Deactivate;
        }

        EndDialogue(null);
    }

    public void LoadNewDialogue()
    {
        MyData.Next();
        NextDialogueChecker(MyData);
    }


    public void ManuallyMakeBubble()
    {
        Debug.Log("ResponseInt: " + PassedResponseInt);
        // Zero is the first player choice index; mapping it to 9 makes an event-driven bubble take
        // the NPC path instead of posting the player's first reply.
        if (PassedResponseInt == 0)
        {
            PassedResponseInt = 9;
        }                  //The internal
        // Without MyData, it is requested after 0.1 s and the bubble is made 0.2 s later, so the
        // data request comes first.
        if (MyData == null)
        {
            StartCoroutine(AskMommyForData(0.1f));
            StartCoroutine(WaitToCreate());
        }
        else
        {
            ChatBubbleCreator(MyData, PassedResponseInt, true);
        }
    }

    IEnumerator WaitToCreate()
    {
        yield return new WaitForSeconds(0.2f);
        ChatBubbleCreator(MyData, PassedResponseInt, true);
    }

    #region Dialogue Manipulation (incomplete?)
    public void NextDialogueChecker(VIDE_Data.VD2 data)
    {
        //Iterator to cycle through nodes and determine delays and functions


        if (data == null)
        {
            data = MyData;
        }

        if (data.nodeData != null && data.isActive && !data.nodeData.isEnd)
        {
            if (data.nodeData.isPlayer)
            {
                // One button is shown per comment, so a player node with more comments than
                // ResponseButtonArray has entries goes out of range.
                for (int i = 0; i < data.nodeData.comments.Length; i++)
                {
                    ResponseButtonArray[i].SetActive(true);
                    GameObject ChildObj = ResponseButtonArray[i].transform.GetChild(0).gameObject;
                    ChildObj.GetComponent<Text>().text = data.nodeData.comments[i];
                }
            }
            else
            {
                // 8 and 9 are both above the player-choice range, so either sends the bubble down
                // the NPC branch of ChatBubbleCreator.
                if (data.nodeData.tag == "Alex")
                {
                    PassedResponseInt = 8;
                }
                else
                {
                    PassedResponseInt = 9;
                }                       //The internal response index used for determining the color of the bubble produced
                DelaySetter();                                                                          //If the node contains a delay variable 
                // Setting this starts DelayDecrement from LateUpdate on the next frames.
                DelayOver = false;
            }
        }
    }
    void NPCFinished()
    {
        // Only NPC nodes move on here; a player node waits for a button press.
        if (!MyData.nodeData.isPlayer)
        {
            MyData.Next();
        }
        ScrollBarObj.GetComponent<Scrollbar>().value = 0;
    }

    #endregion

    private void LateUpdate()
    {
        if (!DelayOver)
        {
            DelayDecrement();
        }
    }
    /// <summary>
    /// Manages delay and pauses
    /// </summary>
    void DelayDecrement()
    {
        if (Delay > 0)
        {
            Delay -= (Time.deltaTime * 1f);         //Internal delay from the dictionary value `Delay` stored in each node
        }

        else if (Delay <= 0 && Delay >= -0.9f)       //Making sure floating point numbers don't get in the way of particular functions
        {        
          if (MyData == null)
            {
                StartCoroutine(AskMommyForData(0.1f));
            }
            
            // Subtracting a full unit instead of setting a value guarantees Delay leaves the
            // -0.9..0 window even when it entered slightly below zero. It comes before the bubble,
            // which may already set the next node's Delay.
            Delay--;
            ChatBubbleCreator(MyData, PassedResponseInt, IsntPauseNode);
        }
        else
        {
           // Both branches end the delay the same way; IsntPauseNode only matters earlier, when it
           // tells ChatBubbleCreator whether to advance the dialogue.
           if (IsntPauseNode == false)
            {
                DelayOver = true;
            }
            else
            {
                DelayOver = true;
            }
        }
    }

    void ChatBubbleCreator(VIDE_Data.VD2 data, uint responseInt, bool StartNewBubble)
    {

        // Response indices 0..AllOtherPanels.Length are drawn as player bubbles; anything larger
        // goes to the NPC branch, so 8 and 9 only land here when the array holds 7 or fewer
        // panels.
        if (responseInt >= AllOtherPanels.Length +1)
            //Player text caster, Doesn't spawn the same object and positions it differently so
            //that chat bubble user doesn't get muddled with other people's dialogue
        {
            // On day 4 a StandIn key on the node can swap in another character's bubble prefab.
            if (ReminderHolder.DayNumber == 4)
            {
                CreatedBubble = StandInChanger();
            }
            else
            {
                CreatedBubble = GameObject.Instantiate(MessagePrefab, Vector3.zero, Quaternion.identity);
            }
            
      
            if(data.nodeData.comments[data.nodeData.commentIndex] != null)
            {
                CreatedBubble.GetComponent<MessageHelper>().data = data;                                                    //Setting the dialogue ref
                CreatedBubble.GetComponent<MessageHelper>().TextAnchor.text = data.nodeData.comments[data.nodeData.commentIndex];  //Setting the new chat to the text commented from the node
            }            
            else if (data == null)
            {
                Debug.Log("Data is null");
            }
            else
            {
                //Recurs this function until the data is not null
                ChatBubbleCreator(data, responseInt, StartNewBubble);
            }            

            //Bubble changers/manipulators
            #region Bubble Changers
            //Reading the dictionary for bubble data
            if (PanelID == Sender_ID.JOHN || PanelID == Sender_ID.ANDY)
            {
                ModularChanger();
                if(PanelID == Sender_ID.JOHN && !ReminderHolder.Graymode)
                {
                    CreatedBubble.GetComponent<MessageHelper>().BubbleAnchor.material = null;
                    CreatedBubble.GetComponent<MessageHelper>().TextAnchor.material = null;
                }
            }
            // Henry bubbles get a random tilt between -3 and 3 degrees each, so a series never
            // lines up.
            if (PanelID == Sender_ID.HENRY)
            {
                CreatedBubble.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-3f, 3f));
            }

            if (data.nodeData.sprite != null || data.nodeData.tag != null)
                //Writing a new tag and sprite based upon the content of data.nodeData
            {
                TagAndAvatarWriter(data.nodeData, CreatedBubble);
            }



            #endregion
        }

        else
        {
            //Spawns the CreatedBubble GameObject at the first child that isn't a chat bubble (on the chat panel)
            CreatedBubble = GameObject.Instantiate(PlayerMessagePrefab, Vector3.zero, Quaternion.identity, ChildPanel.transform);

            CreatedBubble.GetComponent<MessageHelper>().data = data;

            // The reply index must be within this node's comments; an index past the end still
            // leaves an empty bubble on the panel.
            if (responseInt < data.nodeData.comments.Length)
            {
                CreatedBubble.GetComponent<MessageHelper>().TextAnchor.text = data.nodeData.comments[responseInt];
            }
            else
            {
                Debug.LogError("ResponseInt is out of range: " + responseInt);
            }


            #region Bubble Changers
            //Reading the dictionary for bubble data
            if (PanelID == Sender_ID.JOHN)
            {
                ModularGetter(data, CreatedBubble);
                if (!ReminderHolder.Graymode)
                {
                    CreatedBubble.GetComponent<MessageHelper>().BubbleAnchor.material = null;
                    CreatedBubble.GetComponent<MessageHelper>().TextAnchor.material = null;
                }
            }
            else if (PanelID == Sender_ID.ANDY)
            {
                ModularGetter(data, CreatedBubble);
            }

            if (data.nodeData.sprite != null || data.nodeData.tag != null)
                //Writing a new tag and sprite based upon the content of data.nodeData
            {
                TagAndAvatarWriter(data.nodeData, CreatedBubble);
            }
            #endregion

            #region Scale changer
            // Samuel and John bubbles keep their prefab pivot; the others move it up 0.4 so that
            // the rect grows downward.
            if(PanelID != Sender_ID.SAMUEL && PanelID != Sender_ID.JOHN)
            {
                CreatedBubble.GetComponent<RectTransform>().pivot += new Vector2(0, 0.4f);           //Reposition the bubble origin so that the rect size can scale downwards, not upwards
            }    
            #endregion
        }


        CreatedBubble.transform.SetParent(ChildPanel.transform);                                //Addresses the panel in which the player uses to select responses; posts to the beginning
        // The z scale is zero because the bubbles are flat UI; x and y are scaled separately so
        // bubble proportions come from the prefab.
        CreatedBubble.transform.localScale = new Vector3(0.23f, 0.264f, 0.000f);         //Scales all bubbles equally instead of simply calling `sizeDelta` where scaling down is simply moving the pivot point down

        #region BigHead
        if (ReminderHolder.FlagDatabase.ContainsKey("BigHead"))
        {
            Debug.Log("Bighead");
            // The third child is enlarged to 200x200 here, then shifted to x = 0 one frame later,
            // once layout has placed the bubble.
            CreatedBubble.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
            StartCoroutine(WaitToZero(CreatedBubble));
        }
        #endregion
        //For media insertion, if the animag function can be called, we can do it at any point in the function
        MediaGetter(CreatedBubble);

        FlagSetter();
        BranchGetter(CreatedBubble, data);
  

        // This only changes the local copy; PassedResponseInt keeps its value for the next call.
        responseInt = 9;   //Resetting the responseInt after yellow has been set


        //if the conversation panel isn't in focus, trigger the notification bubble in game
        if (!PanelInFocus)
        {
            if (!NotificationBubble.activeSelf)                 //If the bubble isn't already activated, then activate it
            {
                NotificationBubble.SetActive(true);
            }
            // The unread count rises once per bubble posted while this panel is hidden;
            // BubbleReset clears it when the panel gets focus.
            NotificationBubble.GetComponent<NotificationFlasher>().NotificationNumberIncrease();

            // Graymode uses the sound number also played when scrolling, in place of the usual
            // alert.
            if(!ReminderHolder.Graymode)
            {
                SFXObj.PlayGivenSound(10);
            }
            else
            {
                SFXObj.PlayGivenSound(5);
            }
        }
        // When true, the dialogue steps to the next node here, and NextDialogueChecker either
        // shows reply buttons or arms the next timed NPC bubble, which chains NPC messages one
        // after another.
        if (StartNewBubble)
        {
            LoadNewDialogue();
        }        //Progresses the dialogue one more time, starting the delay process

        StartCoroutine(WaitToScroll());
    }

    IEnumerator WaitToZero(GameObject CreatedBubble)
    {
        // Waiting for end of frame lets the layout group set the bubble's y first, so only x is
        // overwritten.
        yield return new WaitForEndOfFrame();
        CreatedBubble.transform.GetChild(2).GetComponent<RectTransform>().position = new Vector3(0f, CreatedBubble.GetComponent<RectTransform>().position.y, CreatedBubble.GetComponent<RectTransform>().position.z);
    }
    void DelaySetter()
    {
        //Checks for a delay (dunno?) and then sets Is the 'Delay' bool to false?

        if (MyData.nodeData.extraVars.ContainsKey("Delay") && MyData.nodeData.dirty == false)
        {
            Dictionary<string, object> extraData = MyData.nodeData.extraVars;

            // A zero or positive Delay is a timed wait in seconds; a negative value holds the
            // conversation, because DelayDecrement still fires once, on the first frame whose
            // Delay is no lower than -0.9, but with IsntPauseNode false the dialogue is not
            // advanced.
            if ((float)extraData["Delay"] >= 0)
            {
                //The delay is positive
                IsntPauseNode = true;
                // With the ProtoGirl flag set, every non-negative delay shrinks to one second,
                // e.g. a node Delay of 6 becomes 1.
                if (!ReminderHolder.FlagDatabase.ContainsKey("ProtoGirl"))
                    Delay = (float)extraData["Delay"];
                else
                    Delay = 1;
            }
            else
            {
                //The delay is negative (a full pause is happening)
                IsntPauseNode = false;
                Delay = (float)extraData["Delay"];
            }
        }
    }

    void ModularGetter(VIDE_Data.VD2 data, GameObject CreatedBubble)
    {
        //What the instance of this function does on disable for 'Change', effects the bubble that was already generated in the sequence


        if (MyData.nodeData.extraVars.ContainsKey("Modular") && MyData.nodeData.dirty == false)
        {
            Debug.Log("Contains Modular keyword!");
            Dictionary<string, object> extraData = MyData.nodeData.extraVars;

            // A Modular value of zero or more marks the current bubble as the one a later Change
            // node rewrites.
            if ((float)extraData["Modular"] >= 0)
            {
                //The delay is positive
                IsntPauseNode = true;
                ModularBubble = CreatedBubble;
                Debug.Log("Modular bubble reference set to: " + ModularBubble.name);
            }

        }
    }

    void FlagSetter()
    {
        if (MyData.nodeData.extraVars.ContainsKey("FlagPart_S") && MyData.nodeData.extraVars.ContainsKey("FlagPart_I") && MyData.nodeData.dirty == false)
        {
            //Check to make sure there isn't already an active flag with the same int

            Dictionary<string, object> extraData = MyData.nodeData.extraVars;

            Debug.Log("Contains FlagPart_S&I keywords!");

            // A flag is added only when its name is not yet in FlagDatabase, so replaying a node
            // never overwrites a flag value or throws on a duplicate key.
            if ((string)extraData["FlagPart_S"] != null && (int)extraData["FlagPart_I"] >= 0 && ReminderHolder.FlagDatabase.ContainsKey((string)extraData["FlagPart_S"]) != true)
            {               //If value isn't null
                IsntPauseNode = true;

                // This tests for the literal key "FlagPart_S", not the flag name read from the
                // node.
                if (!ReminderHolder.FlagDatabase.ContainsKey("FlagPart_S"))
                {
                    ReminderHolder.FlagDatabase.Add((string)extraData["FlagPart_S"], (int)extraData["FlagPart_I"]);        //Do I really need a serializable dictionary class to do this?
                }
                Debug.Log("Dictionary flag created: " + extraData["FlagPart_S"]);
            }
        }
    }

    void BranchGetter(GameObject CreatedBubble, VIDE_Data.VD2 data)
    {
        if (MyData.nodeData.extraVars.ContainsKey("BranchNodes") && MyData.nodeData.dirty == false)
        {
            foreach (KeyValuePair<string, object> variables in data.nodeData.extraVars)
            {
                Debug.Log(variables.Key); // This will print the key of each key-value pair.
            }

            // A branch node always stops the dialogue from advancing by itself; BranchChecker
            // takes over the next step.
            IsntPauseNode = false;

            Dictionary<string, object> extraData = data.nodeData.extraVars;

            Debug.Log(extraData["BranchNodes"].GetType());

            // BranchNodes is a dash-separated list; "3-7-x-12" gives {3, 7, 12}, since parts that
            // don't parse are dropped.
            string numberList = (string)MyData.nodeData.extraVars["BranchNodes"];


            string[] numberStringArray = numberList.Split('-');
            List<int> numberArray = new List<int>();

            foreach (string numberString in numberStringArray)
            {
                int num;
                if (int.TryParse(numberString, out num))
                {
                    numberArray.Add(num);
                }
            }

            // The array is now filled with all the integers in the original string
            int[] numbersArray = numberArray.ToArray();

            gameObject.GetComponent<BranchChecker>().BranchManager(CreatedBubble, data, numbersArray);
        }
    }

    void MediaGetter(GameObject CreatedBubble)
    {
        // Only one media kind is read per node, in the order Link, Image, Text; a node holding
        // several keys gets only the first.
        if (MyData.nodeData.extraVars.ContainsKey("Link") && MyData.nodeData.dirty == false)
        {
            Debug.Log("Contains link");
            Dictionary<string, object> extraData = MyData.nodeData.extraVars;

            CreatedBubble.GetComponent<MessageHelper>().MediaButton.SetActive(true);
            if ((string)extraData["Link"] != null)
            {
                Debug.Log("Is a link of type: " + (string)extraData["Link"]);
                IsntPauseNode = true;
                // The image is cleared first so that a link button never opens a stale image from
                // the bubble prefab.
                CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().ImageFileToLaunch = null;
                // Witchrider and EggFriend both load the same browser window prefab.
                if ((string)extraData["Link"] == "Witchrider")
                {
                    var BrowserWindow = Resources.Load("Window_Prefabs/Browser_Window_EggFriend") as GameObject;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowToLaunch = BrowserWindow;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowTitle = "M.Net Browser";
                }
                else if ((string)extraData["Link"] == "EggFriend")
                {
                    var BrowserWindow = Resources.Load("Window_Prefabs/Browser_Window_EggFriend") as GameObject;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowToLaunch = BrowserWindow;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowTitle = "M.Net Browser";
                }
                else if((string)extraData["Link"] == "Furry")
                {
                    Debug.Log("UR A FUCKING FURRY");
                    var BrowserWindow = Resources.Load("Window_Prefabs/Browser_Window_Furry") as GameObject;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowToLaunch = BrowserWindow;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowTitle = "M.Net Browser";
                }
                else
                {
                    Debug.Log("Incorrect string to load a page!");
                }
            }
        }
        else if (MyData.nodeData.extraVars.ContainsKey("Image") && MyData.nodeData.dirty == false)
        {
            Dictionary<string, object> extraData = MyData.nodeData.extraVars;

            CreatedBubble.GetComponent<MessageHelper>().MediaButton.SetActive(true);
            Debug.Log("Is an image of type: " + (string)extraData["Image"]);
            IsntPauseNode = true;
            // The image is cleared up front, so an unknown Image value leaves the button with
            // nothing to show.
            CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().ImageFileToLaunch = null;
            if ((string)extraData["Image"] != null)
            {

                if ((string)extraData["Image"] == "Doll")
                {
                    Debug.Log("Image is a doll");
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().ImageFileToLaunch = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ReminderHolder>().DollImg;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowTitle = "Doll Atelier";
                }
                else if ((string)extraData["Image"] == "GameScreenshot")
                {
                    Debug.Log("Image is an egg");
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowToLaunch = Resources.Load("Window_Prefabs/SplendidView_Egg") as GameObject;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowTitle = "Egg Friend";
                }
                else
                {
                    Debug.Log("Incorrect string to load an image!");
                }
            }
        }
        else if (MyData.nodeData.extraVars.ContainsKey("Text") && MyData.nodeData.dirty == false)
        {
            Dictionary<string, object> extraData = MyData.nodeData.extraVars;

            CreatedBubble.GetComponent<MessageHelper>().MediaButton.SetActive(true);
            IsntPauseNode = true;
            CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().ImageFileToLaunch = null;
            CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().TextFileToLaunch = null;

            if ((string)extraData["Text"] != null)
            {
                if ((string)extraData["Text"] == "Fanfic")
                {
                    Debug.Log("Text is the fanfic");
                    var GemWindow = Resources.Load("Window_Prefabs/GemWriter_Window") as GameObject;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowToLaunch = GemWindow;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().TextStringToLaunch = ReminderHolder.FanficTxt;
                    CreatedBubble.GetComponent<MessageHelper>().MediaButton.GetComponent<IconLauncher>().WindowTitle = "Finding the Warmth";
                }
                else
                {
                    Debug.Log("Incorrect string to load a document!");
                }
            }
        }
    }

    public GameObject StandInChanger()
    {
        //Changes one bubble to another, mostly to avoid objects being generically made


        if (MyData.nodeData.extraVars.ContainsKey("StandIn") && MyData.nodeData.dirty == false)
        {
            Debug.Log("Contains standin keyword");
            Dictionary<string, object> extraData = MyData.nodeData.extraVars;
            IsntPauseNode = true;

            if ((string)extraData["StandIn"] != null)
            {
                Debug.Log("Checking standin value");
                GameObject StandInObject;
                if ((string)extraData["StandIn"] == "Laguna")
                {
                    // The Bubbles order in ExtraBubbleHolder must match these names: Laguna 0,
                    // Jenni 1, Samuel 2, Andy 3, Pixelle 4.
                    StandInObject = gameObject.GetComponent<ExtraBubbleHolder>().Bubbles[0];
                }
                else if ((string)extraData["StandIn"] == "Jenni")
                {
                    StandInObject = gameObject.GetComponent<ExtraBubbleHolder>().Bubbles[1];
                }
                else if ((string)extraData["StandIn"] == "Samuel")
                {
                    StandInObject = gameObject.GetComponent<ExtraBubbleHolder>().Bubbles[2];
                }
                else if ((string)extraData["StandIn"] == "Andy")
                {
                    StandInObject = gameObject.GetComponent<ExtraBubbleHolder>().Bubbles[3];
                }
                else if ((string)extraData["StandIn"] == "Pixelle")
                {
                    StandInObject = gameObject.GetComponent<ExtraBubbleHolder>().Bubbles[4];
                }
                else
                {
                    StandInObject = MessagePrefab;
                    Debug.Log("Reverting to default message prefab");
                }
                CreatedBubble = GameObject.Instantiate(StandInObject, Vector3.zero, Quaternion.identity);
            }
        }
        else
        {
            CreatedBubble = GameObject.Instantiate(MessagePrefab, Vector3.zero, Quaternion.identity);
        }

        return CreatedBubble;

    }
    public void ModularChanger()
    {
        if(PanelID == Sender_ID.JOHN && ReminderHolder.DayNumber == 4)
        {
            CreatedBubble.GetComponent<MessageHelper>().BubbleAnchor.material = null;
        }
        
        if (MyData.nodeData.extraVars.ContainsKey("Change") && MyData.nodeData.dirty == false)
        {
            Dictionary<string, object> extraData = MyData.nodeData.extraVars;
            Debug.Log("Preparing to change text...");

            // Change rewrites the text of the earlier bubble saved by ModularGetter, not the one
            // just made; without that saved bubble nothing changes.
            if ((string)extraData["Change"] != null && ModularBubble != null)
            {
                Debug.Log("Changing text...");
                ModularBubble.GetComponent<MessageHelper>().TextAnchor.text = (string)extraData["Change"];
                ModularBubble.transform.GetChild(1).GetComponent<Image>().material = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AlternateLinkHolder>().AndyGlitch;
            }
            else
            {
                Debug.Log("ModularBubble is: " + ModularBubble);
            }
        }
        if (PanelID == Sender_ID.ANDY && MyData.nodeData.extraVars.ContainsKey("Andgry") && MyData.nodeData.dirty == false)
        {
            Dictionary<string, object> extraData = MyData.nodeData.extraVars;

            // Andgry also needs ModularBubble to be set, though the glitch material goes on the
            // new bubble.
            if ((int)extraData["Andgry"] > 0 && ModularBubble != null)
            {
                Debug.Log("HE'S ANDGRY " + CreatedBubble.name);
                CreatedBubble.GetComponent<MessageHelper>().BubbleAnchor.material = gameObject.GetComponent<AlternateLinkHolder>().AndyGlitch;
                // The glitch switches are turned on only while _WrapDispCoords is still 0, so a
                // material already set up is left alone.
                if (CreatedBubble.GetComponent<MessageHelper>().BubbleAnchor.material.GetFloat("_WrapDispCoords") == 0)
                {
                    CreatedBubble.GetComponent<MessageHelper>().BubbleAnchor.material.SetFloat("_WrapDispCoords", 1);                   //Setting the warp display
                    CreatedBubble.GetComponent<MessageHelper>().BubbleAnchor.material.SetFloat("_DispGlitchOn", 1);
                    CreatedBubble.GetComponent<MessageHelper>().BubbleAnchor.material.SetFloat("_ColorGlitchOn", 1);
                }
            }
        } 
    }

    #region Listening for Apps
    //These are functions that get triggered by EVENTS in other scripts
    /// this whole section would also be an issue because it would need to be constantly called for everyone to listen...
    public void AppListenToggle(string AppType)
    {

        // Only the listed app names can be awaited; any other string leaves the previous waiter in
        // place.
        if (AppType == "Calendar" || AppType == "Browser" || AppType == "Doll" || AppType == "Chat" ||
        AppType == "Email" || AppType == "Terminal_Gem" || AppType == "Gem_Writer" || AppType == "Terminal" || AppType == "Download")
        {
            AppWaiter = AppType;        //Turning on a public string and storing that for future reference in different functions
        }

    }
    //React to Calendar
    private void AppReact(string AppType)
    {
        // An app event makes a bubble only when this panel was waiting for that app type, and the
        // wait is cleared first, so one event yields one bubble.
        if (AppType == AppWaiter)
        {
            AppWaiter = null;        //Resetting the stored public string
            ManuallyMakeBubble();    //Script that creates chatbubbles bespoke to being called by an event
            return;
        }
    }

    private void ChatFlagger()
    {
        if (ChatFlag != null)
        {
            ChatFlag("Chat");
        }
    }
    #endregion
    #region Node Interpreters

    void TagAndAvatarWriter(VIDE_Data.VD2.NodeData data, GameObject bubble)
    {
        Sprite avatarPic = data.sprite;
        if (data.sprite != null)
        {
            if (data.extraVars.ContainsKey("sprite"))
                //So that the picture doesn't get updated before the node opens
            {
                // Where the sprite var is set, the node sprite shows only on the comment with that
                // index, and the default NPC sprite is used on the others.
                if (data.commentIndex == (int)data.extraVars["sprite"])
                {
                    avatarPic = data.sprite;
                }
                else
                {
                    avatarPic = VIDE_Data.VD.assigned.defaultNPCSprite;
                }
            }
            else
            {
                avatarPic = data.sprite;
            }
            bubble.transform.GetChild(3).GetComponent<Image>().sprite = avatarPic;
        }





        if (data.tag != null)
        {
            string nametag;
            // An empty tag falls back to the assigned dialogue's alias, while a null tag leaves
            // the name label untouched.
            if (data.tag.Length > 0)
            {
                nametag = data.tag;
            }
            else
            {
                nametag = VIDE_Data.VD.assigned.alias;
            }
            bubble.transform.GetChild(0).GetComponent<Text>().text = nametag;
        }
    }

    #endregion
    #region button choices

    //These are functions all different chat bubble objects use for each within the buttons array
    public void ChoiceButton1()
    {
        if (MyData == null)
        {
            StartCoroutine(AskMommyForData(0.1f));
        }

        // The comment index has to be set before the bubble is built, because ChatBubbleCreator
        // and the flag, media and branch readers look at the chosen comment.
        MyData.nodeData.commentIndex = 0;       //Responses begin at 0, so the first index should read as hardcoded 0
        HideButtons(false);

        ChatBubbleCreator(MyData, 0, true);
    }
    public void ChoiceButton2()
    {
        if (MyData == null)
        {
            StartCoroutine(AskMommyForData(0.1f));
        }

        MyData.nodeData.commentIndex = 1;
        HideButtons(false);

        ChatBubbleCreator(MyData, 1, true);
    }
    public void ChoiceButton3()
    {
        if (MyData == null)
        {
            StartCoroutine(AskMommyForData(0.1f));
        }

        MyData.nodeData.commentIndex = 2;
        HideButtons(false);

        ChatBubbleCreator(MyData, 2, true);
    }
    void HideButtons(bool buttonActive)
    {
        // Hiding goes only as far as the current node's comment count, so the buttons must be
        // hidden before the dialogue moves on.
        for (int i = 0; i < MyData.nodeData.comments.Length; i++)
        {
            if (buttonActive == true)
            {
                ResponseButtonArray[i].SetActive(true);
            }
            else
            {
                ResponseButtonArray[i].SetActive(false);
            }
        }
    }
    #endregion

    void ForceMessage()
    {
        MyData.Next();
    }

    #region Scene Switching

    void CallNPC(Sender_ID NPC)
    {
        //Enables the scripts of a specified panel to behave dynamically in the game. Port into GameState? Is there a way to import this instead?

        switch (NPC)
        {
            case Sender_ID.LAURA:
                if (LauraReact != null)
                {
                    LauraReact();
                }
                break;
            case Sender_ID.JENNI:
                if (JenniReact != null)
                {
                    JenniReact();
                }
                break;
            case Sender_ID.SAMUEL:
                if (SamuelReact != null)
                {
                    SamuelReact();
                }
                break;
            case Sender_ID.ALEX:
                if (AlexReact != null)
                {
                    AlexReact();
                }
                break;
            default:
                break;
        }
    }

    #region Activate and Deactivate Apps
    public void LauraActivate()
    {
        // Each activator raises every event directly with no null check, so each of these
        // characters needs a live subscribed panel or the call throws.
        LauraActivateEvent();
        JenniDeactivate();
        SamuelDeactivate();
        AndyDeactivate();
        JohnDeactivate();
        // AllOtherPanels[5] is the Pixelle panel, shown only by PixelleActivate and hidden by
        // every other activator.
        CanvasGroupChanger(false, AllOtherPanels[5]);
    }
    public void JenniActivate()
    {
        JenniActivateEvent();
        LauraDeactivate();
        SamuelDeactivate();
        AndyDeactivate();
        JohnDeactivate();
        CanvasGroupChanger(false, AllOtherPanels[5]);
    }
    public void SamuelActivate()
    {
        SamuelActivateEvent();
        LauraDeactivate();
        JenniDeactivate();
        AndyDeactivate();
        JohnDeactivate();
        CanvasGroupChanger(false, AllOtherPanels[5]);
    }
    public void AndyActivate()
    {
        AndyActivateEvent();
        LauraDeactivate();
        JenniDeactivate();
        SamuelDeactivate();
        JohnDeactivate();
        CanvasGroupChanger(false, AllOtherPanels[5]);
    }
    public void JohnActivate()
    {
        Debug.Log("Graymode Entry: " + Gray_Activator.GraymodeEntry);
        // The glitch transition runs only on the first entry into graymode, outside day 4.
        if (Gray_Activator.GraymodeEntry == true && ReminderHolder.Graymode == false && ReminderHolder.DayNumber != 4)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GlitchHolder>().GlitchFadeTransition();
        }


        JohnActivateEvent();
        LauraDeactivate();
        JenniDeactivate();
        SamuelDeactivate();
        AndyDeactivate();
        CanvasGroupChanger(false, AllOtherPanels[5]);
    }
    /// <summary>
    /// Pixelle is shown by changing its canvas group directly, not through an activate event.
    /// </summary>
    public void PixelleActivate()
    {
        CanvasGroupChanger(true, AllOtherPanels[5]);
        LauraDeactivate();
        JenniDeactivate();
        SamuelDeactivate();
        AndyDeactivate();
        JohnDeactivate();
    }
    #endregion
    void CanvasGroupChanger(bool NoOrYes, GameObject panel)
    {
        CanvasGroup MyCanvas = panel.GetComponent<CanvasGroup>();
        DialogueSystemLogic_Simple PanelScript = panel.GetComponent<DialogueSystemLogic_Simple>();

        // Bringing a panel into view sets PanelInFocus and clears its unread count; hiding it only
        // drops focus, so its count keeps rising.
        if (NoOrYes == true)
        {
            MyCanvas.alpha = 1;
            MyCanvas.blocksRaycasts = true;
            MyCanvas.interactable = true;
            PanelScript.PanelInFocus = true;
            PanelScript.NotificationBubble.GetComponent<NotificationFlasher>().BubbleReset();
        }
        else if (NoOrYes == false)
        {
            MyCanvas.alpha = 0;
            MyCanvas.blocksRaycasts = false;
            MyCanvas.interactable = false;
            PanelScript.PanelInFocus = false;
        }
    }

    #endregion


    #region animator function (not sure about?)
    public IEnumerator AnimateText(VIDE_Data.VD2.NodeData data, Text playerText)
    {
        animatingText = true;
        string text = data.comments[data.commentIndex];

        if (data.isPlayer)
        {
            StringBuilder builder = new StringBuilder();
            int charIndex = 0;
            // The loop ends only when the typed text equals the full comment; an empty comment
            // stops at once.
            while (playerText.text != text)
            {
                builder.Append(text[charIndex]);
                charIndex++;
                playerText.text = builder.ToString();
                yield return new WaitForSeconds(0.02f);
            }
        }
        playerText.text = data.comments[data.commentIndex];
        animatingText = false;
    }

    #endregion
    #region Activate/Deactivate what is listening to the chat panel


    private void Activate()
    {
        // This re-subscribe cycle also calls EndDialogue through OnDisable, and it keeps each
        // handler attached only once.
        OnDisable();
        OnEnable();

        PanelInFocus = true;

        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
        notificationFlasher.BubbleReset();
    }

    private void Deactivate()
    {
        OnDisable();
        OnEnable();
        // A deactivated panel still gets events and bubbles; only its visibility and focus change,
        // so it starts counting unread messages.
        PanelInFocus = false;

        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }
    #endregion

    #region close apps
    void CloseImmediate()
    {
        Destroy(transform.parent.transform.parent.transform.parent.gameObject);
    }

    void EndDialogue(VIDE_Data.VD2.NodeData data)
    {
        
    }
    #endregion
}
