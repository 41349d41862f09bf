/*
 * Holds one reminder as three strings: two dropdown values and the reminder text.
 */
using UnityEngine;

public class Calendar_Event : MonoBehaviour
{
    public string[] Info = new string[3];
}
