/*
 * Drives a dress-up window in which each Up/Down pair of methods steps a wrapping index through
 * one sprite list and shows the chosen sprite on its Image. Start finds the GlitchCamera and
 * appends unlockable sprite lists to the base lists when ReminderHolder.FlagDatabase holds the
 * matching keys, so it must run before any stepping. NeoScreenshotStart renders the main camera
 * into an 800x600 texture, copies a 450x425 region from the window's lower-left corner, makes a
 * sprite of it, spawns a desktop icon and saves a numbered PNG. ShareDoll makes the same capture,
 * passes the sprite and a 0–2 score of the current hair, top and bottom indices to ReminderHolder,
 * records a day flag and raises DollFlag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;

public class Doll_Logic : MonoBehaviour
{
    /// <summary>
    /// Set in Start to the parent's RectTransform; width and height below are its size rounded to
    /// whole pixels by Convert.ToInt32.
    /// </summary>
    internal RectTransform rectT;
    private int width;
    private int height;

    internal GameObject NewImgIcon;
    private Vector3 NewFilePosition;
    public GameObject IconPrefab;
    public string NewFileName;
    /// <summary>
    /// Number appended to FileName for the saved PNG; starts at 0 and is only ever raised, by
    /// NeoNeoScreenshot.
    /// </summary>
    private int NewFileNumber;
    
    public GameObject IconSpawnParent;
    /// <summary>
    /// GlitchCamera from the TextureCamera-tagged object, or the MainCamera one if none; its
    /// sibling SimpleCRT preset is swapped to a blank one around each capture.
    /// </summary>
    private GlitchCamera GCamMainObj;

    public Sprite Doll;
    public Image BodyObj;
    public Image HairObj;
    public Image TopObj;//Night dress
    public Image BottomObj;//Panties
    public Image Acc1Obj;
    public Image Acc2Obj;
    public Image Acc3Obj;

    public List<Sprite> Bodies;
    /// <summary>
    /// Index into Bodies; like the other indices it starts at 0, so with three bodies BodyUp shows
    /// 1, 2, then wraps to 0, and BodyDown from 0 wraps to 2.
    /// </summary>
    private int bo;

    public List<Sprite> Acc1;
    public List<Sprite> Acc2;
    public List<Sprite> Acc3;
    private int a1;
    private int a2;
    private int a3;
    /// <summary>
    /// Appended to Acc1, Acc2 and Acc3, and FurryBod to Bodies, when the DownloadFurry flag exists
    /// at Start.
    /// </summary>
    public List<Sprite> FurryAcc1;
    public List<Sprite> FurryAcc2;
    public List<Sprite> FurryAcc3;
    public Sprite FurryBod;

   
    public List<Sprite> Hair;
    /// <summary>
    /// Added to Acc1, not to Hair, when DownloadMinori is flagged.
    /// </summary>
    public List<Sprite> SecretAcc;
    

    public List<Sprite> SuperSecretHair;
    
    
    
    /// <summary>
    /// Hair index; ShareDoll passes it to DoesSamLikeIt together with t and b, so the score depends
    /// on list positions, including any appended entries.
    /// </summary>
    private int h;

    public List<Sprite> Tops;
    public List<Sprite> SecretTops;
    public List<Sprite> SuperSecretTops;
    private int t;

    public List<Sprite> Bottoms;
    public List<Sprite> SecretBottoms;
    public List<Sprite> SuperSecretBottoms;
    private int b;

    

    
    /// <summary>
    /// Base of the saved PNG name: in NeoNeoScreenshot it is joined as persistentDataPath/FileName
    /// plus the number and .png.
    /// </summary>
    public string FileName;

    
    /// <summary>
    /// Raised by ShareDoll with "Doll"; being static, it reaches subscribers of every instance.
    /// </summary>
    public delegate void DollAction(string AppType);
    public static event DollAction DollFlag;

    // Start is called before the first frame update
    void Start()
    {
        
        // Start runs again from NeoNeoScreenshot when GCamMainObj is still null.
        rectT = transform.parent.gameObject.GetComponent<RectTransform>();
        width = Convert.ToInt32(rectT.rect.width);
        height = Convert.ToInt32(rectT.rect.height);

        if(GameObject.FindGameObjectWithTag("TextureCamera") != null)
        {
            GCamMainObj = GameObject.FindGameObjectWithTag("TextureCamera").GetComponent<GlitchCamera>();
        }
        else
        {
            GCamMainObj = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GlitchCamera>();
        }

        

        // Only key presence is tested, never the stored values. Unlocked sprites go after the base
        // entries, so indices that already pointed at base sprites keep their meaning; Tops
        // receives SecretTops before SuperSecretTops when both flags are set.
        Dictionary<string, int> Flagbase = ReminderHolder.FlagDatabase;
        if(Flagbase.ContainsKey("DownloadMinori") == true)
        {

            for( int i = 0; i < SecretAcc.Count; i++ )
            {
                Acc1.Add(SecretAcc[i]);
            }
            for( int i =0; i < SecretTops.Count; i++ )
            {
                Tops.Add(SecretTops[i]);
            }
            for ( int i = 0; i < SecretBottoms.Count; i++ )
            {
                Bottoms.Add(SecretBottoms[i]);
            }
         

        }
        if(Flagbase.ContainsKey("DownloadFurry") == true)
        {
            Debug.Log("Contains furry");
            for(int i =0; i < FurryAcc1.Count; i++)
            {
                Acc1.Add(FurryAcc1[i]);
            }
            for(int i =0; i < FurryAcc2.Count; i++)
            {
                Acc2.Add(FurryAcc2[i]);
            }
            for(int i =0; i < FurryAcc3.Count; i++)
            {
                Acc3.Add(FurryAcc3[i]);
            }
            Bodies.Add(FurryBod);

        }
        if(ReminderHolder.FlagDatabase.ContainsKey("CutiePatootie") == true)
        {

            for(int i =0; i < SuperSecretHair.Count; i++)
            {
                Hair.Add(SuperSecretHair[i]);
            }
            for(int i = 0; i < SuperSecretTops.Count; i++)
            {
                Tops.Add(SuperSecretTops[i]);
            }
            for(int i =0; i < SuperSecretBottoms.Count; i++)
            {
                Bottoms.Add(SuperSecretBottoms[i]);
            }

        }


    }

    /// <summary>
    /// Moves forward and wraps: with four hairs h goes 2, 3, 0. An empty list leaves h at 0 and the
    /// indexing throws ArgumentOutOfRangeException; the same holds for every pair below.
    /// </summary>
    public void HairUp()
    {
        if(h < Hair.Count-1)
        {
            h = h + 1;
        }
        else
        {
            h = 0;
        }
        HairObj.sprite = Hair[h];
    }
    /// <summary>
    /// Moves back, wrapping from 0 to the last entry.
    /// </summary>
    public void HairDown()
    {
        if( h>0 )
        {
            h = h - 1;
        }
        else
        {
            h = Hair.Count-1;
        }
        HairObj.sprite = Hair[h];
    }

    /// <summary>
    /// Same wrap rule as the hair pair, over Bottoms with b.
    /// </summary>
    public void BottomUp()
    {
        if( b < Bottoms.Count-1 )
        {
            b = b + 1;
        }
        else
        {
            b = 0;
        }
        BottomObj.sprite = Bottoms[b];
    }
    public void BottomDown()
    {
        if( b > 0 )
        {
            b = b-1;
        }
        else
        {
            b = Bottoms.Count-1;
        }
        BottomObj.sprite = Bottoms[b];
    }

    /// <summary>
    /// Same wrap rule over Tops with t.
    /// </summary>
    public void TopUp()
    {
        if( t < Tops.Count-1 )
        {
            t = t+1;
        }
        else
        {
            t = 0;
        }
        TopObj.sprite = Tops[t];
    }
    public void TopDown()
    {
        if( t > 0 )
        {
            t = t-1;
        }
        else
        {
            t = Tops.Count-1;
        }
        TopObj.sprite = Tops[t];
    }

    public void BodyUp()
    {
        if( bo < Bodies.Count-1 )
        {
            bo = bo+1;
        }
        else
        {
            bo = 0;
        }
        BodyObj.sprite = Bodies[bo];
    }
    public void BodyDown()
    {
        if( bo > 0 )
        {
            bo = bo-1;
        }
        else
        {
            bo = Bodies.Count-1;
        }
        BodyObj.sprite = Bodies[bo];
    }

    //Acc1
    public void Acc1Up()
    {
        if( a1 < Acc1.Count-1 )
        {
            a1 = a1+1;
        }
        else
        {
            a1 =0;
        }
        Acc1Obj.sprite = Acc1[a1];
    }
    public void Acc1Down()
    {
        if( a1 > 0 )
        {
            a1 = a1 - 1;
        }
        else
        {
            a1 = Acc1.Count-1;
        }
        Acc1Obj.sprite = Acc1[a1];
    }

    //Acc 2
    public void Acc2Up()
    {
        if( a2 < Acc2.Count-1 )
        {
            a2 = a2+1;
        }
        else
        {
            a2 =0;
        }
        Acc2Obj.sprite = Acc2[a2];
    }
    public void Acc2Down()
    {
        if( a2 > 0 )
        {
            a2 = a2 - 1;
        }
        else
        {
            a2 = Acc2.Count-1;
        }
        Acc2Obj.sprite = Acc2[a2];
    }
    //Acc 3
    public void Acc3Up()
    {
        if( a3 < Acc3.Count-1)
        {
            a3 = a3 + 1;
        }
        else
        {
            a3 = 0;
        }
        Acc3Obj.sprite = Acc3[a3];
    }
    public void Acc3Down()
    {
        if( a3 >0 )
        {
            a3 = a3 - 1;
        }
        else
        {
            a3 = Acc3.Count-1;
        }
        Acc3Obj.sprite = Acc3[a3];
    }


    /// <summary>
    /// Button entry point; it starts NeoNeoScreenshot, not NeoScreenshot.
    /// </summary>
    public void NeoScreenshotStart()
    {
        StartCoroutine(NeoNeoScreenshot());
    }


     /// <summary>
     /// Turns the glitch effect off, copies a fixed 800x600 rect of the TextureCamera's target
     /// texture into a screen-sized texture, and uses the result as the sprite for HairObj, a new
     /// icon and ReminderHolder.DollImg before turning the glitch back on; the PNG goes to dataPath
     /// plus FileName.
     /// </summary>
     public IEnumerator NeoScreenshot()
    {
        Debug.Log("Starting enumerator");  
        //FIND THE CAMERA
        GameObject FileCam = GameObject.FindGameObjectWithTag("MainCamera");
        GlitchCamera GCam = FileCam.GetComponent<GlitchCamera>();
        //DISABLE GLITCH
        GCam.enabled = false;
        
        // The wait lets a frame render with the glitch off before pixels are read.
        yield return new WaitForEndOfFrame();
        
        //FIND TEXTURE CAMERA, TAKE SCREENSHOT OF SCREEN
        GameObject emptycam = GameObject.FindGameObjectWithTag("TextureCamera");
        RenderTexture tmpRT = emptycam.GetComponent<Camera>().targetTexture;
        Rect WholeScreen = new Rect(0,0, 800, 600);
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // The previous active render texture is saved and restored so that only ReadPixels reads
        // from tmpRT.
        RenderTexture tmpRT2 = RenderTexture.active;
        RenderTexture.active = tmpRT;
        tex.ReadPixels(WholeScreen, 0, 0);
        RenderTexture.active = tmpRT2;
        tex.Apply();
        Debug.Log(WholeScreen);
        Doll = Sprite.Create(tex, WholeScreen, Vector2.zero);
          
        Debug.Log(Doll.rect);
        HairObj.sprite = Doll;
        
        NewImgIcon = Instantiate(IconPrefab, NewFilePosition, Quaternion.identity, GameObject.FindGameObjectWithTag("DesktopIconPanel").transform);
        NewImgIcon.transform.localPosition = NewFilePosition;
        NewImgIcon.transform.localScale = new Vector3(0.4f,0.6f,0f);
        // The pivot is at the bottom centre of the icon.
        NewImgIcon.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0f);
        NewImgIcon.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = NewFileName;
        NewImgIcon.GetComponent<IconLauncher>().WindowTitle = NewFileName;
        NewImgIcon.GetComponent<IconLauncher>().ImageFileToLaunch = Doll;
        NewImgIcon.GetComponent<Image>().sprite = Doll;

        byte[] bytes = tex.EncodeToPNG();
        File.WriteAllBytes(Application.dataPath +FileName, bytes);

        GameObject Cameramain = GameObject.FindGameObjectWithTag("MainCamera");
        ReminderHolder ClockObj = Cameramain.GetComponent<ReminderHolder>();

        ClockObj.DollImg = Doll;
        
        // tex is kept: the sprite Doll, the icon and HairObj still show it.
        GCam.enabled = true;

    }

    /// <summary>
    /// The CRT preset is blanked unless CRT_Off is flagged, and restored after the final wait. The
    /// window is focused and its position reset first, so the rect measured below is on top and in
    /// a known place.
    /// </summary>
    private IEnumerator NeoNeoScreenshot()
    {
        if(GCamMainObj ==null)
        {
            Start();
        }
        
        if(!ReminderHolder.FlagDatabase.ContainsKey("CRT_Off") )
        {
            GCamMainObj.GetComponent<SimpleCRT>().curPreset = Resources.Load("CRT_Filters/LCD_Blank") as Preset;
            
        }
        transform.parent.transform.parent.GetComponent<WindowMovement>().WindowFocusIn();
       transform.parent.transform.parent.GetComponent<WindowMovement_Helper>().ResetPosition();
        
        // GetWorldCorners fills v starting at the bottom-left corner, so v[0] gives the read
        // origin.
        Vector3[] v = new Vector3[4];
         transform.parent.gameObject.GetComponent<RectTransform>().GetWorldCorners(v);
         RenderTexture render = new RenderTexture(800, 600, 24, RenderTextureFormat.ARGB32);
       
        Texture2D screenShot = new Texture2D(450, 425, TextureFormat.ARGB32, true);
        screenShot.wrapMode = TextureWrapMode.Clamp;
        // Render draws one frame into the texture at once. With targetTexture set, the camera's
        // pixel space is the 800x600 texture, so WorldToScreenPoint gives the corner in texture
        // pixels.
        Camera.main.targetTexture = render;
        Camera.main.Render();
        RenderTexture.active = render;
        // If the corner maps to (100, 80), pixels x 100–549 and y 80–504 are copied to (0,0) in
        // screenShot.
        screenShot.ReadPixels(new Rect(Camera.main.WorldToScreenPoint(v[0]).x, Camera.main.WorldToScreenPoint(v[0]).y , 450, 425), 0,0);

        screenShot.Apply();

        GameObject temp = GameObject.FindGameObjectWithTag("Canvas");
        temp.SetActive(true);
        // A pivot of Vector2.one puts the sprite's pivot at its top-right corner.
        Doll = Sprite.Create(screenShot, new Rect(0,0,450,425), Vector2.one);     
        

        NewImgIcon = Instantiate(IconPrefab, NewFilePosition, Quaternion.identity, GameObject.FindGameObjectWithTag("DesktopIconPanel").transform);
        // Added to ReminderHolder.DesktopFiles along with being parented to the icon panel.
        ReminderHolder.DesktopFiles.Add(NewImgIcon);
        NewImgIcon.transform.localPosition = NewFilePosition;
        NewImgIcon.transform.localScale = new Vector3(0.4f,0.6f,0f);
        NewImgIcon.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = NewFileName;
        NewImgIcon.GetComponent<IconLauncher>().WindowTitle = NewFileName;
        NewImgIcon.GetComponent<IconLauncher>().ImageFileToLaunch = Doll;
        NewImgIcon.GetComponent<Image>().sprite = Doll;

        // Clearing the camera target before the write lets the main camera draw to the screen
        // again; the capture's render texture is then freed.
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        Destroy(render);

        byte[] bytes = screenShot.EncodeToPNG();
        // The counter is per instance and starts at 0, so it goes past the files already there and
        // a new instance keeps them.
        while (File.Exists(Application.persistentDataPath + "/"+FileName + NewFileNumber + ".png"))
        {
            NewFileNumber += 1;
        }
        File.WriteAllBytes(Application.persistentDataPath + "/"+FileName + NewFileNumber + ".png", bytes); 
        // After the write the counter moves one past: if files 0 and 1 exist, the loop reaches 2,
        // file 2 is written and the counter becomes 3.
        NewFileNumber += 1;

        yield return new WaitForEndOfFrame();
        // The sound plays and the preset is restored only after the frame ends.
        GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>().PlayGivenSound(6);

        if(!ReminderHolder.FlagDatabase.ContainsKey("CRT_Off") )
        {
            GCamMainObj.GetComponent<SimpleCRT>().curPreset = Resources.Load("CRT_Filters/LCD") as Preset;
        }
        
    }

    /// <summary>
    /// This is an iterator, so a caller must pass it to StartCoroutine; calling it directly runs
    /// none of its body. Only the 450x425 corner of the 800x600 texture is filled and used for the
    /// sprite.
    /// </summary>
    public IEnumerator ShareDoll()
    {
       
        Debug.Log("Sharing doll");
        if(!ReminderHolder.FlagDatabase.ContainsKey("CRT_Off") )
        {
            GCamMainObj.GetComponent<SimpleCRT>().curPreset = Resources.Load("CRT_Filters/LCD_Blank") as Preset;
        }
        transform.parent.transform.parent.GetComponent<WindowMovement>().WindowFocusIn();
        transform.parent.transform.parent.GetComponent<WindowMovement_Helper>().ResetPosition();
        Vector3[] v = new Vector3[4];
         transform.parent.gameObject.GetComponent<RectTransform>().GetWorldCorners(v);
         RenderTexture render = new RenderTexture(800, 600, 24, RenderTextureFormat.ARGB32);
        Texture2D screenShot = new Texture2D(800,600, TextureFormat.ARGB32, true);
        RectTransform RTrans = this.gameObject.GetComponent<RectTransform>();
        screenShot.wrapMode = TextureWrapMode.Clamp;
        Camera.main.targetTexture = render;
        Camera.main.Render();
        RenderTexture.active = render;
       
        screenShot.ReadPixels(new Rect(Camera.main.WorldToScreenPoint(v[0]).x, Camera.main.WorldToScreenPoint(v[0]).y , 450, 425), 0,0);

        screenShot.Apply();

        GameObject temp = GameObject.FindGameObjectWithTag("Canvas");
        temp.SetActive(true);
        Doll = Sprite.Create(screenShot, new Rect(0,0,450,425), Vector2.one);
        

        
        
        Debug.Log(RTrans.rect);

        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        Destroy(render);

        GameObject Cameramain = GameObject.FindGameObjectWithTag("MainCamera");
        ReminderHolder ClockObj = Cameramain.GetComponent<ReminderHolder>();

        ClockObj.DollImg = Doll;
        // Scored from the current hair, top and bottom indices only; the body and accessories do
        // not count.
        ClockObj.DollJudgement = DoesSamLikeIt(h,t,b);

        // Dictionary.Add throws on a duplicate key, so each flag is added only when missing; on
        // days other than 2 and 3 no flag is added, but DollFlag is still raised.
        if(ReminderHolder.DayNumber == 2 && !ReminderHolder.FlagDatabase.ContainsKey("DollSent"))
        {   //Set the Flag to 89
            ReminderHolder.FlagDatabase.Add("DollSent", 89);
        }
        else if(ReminderHolder.DayNumber == 3 && !ReminderHolder.FlagDatabase.ContainsKey("DollSent_Day3"))
        {   //Set the Flag to 141
            ReminderHolder.FlagDatabase.Add("DollSent_Day3", 141);
        }

        DollFlag("Doll");

        yield return new WaitForEndOfFrame();
        if(!ReminderHolder.FlagDatabase.ContainsKey("CRT_Off") )
        {
            GCamMainObj.GetComponent<SimpleCRT>().curPreset = Resources.Load("CRT_Filters/LCD") as Preset;
        }
    }
    /// <summary>
    /// Each part has a pair (first, second): matching the first earns 2, the second 1, for a total
    /// of 0–6. On day 2, h=3, t=2, b=1 scores 2+1+1=4, so it returns 1. On other days every pair is
    /// (0,0), so index 0 in all three parts scores 6 and returns 2.
    /// </summary>
    private int DoesSamLikeIt(int h, int t, int b)
    {
        int result = 0;
        Vector2 Head = new Vector2(0, 0);
        Vector2 Torso = new Vector2(0, 0);
        Vector2 Bottom = new Vector2(0, 0);

        if(ReminderHolder.DayNumber == 2)
        {
         Head  = new Vector2(3, 0);
         Torso = new Vector2(0, 2);
         Bottom = new Vector2(3, 1);
        }
        else if(ReminderHolder.DayNumber == 3)
        {
            Head  = new Vector2(3, 0);
            Torso = new Vector2(0, 2);
            Bottom = new Vector2(3, 1);
        }
        Debug.Log("Judging choices: " + h+t+b);
        Debug.Log("Correct choices: " + Head[0] + Torso[0] + Bottom[0]);





            if(h == Head[0]) {
                result += 2;
            }
            else if(h == Head[1]) { result += 1; }

            if(t == Torso[0]) {
                result += 2;
            }
            else if(t == Torso[1]) { result += 1; }

            if(b == Bottom[0]) {
                result += 2;
            }
            else if(b == Bottom[1]) { result += 1; }

            if(result >= 5)
            {
                //LOVE
                return 2;
            }
            else if(result >= 2)
            {
                //LIKE
                return 1;
            }
            else
            {
                //HATE
                return 0;
            }

        }
}
