/*
 * Plays numbered sound effects on whichever of this object's audio sources is idle. It also
 * controls music: the toggle and the alternate clip use the parent's AudioSource, while StopBGM
 * uses the BGM field.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioList : MonoBehaviour
{
    public AudioSource BGM;
    public AudioClip AlternateMusic;
    public List<AudioClip> myAudioClipsList = new List<AudioClip>();
    AudioSource[] AudioSourceList =  new AudioSource[2];
    // Start is called before the first frame update
    void Start()
    {
        AudioSourceList = transform.GetComponents<AudioSource>();
    }

    //This function plays the desired sound effect, provided by a number that corresponds to the right sound
    public void PlayGivenSound(int SoundNum) {
        // Picks the first idle source among slots 0 and 1. When both are busy, slot 2 is restarted
        // even if it is still playing. SoundNum indexes myAudioClipsList, so 4 plays the fifth
        // clip.
        if (!AudioSourceList[0].isPlaying) {
            AudioSourceList[0].clip = myAudioClipsList[SoundNum];
            AudioSourceList[0].Play();
        } else if (!AudioSourceList[1].isPlaying) {
            AudioSourceList[1].clip = myAudioClipsList[SoundNum];
            AudioSourceList[1].Play();
        } else {
            AudioSourceList[2].clip = myAudioClipsList[SoundNum];
            AudioSourceList[2].Play();
        }
    }
    public void ToggleBackgroundMusic() {
        if (transform.parent.GetComponent<AudioSource>().isPlaying) {
            transform.parent.GetComponent<AudioSource>().Stop();
        } else {
            transform.parent.GetComponent<AudioSource>().Play();
        }
    }

    public void StopBGM() {
        BGM.Stop();
    }

    public void PlayAlternate() {
        // Swapping the clip does not restart playback by itself, which is why Play follows.
        transform.parent.GetComponent<AudioSource>().clip = AlternateMusic;
        Debug.Log ("Audio Clip Name: " + transform.parent.GetComponent<AudioSource>().clip);
        transform.parent.GetComponent<AudioSource>().Play();
    }
}
