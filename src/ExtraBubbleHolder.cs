/*
 * Holds an inspector-assigned array of bubble GameObjects for other components to read; it has no
 * behaviour of its own.
 */
using UnityEngine;
using BrunoMikoski.TextJuicer;

public class ExtraBubbleHolder : MonoBehaviour
{
    public GameObject[] Bubbles;
}
