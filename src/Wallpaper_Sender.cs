using UnityEngine;

/// <summary>
/// Forwards wallpaper changes to the object named "Wallpaper", which is looked up once in Start.
/// </summary>
public class Wallpaper_Sender : MonoBehaviour
{
    private GameObject WallpaperObj;

    // Start is called before the first frame update
    void Start()
    {
        WallpaperObj = GameObject.Find("Wallpaper");
    }

    public void ChangeWallpaperRequest(Sprite WallpaperImg)
    {
        WallpaperObj.GetComponent<Background_Reset>().FadeAndChange(WallpaperImg);
    }
}
