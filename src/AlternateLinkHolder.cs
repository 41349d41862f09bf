/*
 * Makes this object's canvas group fully visible once the "SeeYouSpaceCowboy" flag is set. The
 * check runs only for instances whose SenderString is "!", and it runs only once, soon after
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlternateLinkHolder : MonoBehaviour
{
    public Material AndyGlitch;

    public string SenderString;
    public string RecipientString;

    private void Awake() {
        if (SenderString == "!") {
            StartCoroutine (CheckForComplete());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The check runs a tenth of a second after Awake. Alpha is only ever raised to 1 here, so a
    /// missing flag leaves it as it was.
    /// </summary>
    IEnumerator CheckForComplete() {
        yield return new WaitForSeconds(0.1f);
        if (ReminderHolder.FlagDatabase.ContainsKey("SeeYouSpaceCowboy")) {
            this.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
        } else {
            Debug.Log("No completion! ");
        }
    }
}
