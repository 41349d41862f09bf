/*
 * Runs a window's page area like a browser with one back slot and one forward slot. Start finds
 * the "Window_Main" child and, inside it, the child tagged "Webpage", and records that child's
 * local position as PanelAnchor. LoadNewPage replaces the current page with a new prefab instance
 * and sizes and places it by its scale, width, tag and the window's MenuType. BackPage and
 * ForwardPage load through LoadNewPage and then adjust the history slots. BrowserFlagSender raises
 * BrowserFlag with "Browser".
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Logic : MonoBehaviour
{
    internal GameObject PanelObj;

    internal GameObject StoredPanelPref;
    internal GameObject PreviousPanelObj;
    internal GameObject NextPanelObj;
    internal Transform WindowMainTransform;
    internal Transform CanvasTransform;

    public GameObject FuckYouItsInfo;

    internal Vector3 PanelAnchor;

    public delegate void BrowserAction(string AppType);
    public static event BrowserAction BrowserFlag;
    // Start is called before the first frame update
    void Start()
    {
        CanvasTransform = gameObject.GetComponent<WindowMovement>().CanvasTransform.transform;

        foreach(Transform TF in gameObject.transform)
        {
            if(TF.name == "Window_Main")
            {
                WindowMainTransform = TF;
            }
        }
        // Needs a child named "Window_Main"; if several children carry the "Webpage" tag, the last
        // one wins.
        foreach(Transform TF in WindowMainTransform)
        {
            if(TF.CompareTag("Webpage"))
            {
                PanelObj = TF.gameObject;
                PanelAnchor = PanelObj.transform.localPosition;
            }
        }
    }

    /// <summary>
    /// After loading A, B, C (Stored C, Previous B), Back loads B and sets Previous to C and Next
    /// to C. A second Back returns to C, so history is one step deep.
    /// </summary>
    public void BackPage()
    {
        if (PreviousPanelObj != null)
        {
            GameObject LeftPanelPref = StoredPanelPref;
            LoadNewPage(PreviousPanelObj);
            NextPanelObj = LeftPanelPref;
        }
        else
        {
            // With nothing to return to, the window's AudioSource plays as feedback.
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Forward clears its slot after use, so it works once until Back refills it.
    /// </summary>
    public void ForwardPage()
    {
        if (NextPanelObj != null)
        {
            LoadNewPage(NextPanelObj);
            NextPanelObj = null;
        }
        else
        {
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// A null page falls back to FuckYouItsInfo. Back becomes the prior prefab, and forward is
    /// cleared: only BackPage leaves a page to go forward to.
    /// </summary>
    public void LoadNewPage(GameObject WindowToLaunch)
    {
        if (WindowToLaunch == null)
        {
            WindowToLaunch = FuckYouItsInfo;
        }
        PreviousPanelObj = StoredPanelPref;
        StoredPanelPref = WindowToLaunch;
        NextPanelObj = null;

        // The first call destroys the scene's original "Webpage" child; later calls destroy the
        // previous instance.
        Destroy(PanelObj);
        Destroy(gameObject.GetComponent<WindowMovement_Helper>().ChildReference.transform.GetChild(0).gameObject);
        GameObject FlashObj = Instantiate(WindowToLaunch, PanelAnchor, Quaternion.identity);
        // Parenting to the canvas first and then to Window_Main with world position kept leaves
        // the local transform relative to Window_Main.
        FlashObj.transform.transform.SetParent(CanvasTransform, true);
        FlashObj.transform.transform.SetParent(WindowMainTransform, true);
        // Prefabs still larger than 10 in x after reparenting are narrower than 200 units, and are
        // set to scale 1; others are set to 0.467794. File_Manager windows skip both branches.
        if(FlashObj.transform.localScale.x > 10 && gameObject.GetComponent<WindowMovement_Helper>().MenuType != WindowTypes.File_Manager)
        {
            if(FlashObj.GetComponent<RectTransform>().rect.width < 200)
            {
                FlashObj.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                FlashObj.transform.localScale = new Vector3(0.467794f, 0.467794f, 1);
            }
            FlashObj.transform.localPosition = PanelAnchor + new Vector3(1,3,0);
        } else if(gameObject.GetComponent<WindowMovement_Helper>().MenuType != WindowTypes.File_Manager)
        {
            FlashObj.transform.localScale = new Vector3(0.467794f, 0.467794f, 1);
            FlashObj.transform.localPosition = PanelAnchor + new Vector3(1, 3, 0);
        }

        //Setting Specific Browser Window Default Postions depending on passed in GameObject
        if (WindowToLaunch.tag == "Browser_PGFans_Main")
        {
            // Replaces the usual (1, 3, 0) offset with an x of -2.
            FlashObj.transform.localPosition = PanelAnchor + new Vector3(-2, 3, 0);
        }

        if(WindowToLaunch.tag == "Browser_PMs")
        {
            // Adds to the offset already applied, e.g. PanelAnchor+(1,3,0) becomes
            // PanelAnchor+(-3,3,0).
            FlashObj.transform.localPosition += new Vector3(-4, 0, 0);
        }

        if (gameObject.GetComponent<WindowMovement_Helper>().MenuType == WindowTypes.File_Manager)
        {
            // File_Manager pages keep their x and z, are pinned at y 4.266666 and shrink to one
            // third, with a z scale of 0.
            FlashObj.transform.localPosition = new Vector3(FlashObj.transform.localPosition.x, 4.266666f, FlashObj.transform.localPosition.z);
            FlashObj.transform.localScale = new Vector3(0.333333f, 0.333333f, 0);
        }

        // Every page prefab must carry a ScrollRect, or this line throws.
        FlashObj.GetComponent<ScrollRect>().scrollSensitivity = 6.0f;

        PanelObj = FlashObj;
    }

    public void BrowserFlagSender()
    {
        if (BrowserFlag != null)
        {
            BrowserFlag("Browser");
        }
    }
}
