/*
 * While its window has focus, pressing Return compares the text of ChildReference's TMP_InputField
 * with Password. GrayOrPink picks the outcome. If false, it adds "Day4GrayEnd" once, calls
 * ConvertDictionaryToString on the main camera's ReminderHolder and starts the new-day fade. If
 * true, it hides "Lock", adds "UnlockJohn" once and fades. A mismatch shakes the window and clears
 * the field.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PasswordLogic : MonoBehaviour
{
    public string Password;
    public bool GrayOrPink;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.GetComponent<WindowMovement>().isInFocus)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                TMP_InputField TMPPWObj = gameObject.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<TMP_InputField>();
                string EnteredText = TMPPWObj.text;
                Debug.Log("EnteredText: " + EnteredText);
                // Plain string equality, so case and trailing spaces must match exactly.
                if (EnteredText == Password && GrayOrPink == false)
                {
                    // The guard keeps the flag from being added a second time if Return is pressed
                    // again during the fade.
                    if(ReminderHolder.FlagDatabase.ContainsKey("Day4GrayEnd") == false)
                    {
                        gameObject.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<TMP_InputField>().text = "Correct password. Logging out...";
                        ReminderHolder.FlagDatabase.Add("Day4GrayEnd", 1);
                        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ReminderHolder>().ConvertDictionaryToString();
                        Debug.Log("Added Day4Gray flag");
                    }
                    // Runs even when the flag already existed; the field text is then left
                    // unchanged.
                    GameObject.Find("Scene_Transition").GetComponent<Transition>().StartFadeToNewDay();
                } else if(EnteredText == Password && GrayOrPink == true)
                {
                    gameObject.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<TMP_InputField>().text = "Correct password. Logging in...";
                    GameObject.Find("Lock").SetActive(false);
                    if (ReminderHolder.FlagDatabase.ContainsKey("UnlockJohn") == false)
                    {
                        ReminderHolder.FlagDatabase.Add("UnlockJohn", 1);
                    }
                    GameObject.Find("Scene_Transition").GetComponent<Transition>().StartFadeToNewDay();
                }
                else
                {
                    // Shakes for one second before the field is emptied for another try.
                    gameObject.GetComponent<ScreenShake>().shakeDuration = 1.0f;
                    gameObject.GetComponent<WindowMovement_Helper>().ChildReference.GetComponent<TMP_InputField>().text = string.Empty;
                }
            }
        }
    }
}
