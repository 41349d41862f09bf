/*
 * Blinks this object's SpriteRenderer while flashing is true and keeps it hidden while flashing is
 * false. The timer counts frames, not seconds, so at 60 frames per second the sprite toggles about
 * once a second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Flasher : MonoBehaviour
{
    public bool flashing;
    public int timer;
    public bool chatOpen;

    [SerializeField]
    public GameObject windowInFocus;
    // Start is called before the first frame update
    void Start()
    {
        flashing = true;
        timer = 60;
        chatOpen = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(flashing == true)
        {
            // One tick per frame. After 60 frames the visibility flips and the count restarts.
            timer--;
            if (timer <= 0)
            {
                if (gameObject.GetComponent<SpriteRenderer>().enabled == true)
                    gameObject.GetComponent<SpriteRenderer>().enabled = false;
                else
                    gameObject.GetComponent<SpriteRenderer>().enabled = true;

                timer = 60;
            }
        }
        if(flashing == false)
        {
            // Checked every frame, so the sprite stays hidden even if something else turns it on.
            if (gameObject.GetComponent<SpriteRenderer>().enabled == true)
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    public void BeginFlashing()
    {
        // The sprite is shown and the count is reset, so the first blink comes a full 60 frames
        // after the call.
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        flashing = true;
        timer = 60;
    }
}
