/*
 * Swaps the system bar's menu strip to match the type of the window last passed in.
 * SystemMenuChanger reads that window's WindowMovement_Helper.MenuType and, only when it differs
 * from the static PreviousPWT, destroys the current strip, instantiates the prefab mapped to the
 * type, parents it under the "System_Bar" transform cached in Start and records the type.
 * ResetToDefault does the same with SMB_0 and no type check. Start must have run before either
 * method, since both parent the new strip under CanvasTransform.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public GameObject SMB_0;
    public GameObject SMB_1;
    public GameObject SMB_2;
    public GameObject SMB_3;
    public GameObject SMB_4;
    public GameObject SMB_5;
    public GameObject SMB_6;
    public GameObject SMB_7;
    //SMB_0 - Default
    //SMB_1 - Cha-Tting

    public GameObject CurrentMenu;
    /// <summary>
    /// Updated on every call, even when the menu strip is not rebuilt.
    /// </summary>
    public GameObject CurrentWindow;
    Transform CanvasTransform;
    /// <summary>
    /// Static, so all MenuManager instances share it. Until it is first set, it holds WindowTypes'
    /// zero value, and a window of that type passed first skips the rebuild.
    /// </summary>
    public static WindowTypes PreviousPWT;

    private void Start()
    {
        CanvasTransform = GameObject.Find("System_Bar").transform;
    }

    public void SystemMenuChanger(GameObject PassedWindow)
    {
        CurrentWindow = PassedWindow;

        WindowTypes PWT = PassedWindow.GetComponent<WindowMovement_Helper>().MenuType;
        // Focusing another window of the same type keeps the existing strip instead of recreating
        // it.
        if(PWT != PreviousPWT)
        {
            // Unity defers Destroy to the end of the frame, so the old strip lingers briefly
            // beside the new one.
            Destroy(CurrentMenu);

            // Splendid_View, Love_Letter, Dialog and Sound reuse the default bar SMB_0; a type not
            // listed here leaves CurrentMenu as the destroyed object.
            switch(PWT)
            {
                case WindowTypes.File_Manager:
                    // Spawned at world (0, 4.75, 0); parenting with worldPositionStays keeps that
                    // spot until the local y is reset below.
                    CurrentMenu = Instantiate(SMB_0, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;

                case WindowTypes.Chat:
                    CurrentMenu = Instantiate(SMB_1, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;

                case WindowTypes.Web_Browser:
                    CurrentMenu = Instantiate(SMB_2, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;

                case WindowTypes.Gem_Writer:
                    CurrentMenu = Instantiate(SMB_3, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;

                case WindowTypes.Doll_Atelier:
                    CurrentMenu = Instantiate(SMB_4, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;

                case WindowTypes.Neko:
                    CurrentMenu = Instantiate(SMB_5, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;

                case WindowTypes.Reminder:
                    CurrentMenu = Instantiate(SMB_6, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;

                case WindowTypes.Splendid_View:
                    CurrentMenu = Instantiate(SMB_0, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;

                case WindowTypes.Love_Letter:
                    CurrentMenu = Instantiate(SMB_0, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;

                case WindowTypes.Dialog:
                case WindowTypes.Sound:
                    CurrentMenu = Instantiate(SMB_0, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;

                case WindowTypes.Egg_Friend:
                    CurrentMenu = Instantiate(SMB_7, new Vector3(0, 4.75f, 0), Quaternion.identity);
                    break;
            }

            CurrentMenu.transform.SetParent(CanvasTransform, true);
            // Keeps the local x and z produced by the world-preserving parenting, but forces local
            // y to 0 so the strip sits on the bar's vertical origin.
            CurrentMenu.GetComponent<RectTransform>().localPosition = new Vector3(CurrentMenu.GetComponent<RectTransform>().localPosition.x, 0, CurrentMenu.GetComponent<RectTransform>().localPosition.z);
            CurrentMenu.transform.localScale = new Vector3(1, 1, 0);

            // Recorded only after a rebuild, so the next call compares against the type whose
            // strip is showing.
            PreviousPWT = PWT;
        }
    }

    public void ResetToDefault()
    {
        Destroy(CurrentMenu);
        CurrentMenu = Instantiate(SMB_0, new Vector3(0, 4.75f, 0), Quaternion.identity);
        CurrentMenu.transform.SetParent(CanvasTransform, true);
        CurrentMenu.GetComponent<RectTransform>().localPosition = new Vector3(CurrentMenu.GetComponent<RectTransform>().localPosition.x, 0, CurrentMenu.GetComponent<RectTransform>().localPosition.z);
        CurrentMenu.transform.localScale = new Vector3(1, 1, 0);
        // File_Manager also maps to SMB_0, so a File_Manager window passed next does not rebuild
        // the strip.
        PreviousPWT = WindowTypes.File_Manager;
    }
}
