/*
 * Sets up the glitch camera pair and steps the glitch shader's strength up or down. On Start, the
 * object tagged MainCamera renders into a screen-sized RenderTexture and hands it to OtherCam's
 * GlitchCamera as PassedRText. Start also turns off the material's wrap, displacement and colour
 * glitches and sets its base interval and intensities. GlitchFadeUp and GlitchFadeDown each move
 * those three floats by one fixed step. Because they write to GlitchMaterial itself, every
 * renderer using that material sees the change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlitchCamera : MonoBehaviour
{
    public Material GlitchMaterial;
    public Material NormalMaterial;

    internal bool StartIntenisfy;
    internal bool StopIntenisfy;

    public bool FadeOutStarted;
    float GInt_Init;
    float DInt_Init;
    float CInt_Init;

    public GameObject SceneTrans;
    public GameObject SceneTransGray;

    public Camera OtherCam;

    public RenderTexture RText;
    public RenderTexture PassedRText;
    // Start is called before the first frame update
    void Start()
    {
        // Tells the EventSystem to refresh its input modules when the camera starts.
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().UpdateModules();
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "GrayScene")
        {
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("GrayScene"));
        }
        if (gameObject.tag == "MainCamera")
        {
            RText = new RenderTexture(Screen.width, Screen.height, 1);
            gameObject.GetComponent<Camera>().targetTexture = RText;
            // OtherCam must carry a GlitchCamera, which receives this texture as its input.
            OtherCam.GetComponent<GlitchCamera>().PassedRText = RText;
        }

        float NewGInt = 0.1f;
        float NewDInt = 0.09f;
        float NewCInt = 0.02f;

        GlitchMaterial.SetFloat("_WrapDispCoords", 0);
        GlitchMaterial.SetFloat("_DispGlitchOn", 0);
        GlitchMaterial.SetFloat("_ColorGlitchOn", 0);

        GlitchMaterial.SetFloat("_GlitchInterval", NewGInt); // 0.1f
        GlitchMaterial.SetFloat("_DispIntensity", NewDInt); // 0.09f
        GlitchMaterial.SetFloat("_ColorIntensity", NewCInt); // 0.02f
    }

    void OnDestroy()
    {
        // The texture made in Start goes with the main camera, so each scene's copy is freed.
        if (gameObject.tag == "MainCamera")
        {
            Destroy(RText);
        }
    }

    public void GlitchFadeUp()
    {
        StartIntenisfy = true;
        StopIntenisfy = false;

        // One step lowers the interval by 0.05 and raises both intensities by 0.07. From Start's
        // values 0.1, 0.09 and 0.02, one step gives 0.05, 0.16 and 0.09.
        float TempG = GlitchMaterial.GetFloat("_GlitchInterval") - 0.05f;
        float TempD = GlitchMaterial.GetFloat("_DispIntensity") + 0.07f;
        float TempC = GlitchMaterial.GetFloat("_ColorIntensity") + 0.07f;

        GlitchMaterial.SetFloat("_GlitchInterval", TempG);
        GlitchMaterial.SetFloat("_DispIntensity", TempD);
        GlitchMaterial.SetFloat("_ColorIntensity", TempC);

        // StartIntenisfy stays true after a step only if the new interval is below 0.1.
        if (TempG >= 0.1f)
            StartIntenisfy = false;
    }

    public void GlitchFadeDown()
    {
        StartIntenisfy = false;
        StopIntenisfy = true;

        // The exact reverse of one fade-up step, so a fade-up followed by a fade-down brings the
        // floats back to where they began.
        float TempG = GlitchMaterial.GetFloat("_GlitchInterval") + 0.05f;
        float TempD = GlitchMaterial.GetFloat("_DispIntensity") - 0.07f;
        float TempC = GlitchMaterial.GetFloat("_ColorIntensity") - 0.07f;

        GlitchMaterial.SetFloat("_GlitchInterval", TempG);
        GlitchMaterial.SetFloat("_DispIntensity", TempD);
        GlitchMaterial.SetFloat("_ColorIntensity", TempC);

        if (TempG <= GInt_Init)
            StopIntenisfy = false;
    }

    IEnumerator IncreaseGlitch()
    {
        yield return new WaitForSeconds(5f);
    }
}
