/*
 * Holds one set of screen-filter values as an asset that can be created in the editor. Transition
 * loads such assets from Resources and hands them to SimpleCRT's curPreset to switch between the
 * normal and gray looks. The fields are plain data with no checks or defaults.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class Preset : ScriptableObject
{
    //General
    public float downscale;
    public float screenCurve;

    //Scanlines
    public float horizontalScanlineStrength;
    public float verticalScanlineStrength;
    public int scanlineSize;
    public int scanlineSpacing;

    //Moving scanlines
    public float movScanlineStrength;
    public float movScanlineSize;
    public float movScanlineSpeed;

    //Image
    public float brightness;
    public float vignetteStrength;
    public float chromatic;
    public float sharpenStrength;
    public float contrast;

    //Chroma key
    public Color replacementColor;

    //Noise
    public float noiseStrength;
    public float noiseDistortion;
    public float jitter;
    public float wobble;
    //Global
    public float saturation;
}
