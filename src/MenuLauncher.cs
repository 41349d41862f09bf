using System.Collections;
using System.Collections.Generic; // needed to call Lists
using UnityEngine;

/// <summary>
/// Toggles one drop-down menu, the first child tagged "Menu". Opening it asks every other menu to
/// close.
/// </summary>
public class MenuLauncher : MonoBehaviour
{
    public static event MenuCloseAction MenuClose;
    public delegate void MenuCloseAction();

    GameObject ChildMenu;
    bool MenuIsOut;
    bool MenuJustOpened; //Opening and then closing brings a problem. Detects that the object was just opened so it doesn't immediately turn off.
    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform child in this.transform)
        {
            if (child.tag == "Menu")
            {
                ChildMenu = child.gameObject;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any menu opening, a mouse-click noise or a background reset closes every menu.
    /// </summary>
    void OnEnable() 
    {
        MenuClose += CloseAllMenus;
        MouseClickNoise.MenuClose += CloseAllMenus;
        Background_Reset.CloseAll += CloseAllMenus;
    }

    void OnDisable() 
    { 
        MenuClose -= CloseAllMenus;
        MouseClickNoise.MenuClose -= CloseAllMenus;
        Background_Reset.CloseAll -= CloseAllMenus;
    }

    //The following is called by three cases. First, when the if-condition is met.
    //Second, when a different icon is clicked. (close all menus)
    //Third, when a window is clicked. (close all menus)
    public void LaunchMenu()
    {   //If the menu is not out, then we're putting it out.
        // The toggle does nothing at all if no menu is subscribed to MenuClose. The menu's own
        // subscription in OnEnable normally keeps that from happening.
        if (MenuIsOut == false && MenuClose != null)
        {
            // This also reaches this menu's own CloseAllMenus. The just-opened flag and the delays
            // are what stop it from closing itself again.
            MenuClose();
            ChildMenu.SetActive(true);
            MenuIsOut = true;
            MenuJustOpened = true;
            StartCoroutine(WaitToMark());
        } else if (MenuClose != null) //But if it is out, then we need to put it away.
        {
            ChildMenu.SetActive(false);
            MenuIsOut = false;
        }
    }

    //Hacky workaround - started using this after the below.
    internal void CloseMenu()
    {
        // The first call after opening only clears the flag. Only a later call actually closes the
        // menu.
        if (MenuJustOpened == false && MenuIsOut == true)
        {
            ChildMenu.SetActive(false);
            MenuIsOut = false;
        }
        else
        {
            MenuJustOpened = false;
        }
    }

    internal void CloseAllMenus()
    {
        StartCoroutine(WaitToClose());
    }

    /// <summary>
    /// The 0.3 s close delay is shorter than the 0.6 s mark delay, so a close request from opening
    /// a menu finds MenuJustOpened still true and leaves that menu open.
    /// </summary>
    IEnumerator WaitToClose()
    {
        yield return new WaitForSeconds(0.3f);
        if (MenuJustOpened == false)
        {
            ChildMenu.SetActive(false);
            MenuIsOut = false;
            MenuJustOpened = false;
        }
    }

    IEnumerator WaitToMark()
    {
        yield return new WaitForSeconds(0.6f);
        MenuJustOpened = false;
    }
}
