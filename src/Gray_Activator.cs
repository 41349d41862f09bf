/*
 * Holds graymode state shared by the whole game: two static events and the static GraymodeEntry
 * flag. While enabled, each instance clears that flag whenever GrayEnd is raised.
 * EnableGraymodeEntry and GraymodeSymptoms both stop the second AudioSource on the parent of the
 * SoundEffects object. Both then add one to and flash the notification bubble of this object's
 * DialogueSystemLogic_Simple.
 */
using UnityEngine;

public class Gray_Activator : MonoBehaviour
{
    public delegate void GrayAction();
    public static event GrayAction GrayInitiate;
    public static event GrayAction GrayEnd;

    /// <summary>
    /// Static, so every instance and every caller reads the same value.
    /// </summary>
    public static bool GraymodeEntry;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled or destroyed instance is not called
        // by GrayEnd.
        GrayEnd += DisableGraymodeEntry;
    }

    private void OnDisable()
    {
        GrayEnd -= DisableGraymodeEntry;
    }

    public void EnableGraymodeEntry()
    {
        // This flips the flag instead of setting it, so two calls leave it back at false.
        GraymodeEntry = !GraymodeEntry;
        // Index 1 means the parent of the SoundEffects object needs at least two AudioSource
        // components.
        AudioSource[] Temp = GameObject.FindGameObjectWithTag("SoundEffects").transform.parent.GetComponents<AudioSource>();
        Temp[1].Stop();
        gameObject.GetComponent<DialogueSystemLogic_Simple>().NotificationBubble.GetComponent<NotificationFlasher>().NotificationNumberIncrease();
        gameObject.GetComponent<DialogueSystemLogic_Simple>().NotificationBubble.GetComponent<NotificationFlasher>().NotificationFlashStart();
    }

    public void GraymodeSymptoms()
    {
        // The same sound stop and notification as EnableGraymodeEntry, but GraymodeEntry is left
        // unchanged.
        AudioSource[] Temp = GameObject.FindGameObjectWithTag("SoundEffects").transform.parent.GetComponents<AudioSource>();
        Temp[1].Stop();
        gameObject.GetComponent<DialogueSystemLogic_Simple>().NotificationBubble.GetComponent<NotificationFlasher>().NotificationNumberIncrease();
        gameObject.GetComponent<DialogueSystemLogic_Simple>().NotificationBubble.GetComponent<NotificationFlasher>().NotificationFlashStart();
    }

    public void DisableGraymodeEntry()
    {
        GraymodeEntry = false;
    }
}
