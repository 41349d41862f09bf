/*
 * Holds per-window settings such as type, content reference and notification bubble, and links
 * chat windows to IconLauncher's open and toggle events. WindowMovement reads MenuType and
 * ChildReference from it.
 */
using UnityEngine;

public class WindowMovement_Helper : MonoBehaviour
{
    public WindowTypes MenuType;
    internal GameObject SMBObj;

    public GameObject NotificationBubbleObj;
    public GameObject[] AllChatPanels;
    public GameObject ChildReference;
    public AnimationCurve MoveCurve;
    internal bool ChatOpen;

    public string FilePath;



    // Start is called before the first frame update
    void Start()
    {
        // Chat windows replace any assigned bubble with the one tagged ChatIconNotification; sound
        // windows check their FilePath for media only outside gray mode.
        if (MenuType == WindowTypes.Chat)
        {
            NotificationBubbleObj = GameObject.FindGameObjectWithTag("ChatIconNotification");
        }
        else if (MenuType == WindowTypes.Sound)
        {
            if (ReminderHolder.Graymode == false)
            {
                ReminderHolder.CheckForMedia(ChildReference.transform, FilePath);
            }

        }
        
    }


    private void OnEnable()
    {
        // Only chat windows subscribe, and OnDisable removes the same handlers under the same
        // test, so MenuType must not change while the window is enabled.
        if(MenuType == WindowTypes.Chat)
        {
            IconLauncher.ChatJustOpenedEvent += ChatWindowOpen;
            IconLauncher.ChatToggleVisibleEvent += ToggleVisibility;
        }
        
    }

    private void OnDisable()
    {   if(MenuType == WindowTypes.Chat)
        {
            IconLauncher.ChatJustOpenedEvent -= ChatWindowOpen;
            IconLauncher.ChatToggleVisibleEvent -= ToggleVisibility;
        }
        
    }

    public void StartNotificationFlash()
    {
        NotificationBubbleObj.GetComponent<NotificationFlasher>().NotificationFlashStart();
    }

    public void ResetPosition()
    {
        // Places the window 150 units above DefaultPos, e.g. at (0, 150, 0) with the default
        // origin.
        this.transform.localPosition = this.gameObject.GetComponent<WindowMovement>().DefaultPos + new Vector3(0, 150, 0);
    }

    public void Begin(VIDE_Assign assign)
    {
    }


    private void ChatWindowOpen()
    {
        ChatOpen = true;
        this.gameObject.GetComponent<FadeIn>().FadeInStart();
    }

    private void ToggleVisibility()
    {
        // blocksRaycasts stands for visibility: a window that ignores clicks is opened or shown,
        // and one that catches them is closed. Chat windows call ChatUnhider either way.
        if (!this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts)
        {
            if (MenuType != WindowTypes.Chat)
            {
                this.gameObject.GetComponent<FadeIn>().Opener();
            }
            else
            {
                this.gameObject.GetComponent<FadeIn>().ChatUnhider();
            }

        }
        else
        {
            if (MenuType != WindowTypes.Chat)
            {
                this.gameObject.GetComponent<FadeIn>().Closer();
            }
            else
            {
                this.gameObject.GetComponent<FadeIn>().ChatUnhider();
            }
        }
    }


}
