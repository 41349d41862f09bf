using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the unread messages on a notification bubble, shows the count in its first child, and
/// blinks the bubble's image every 60 frames while flashing.
/// </summary>
public class NotificationFlasher : MonoBehaviour
{
    uint NotificationNumber;
    bool Flashing;
    int timer = 60;

    void Update()
    {
        if (Flashing)
        {
            // Counts frames, as Flasher does.
            timer--;
            if (timer <= 0)
            {
                gameObject.GetComponent<Image>().enabled = !gameObject.GetComponent<Image>().enabled;
                timer = 60;
            }
        }
    }

    /// <summary>Clears the count and hides the bubble.</summary>
    public void BubbleReset()
    {
        NotificationNumber = 0;
        Flashing = false;
        gameObject.GetComponent<Image>().enabled = true;
        transform.GetChild(0).GetComponent<Text>().text = string.Empty;
        gameObject.SetActive(false);
    }

    public void NotificationNumberIncrease()
    {
        gameObject.SetActive(true);
        NotificationNumber++;
        transform.GetChild(0).GetComponent<Text>().text = NotificationNumber.ToString();
    }

    public void NotificationFlashStart()
    {
        // Shows the image at once so a new flash starts visible for a full 60 frames.
        gameObject.GetComponent<Image>().enabled = true;
        Flashing = true;
        timer = 60;
    }
}
