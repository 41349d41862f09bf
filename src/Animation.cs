/*
 * Shows a sprite and plays its shutdown clip from the start. After a 60-frame countdown in Update,
 * it hides the sprite and calls SetTransition on the scene transition object.
 */
using UnityEngine;

public class Animation : MonoBehaviour
{
    public Animator anim;
    public SpriteRenderer sRend;
    public bool isPlaying;

    public int timer;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        sRend = GetComponent<SpriteRenderer>();
        isPlaying = false;
        timer = 60;
    }

    // Update is called once per frame
    void Update()
    {
        if(isPlaying) {
            timer--;
            // The timer counts frames, not seconds, so at 60 fps the hide comes after about one
            // second. It is reset to 60 so PlayAnim can run the sequence again.
            if(timer <= 0) {
                isPlaying = false;
                sRend.enabled = false;
                timer = 60;
                GameObject.Find("Scene_Transition").GetComponentInChildren<Transition>().SetTransition();
            }
        }
    }

    public void PlayAnim() {
        sRend.enabled = true;
        isPlaying = true;
        anim.Play("ShutdownAnimation", 0, 0f);
    }
}
