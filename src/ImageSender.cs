/*
 * Hands this object's UI Image sprite to the Background-tagged object's
 * Background_Reset.FadeAndChange; the lookup is repeated on use if Start found no such object.
 */
using System.Collections.Generic; // needed to call Lists
using UnityEngine;

public class ImageSender : MonoBehaviour {

    GameObject WallpaperObj;

     void Start () {
        WallpaperObj = GameObject.FindGameObjectWithTag("Background");
	}
	

	void Update () {
		
	}

    public void StartWallpaperSwitch()
    {
        if(WallpaperObj == null)
        {
            WallpaperObj = GameObject.FindGameObjectWithTag("Background");
        }
        WallpaperObj.GetComponent<Background_Reset>().FadeAndChange(gameObject.GetComponent<UnityEngine.UI.Image>().sprite);
    }
}
