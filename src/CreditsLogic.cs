/*
 * Types five credit blocks one after another, then wipes and saves the flag store and fades out.
 * Each WaitForNextBlock waits three seconds, advances CI_Bookmark and types String_List[i] into
 * Credits_Items[i]; a finished line calls ResetLoop, which schedules the next wait.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class CreditsLogic : MonoBehaviour
{
    public TMP_Text[] Credits_Items;

    public string[] String_List;

    int LoopInt;

    /// <summary>
    /// Starts at -1 so the first increment selects block 0.
    /// </summary>
    int CI_Bookmark = -1;

    void Start()
    {
        StartCoroutine(WaitForNextBlock());
    }

    void Update()
    {
        
    }

    public IEnumerator AnimateText(string TextToWrite, TMP_Text PlayerText)
    {
        var builder = new System.Text.StringBuilder();

        int charIndex = 0;
       
        // Adds one character per 0.1 seconds, ending once every character is written; a
        // 20-character line takes about two seconds.
        while (PlayerText.ToString() != TextToWrite)
        {
            if (charIndex < TextToWrite.Length) {
                builder.Append(TextToWrite[charIndex]);
            }
            else
            {
                break;
            }
           
            charIndex++;

            PlayerText.SetText(builder.ToString());
            
            yield return new WaitForSeconds(0.1f);
        }

        Debug.Log("CharIndex: " + charIndex);
        Debug.Log("TextToWrite-1: " + (TextToWrite.Length));
        Debug.Log("CI: " + CI_Bookmark);

        if (charIndex == (TextToWrite.Length))
        {
            ResetLoop();
        }

    }


    void ResetLoop()
    {
        Debug.Log("Loop finished");

        // Also stops this typing coroutine before scheduling the next wait.
        StopAllCoroutines();
        StartCoroutine(WaitForNextBlock());

    }

    IEnumerator WaitForNextBlock()
    {
        yield return new WaitForSeconds(3f);
        Debug.Log("Wait complete");

        CI_Bookmark++;

        // Both arrays need at least five entries.
        if (CI_Bookmark <= 4)
        { 
            StartCoroutine(AnimateText(String_List[CI_Bookmark], Credits_Items[CI_Bookmark]));
        }
        else if (CI_Bookmark > 4)
        {
            // Reached when CI_Bookmark becomes 5, after the fifth block.
            StopAllCoroutines();
            // clear save.
            ReminderHolder.FlagDatabase.Clear();
            ReminderHolder.FlagDatabase.Add("SeeYouSpaceCowboy", 69);
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ReminderHolder>().ConvertDictionaryToString();

            transform.GetChild(8).gameObject.GetComponent<Transition>().StartFadeToNewDay();
        }

    }

}
