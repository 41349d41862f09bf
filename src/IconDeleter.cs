using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades desktop icons out one at a time, then closes the window four levels above.
/// </summary>
public class IconDeleter : MonoBehaviour
{
    /// <summary>
    /// Starts at child index 8 and counts down, so nine or more children are expected.
    /// </summary>
    int Location = 8;
    public AnimationCurve IconCurve;
    // Start is called before the first frame update
    void Start()
    {
        ReminderHolder.AppWindowObj = gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DeleteAnIcon()
    {
        // Icons are only faded, not removed, so childCount never drops: child Location is the next
        // to fade, and below 0 none is left.
        if(Location >= 0)
        {
            GameObject IconObj = transform.GetChild(Location).gameObject;
            Debug.Log(IconObj);
            StartCoroutine(IconFader(IconObj));
            GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>().PlayGivenSound(2);
            IconObj.GetComponent<CanvasGroup>().interactable = false;
            Location--;
        }
        else
        {
            StartCoroutine(WaitToDestroy());
        }
    }

    IEnumerator IconFader(GameObject IconObj)
    {
        float journey = 0f;

        while (journey <= 0.5f)
        {
            journey += Time.deltaTime;

            float percent = Mathf.Clamp01(journey / 0.5f);
            float curvePercent = IconCurve.Evaluate(percent);
            float CurrentLerp = Mathf.Lerp(1f, 0f, curvePercent);

            IconObj.GetComponent<CanvasGroup>().alpha = CurrentLerp;

            yield return null;
        }
    }

    public IEnumerator WaitToDestroy()
    {
        yield return new WaitForSeconds(3f);
        transform.parent.transform.parent.transform.parent.transform.parent.GetComponent<FadeIn>().FadeOutStart();
    }
}
