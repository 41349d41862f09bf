/*
 * Outside cutscenes, sets a custom cursor confined to the window and swaps its texture while the
 * left button is held. Each left press plays sound 3 from the AudioList tagged "SoundEffects" and
 * raises the static MenuClose event. In a cutscene, Start hides the cursor and Update reacts to
 * nothing.
 */
using UnityEngine;

public class MouseClickNoise : MonoBehaviour
{
    private AudioList SFXObj;

    public Texture2D Mouse_Normal;
    public Texture2D Mouse_Click;

    bool IsClicked = false;

    public bool IsCutscene;

    public Vector2 Hotspot;

    public delegate void MenuCloseAction();
    public static event MenuCloseAction MenuClose;

    // Start is called before the first frame update
    void Start()
    {
        if(IsCutscene)
        {
            Cursor.visible = false;
        }
        else
        {
            // Overwrites any inspector value, so the click point is always the texture's top-left
            // corner.
            Hotspot = new Vector2(0, 0);
            Cursor.SetCursor(Mouse_Normal, Hotspot, CursorMode.Auto);
            Cursor.lockState = CursorLockMode.Confined;

            SFXObj = GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && IsCutscene == false)
        {
            SFXObj.PlayGivenSound(3);
            MenuClose();
        }

        // IsClicked keeps SetCursor from being called every frame while the button stays held.
        if (Input.GetMouseButton(0) && IsClicked == false && IsCutscene == false)
        {
            Cursor.SetCursor(Mouse_Click, Hotspot, CursorMode.Auto);
            IsClicked = true;
        }
        else if (Input.GetMouseButtonUp(0) && IsClicked == true && IsCutscene == false)
        {
            Cursor.SetCursor(Mouse_Normal, Hotspot, CursorMode.Auto);
            IsClicked = false;
        }
    }
}
