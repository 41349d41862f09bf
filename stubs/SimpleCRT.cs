// Stand-in for SimpleCRT, the camera's CRT image effect (a renderer): not the real effect, it only
// holds the preset and the material that src/ sets; nothing is drawn.
using UnityEngine;

public class SimpleCRT : MonoBehaviour
{
    public Preset curPreset;
    public Material mat = new Material();
}
