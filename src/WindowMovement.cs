/*
 * Makes a desktop window draggable, collapsible by double-click and aware of focus, with pointer
 * events arriving through EventTrigger. A press records where the window and the mouse start. A
 * drag that begins on an object tagged Window sets DragStarted, and Update then moves the window
 * by the mouse's offset and clamps it to the screen area. Focus is shared through the static
 * OnFocusExit event: the window taking focus moves under Window_In_Focus and raises it, and other
 * enabled windows move back under Window_Holder.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WindowMovement : EventTrigger
{   
    public WindowMovement_Helper HelperObj;
    private GameObject WindowMainObj;
    internal string TextFileToLaunch;
    internal Sprite ImageFileToLaunch;
    private Vector3 ScreenPoint;
    private Vector3 Offset;
    private Vector3 StartPosition;
    private Vector3 StartMousePosition;      
    private float LockedZPos;

    private float DoubleClickCountup;
    /// <summary>
    /// Double-click window in seconds: a second click counts only while the time since the first
    /// click stays below this.
    /// </summary>
    private float DoubleClickCountdown = 0.5f;

    private bool DragStarted;
    private bool FirstTimeClicked;
    private bool SecondTimeClicked;
    public bool isInFocus;
    /// <summary>
    /// Set on the window that has just raised OnFocusExit, so that its own handler skips once and
    /// the window keeps focus.
    /// </summary>
    private bool freshInFocus;
    
    internal Transform CanvasTransform;
    public Transform CanvasWHTransform;
    public Transform CanvasWIFTransform;

    public GameObject NotificationBubbleObj;
    internal uint NotificationCounter;

    private AudioList SFXObj;

    internal Vector3 DefaultPos = new Vector3(0, 0, 0); //CENTERS/RESETS POSITION

    public delegate void OutOfFocusAction();
    public static event OutOfFocusAction OnFocusExit;

    // Start is called before the first frame update
    void Start()
    {
        HelperObj = this.transform.GetComponent<WindowMovement_Helper>();
        WindowMainObj = this.transform.Find("Window_Main").gameObject;
        HelperObj.SMBObj = GameObject.FindGameObjectWithTag("SMB").gameObject;
        CanvasTransform = GameObject.Find("Canvas").transform;
        CanvasWHTransform = GameObject.Find("Window_Holder").transform;
        CanvasWIFTransform = GameObject.Find("Window_In_Focus").transform;

        SFXObj = GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>();
        SFXObj.PlayGivenSound(1);

        // A new window takes focus as soon as it is made. A launcher or a copied window may have
        // marked it in focus already, so it is cleared first and the others are told once.
        isInFocus = false;
        WindowFocusIn();

    }

    // Update is called once per frame
    void Update()
    {
        if (DragStarted == true)
        {
            WindowMover();
        }

        if (Input.GetMouseButtonUp(0))
        {
            DragStarted = false;
        }

        // The timer runs only between a first click and the 0.5-second limit; ClickTimer clears
        // the click state once the limit is reached.
        if ((FirstTimeClicked == true) && (DoubleClickCountup < DoubleClickCountdown))
        {
            ClickTimer();
        }

        // Local position is held to x in [-600, 600] and y in [-300, 240], and z is forced to 5
        // whenever a clamp applies, e.g. an x of 750 becomes 600.
        if (this.transform.localPosition.x < -600)
        {
            this.transform.localPosition = new Vector3(-600.0f, this.transform.localPosition.y, 5);
        }
        else if (this.transform.localPosition.x > 600)
        {
            this.transform.localPosition = new Vector3(600.0f, this.transform.localPosition.y, 5);
        }
        if (this.transform.localPosition.y < -300)
        {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, -300.0f, 5);
        }
        else if (this.transform.localPosition.y > 240)
        {
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, 240.0f, 5);
        }
    }

    public void TextSwapper(TextAsset TextToReplace)
    {
        // Gem_Writer windows show the text in a TextMeshPro input field and others in a legacy
        // Text on ChildReference; a null asset changes nothing.
        if (TextToReplace != null)
        {
            TextFileToLaunch = TextToReplace.text;
            if (this.gameObject.GetComponent<WindowMovement_Helper>().MenuType == WindowTypes.Gem_Writer)
            {
                this.gameObject.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<TMPro.TMP_InputField>().text = TextFileToLaunch;
            }
            else
            {
                this.gameObject.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<Text>().text = TextFileToLaunch;
            }
        }
    }

    public void StringSwapper(string TextToReplace)
    {
        if (TextToReplace != null)
        {
            TextFileToLaunch = TextToReplace;
            if (this.gameObject.GetComponent<WindowMovement_Helper>().MenuType == WindowTypes.Gem_Writer)
            {
                this.gameObject.GetComponent<Gem_Writer_Logic>().TMP_obj.text = TextFileToLaunch;
            }
        }
    }

    public void ImageSwapper(Sprite ImageToReplace)
    {
        if (ImageToReplace != null)
        {
            ImageFileToLaunch = ImageToReplace;
            this.gameObject.GetComponent<WindowMovement_Helper>().ChildReference.transform.GetChild(0).GetComponent<Image>().sprite = ImageFileToLaunch;
        }
    }

    /// <summary>
    /// E.g. with a first click at 0 s and a second at 0.3 s, MinMaximize runs from OnPointerClick.
    /// With no second click by 0.5 s, all flags clear and the next click counts as a first one.
    /// </summary>
    private void ClickTimer()
    {
        if (FirstTimeClicked == true)
        {
            DoubleClickCountup += Time.deltaTime;
            if ((SecondTimeClicked == true) && (DoubleClickCountup < DoubleClickCountdown))
            {
                SecondTimeClicked = false;
            }
            else if (DoubleClickCountup >= DoubleClickCountdown)
            {
                FirstTimeClicked = false;
                SecondTimeClicked = false;
                DoubleClickCountup = 0f;
            }
        }
    }


    public override void OnPointerClick(PointerEventData data)
    {
        if (FirstTimeClicked == false)
        {
            FirstTimeClicked = true;
            WindowFocusIn();
        }
        else if (SecondTimeClicked == false)
        {
            // The second click toggles the window only if the press landed on an object tagged
            // Window.
            if (data.pointerPressRaycast.gameObject.tag == "Window")
            {
                MinMaximize();
                SecondTimeClicked = true;
            }
        }
    }



    public override void OnPointerDown(PointerEventData data)
    {
        // Both start points are kept in world space, so WindowMover can add the mouse's movement
        // to the window's start and keep the grab offset fixed.
        StartPosition = this.transform.position;
        StartMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public override void OnBeginDrag(PointerEventData data)
    {
        if (data.pointerPressRaycast.gameObject.tag == "Window")
        {
            Debug.Log("Starting drag");
            WindowFocusIn();
            FirstTimeClicked = false;
            SecondTimeClicked = false;
            DoubleClickCountup = 0f;
            DragStarted = true;
        }
    }


    public override void OnEndDrag(PointerEventData data)
    {
        DragStarted = false;
    }

    private void WindowMover()
    {
        Vector3 CurrentMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 OffsetFromMouse = CurrentMousePosition - StartMousePosition;
        Vector3 NewWindowPosition = StartPosition + OffsetFromMouse;

        this.transform.position = NewWindowPosition;
    }

    public void MinMaximize()
    {
        // Chat windows stay active and are hidden through their CanvasGroup, with interactable
        // holding the state, so the chat object keeps running while minimized. Other windows turn
        // Window_Main off and on.
        if (this.gameObject.GetComponent<WindowMovement_Helper>().MenuType != WindowTypes.Chat)
        {
            if (WindowMainObj.activeSelf)
            {
                WindowMainObj.SetActive(false);
            }
            else
            {
                WindowMainObj.SetActive(true);
            }
        }
        else
        {
            CanvasGroup ChatCanvas = WindowMainObj.GetComponent<CanvasGroup>();
            if (ChatCanvas.interactable)
            {
                Debug.Log("Minimizing");
                ChatCanvas.alpha = 0;
                ChatCanvas.interactable = false;
                ChatCanvas.blocksRaycasts = false;
            }
            else
            {
                Debug.Log("Unminimizing");
                ChatCanvas.alpha = 1;
                ChatCanvas.interactable = true;
                ChatCanvas.blocksRaycasts = true;
            }
        }

        SFXObj.PlayGivenSound(0);
        FirstTimeClicked = false;
        SecondTimeClicked = false;
        DoubleClickCountup = 0f;
    }

    

    private void OnEnable()
    {
        // Subscribing only while enabled keeps disabled or destroyed windows from being told to
        // lose focus.
        OnFocusExit += WindowFocusOut;      
    }

    private void OnDisable()
    {
        OnFocusExit -= WindowFocusOut;
    }

    public void WindowFocusIn()
    {
        // The window passes through Canvas before Window_In_Focus, keeping its world position each
        // time, so it stays where it was on screen. The scale set in between is applied while it
        // sits under Canvas.
        this.gameObject.transform.transform.SetParent(CanvasTransform, true);
        this.gameObject.transform.localScale = new Vector3(3f, 4f, 0f);
        NotificationCounter = 0;


        this.gameObject.transform.transform.SetParent(CanvasWIFTransform, true);
        // Fetched here as well because this method can run before this component's Start.
        if (HelperObj == null)
        {
            HelperObj = this.transform.GetComponent<WindowMovement_Helper>();
            HelperObj.SMBObj = GameObject.FindGameObjectWithTag("SMB").gameObject;
        }
        HelperObj.SMBObj.GetComponent<MenuManager>().SystemMenuChanger(this.gameObject);

        // This window is subscribed too, so the broadcast reaches its own WindowFocusOut.
        // freshInFocus makes that call only clear the flag, while every other window gives up
        // focus. A window already in focus does not broadcast again.
        if (OnFocusExit != null && isInFocus == false)
        {
            isInFocus = true;
            freshInFocus = true;
            OnFocusExit.Invoke();
        }
    }

    private void WindowFocusOut()
    {
        
        // Losing focus moves the window back under Window_Holder by way of Canvas, keeping its
        // world position.
        if (!freshInFocus)
        {
            isInFocus = false;
            this.gameObject.transform.transform.SetParent(CanvasTransform, true);
            this.gameObject.transform.transform.SetParent(CanvasWHTransform, true);
        }
        else
        {
            freshInFocus = false;
        }

    }

    public void IncrementNotificationCounter()
    {
        HelperObj = this.transform.GetComponent<WindowMovement_Helper>();

        // The first notification shows the bubble, sets the count to 1 and flashes only if the
        // window is out of focus. Later ones add 1 and write the count into the text on the
        // bubble's first child.
        if (!HelperObj.NotificationBubbleObj.activeSelf)
        {
            HelperObj.NotificationBubbleObj.SetActive(true);
            NotificationCounter = 1;
            if (!isInFocus)
            {
                HelperObj.StartNotificationFlash();
            }
        }
        else
        {
            NotificationCounter = NotificationCounter + 1;
            HelperObj.NotificationBubbleObj.transform.GetChild(0).GetComponent<Text>().text = (NotificationCounter).ToString();
        }
    }

    public void Destroy()
    {
        GameObject Background = GameObject.FindGameObjectWithTag("Background");
        // The background's SMB reset runs before the window goes, when the Background-tagged
        // object has a Background_Reset.
        if (Background.GetComponent<Background_Reset>() != null)
        {
            Background.GetComponent<Background_Reset>().SMBReset();
        }
        // With a GameObject argument, this call resolves to UnityEngine.Object.Destroy rather than
        // to this method.
        Destroy(this.gameObject);
    }


}
