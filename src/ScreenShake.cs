/*
 * While shakeDuration is positive, each frame places the object at its saved start plus a random x
 * and y offset within ShakeAmount and counts down by frame time; afterwards it restores the start.
 */
using UnityEngine;

/// <summary>
/// Shakes the window for shakeDuration seconds, then puts it back where it stood.
/// </summary>
public class ScreenShake : MonoBehaviour
{
    public float shakeDuration;
    float ShakeAmount = 5f;
    bool Shaking;
    Vector3 StartPosition;

    void Update()
    {
        if (shakeDuration > 0)
        {
            if (!Shaking)
            {
                Shaking = true;
                // Saved once per shake, so offsets never build up.
                StartPosition = transform.localPosition;
            }
            transform.localPosition = StartPosition + new Vector3(Random.Range(-ShakeAmount, ShakeAmount), Random.Range(-ShakeAmount, ShakeAmount), 0);
            shakeDuration -= Time.deltaTime;
        }
        else if (Shaking)
        {
            Shaking = false;
            shakeDuration = 0;
            transform.localPosition = StartPosition;
        }
    }
}
