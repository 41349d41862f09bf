using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.IO;
using System.Linq;

public class Cat_Logic : MonoBehaviour
{
    private Camera MainCam;
    private Rect CanvasRect;
    private bool IsCatChasing = true;
    private Animator Anim;
    public float CatSpeed;
    private bool IsOutOfCanvas;
    private int CurrentDir;
    private bool IsOnTopOfMouse;

    void Start()
    {
        // As with reminders, the cat is parented to the canvas and then to the focus window, and
        // only the second parent remains.
        gameObject.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
        gameObject.transform.SetParent(GameObject.FindGameObjectWithTag("FocusWindow").transform);
        // The scale of 175 is applied after parenting, so it is local to the focus window.
        gameObject.transform.localScale = new Vector3(175f, 175f, 1f);
        MainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // Captured once, so CanvasRect does not follow later resizing of the parent.
        CanvasRect = transform.parent.GetComponent<RectTransform>().rect;
        Anim = gameObject.GetComponent<Animator>();
        Anim.Play("Neko_Idle");
        Anim.SetInteger("State", 1);
        Anim.SetInteger("Direction", 0);
        // The cat spawns idle even though the field defaults to chasing.
        IsCatChasing = false;
        FocusOnCat();
    }

    void Update()
    {
        MoveOnCanvas();
    }
    //If the cat is chasing the cursor, keep track of the cursor and go torwards it. Otherwise, remain still (at least, for a short time before the next idle animation)
    void MoveOnCanvas() {
        if (IsCatChasing) {
            //The cat is just an 8-directional sprite; find the closest direction and rotate accordingly, then move in that direction. No vectors, slight pixelation
            Vector3 Path = FindPathToMouse();
            DirectionChanger(Path);
            // Moves CatSpeed units per frame with no deltaTime, so the speed depends on the frame
            // rate.
            transform.localPosition += Path;
        } else {

        }

    }

    IEnumerator WaitForNextIdleAction(float time) {
        Debug.Log(time);
        yield return new WaitForSeconds(time);
        IdleAnimator();
    }

    //The goal of this, ultimately, was to have the cat use the left click input to pet the cat - which could have been done by just checking the mouse's position, nothing fancy
    public void FocusOnCat() {
        GameObject.FindGameObjectWithTag("SMB").GetComponent<MenuManager>().SystemMenuChanger(gameObject);
    }

    //Find the direction torwards the cursor, then normalize the vector to generate an 8-directional vector. Screen to world point because perspective space
    Vector3 FindPathToMouse() {
        // Z is zeroed so that the distance is measured only in the plane of the canvas.
        Vector3 MousePos = MainCam.ScreenToWorldPoint(Input.mousePosition); MousePos.z = 0;
        Vector3 SubVector = MousePos - transform.position;
        Vector3 Path = Vector3.Normalize(SubVector) * CatSpeed;
        //Within some debate, I got the cat to stop moving when the cursor was too close to the cat. makes the thing look funnier
        if  (Mathf.Abs(Vector3.Normalize(SubVector).x) > Mathf.Abs(SubVector.x) * 2.5 || Mathf.Abs(Vector3.Normalize(SubVector).y) > Mathf.Abs(SubVector.y) * 2.5) {
            return new Vector3(0, 0, 0);
        } 
        return Path;
    }

    //This builds an animator to produce an 8-directional animation, so it looks like a walking cycle. A couple extra conditions to get the idle stance, too.
    void DirectionChanger(Vector3 Path) {
        if (Anim == null) {
            Anim = gameObject.GetComponent<Animator>();
        }
        //This might get excessive, if we start to move into further and further animations, but this is how the animator is designed (see below)
        //            Anim
        //0: Idle    (0)    - Not moving, no animation
        //1: Up      (1,0)    - Moving up
        //2: Down    (2,0)    - Moving down
        //3: Left    (3,0)    - Moving left
        //4: Right   (4,0)    - Moving right
        float CompareFloat = Mathf.Max(Mathf.Abs(Path.x), Mathf.Abs(Path.y));
        // When the movement is equal on both axes, the horizontal direction wins.
        if (CompareFloat == Mathf.Abs(Path.x)) {
            if (Path.x < 0 && CurrentDir != 3) {
                Anim.SetInteger ("State", 0);
                Anim.SetInteger("Direction", 3);
                CurrentDir = 3;
                // Any movement cancels a pending idle or sleep timer.
                StopAllCoroutines();
            }
            else if (Path.x > 0 && CurrentDir != 4) {
                Anim.SetInteger ("State", 0);
                Anim.SetInteger("Direction", 4);
                CurrentDir = 4;
                StopAllCoroutines();
            }
            else if (Path.x == 0) {
                Anim.SetInteger("State", 0);
                Anim.SetInteger("Direction", 0);
                CurrentDir = 0;
            }
        } else if (CompareFloat == Mathf.Abs(Path.y)) {
            if (Path.y > 0 && CurrentDir != 1) {
                Anim.SetInteger ("State", 0);
                Anim.SetInteger("Direction", 1);
                CurrentDir = 1;
                StopAllCoroutines();
            }
            else if (Path.y < 0 && CurrentDir != 2) {
                Anim.SetInteger ("State", 0);
                Anim.SetInteger("Direction", 2);
                CurrentDir = 2;
                StopAllCoroutines();
            }
            else if (Path.y == 0) {
                Anim.SetInteger("State", 0);
                Anim.SetInteger("Direction", 0);
                CurrentDir = 0;
            }
        } else {
            Debug.Log ("Staying still");
            Anim.SetInteger("State", 0);
            Anim.SetInteger("Direction", 0);
            CurrentDir = 0;
        }
    }

    //You can toggle the cat in the SMB. Practically, this doesn't do anything because we can assume that you end up toggling off after all the credits roll, but I left the feature in for the fun
    public void ToggleChaseState() {
        IsCatChasing = !IsCatChasing;
        FocusOnCat();
        // Sound index 4 must exist in the AudioList clip list.
        GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>().PlayGivenSound(4);
        Anim.SetInteger ("State", 0);
        Anim.SetInteger("Direction", 0);
        // The walk starts anew, so the next move sets its direction and stops the idle timer.
        CurrentDir = 0;
        Debug.Log ("Clicked");
        if (!IsCatChasing) {
            // Starts the idle sequence only when chasing is switched off: after 10 seconds the cat
            // licks, after 10 more it sleeps.
            StartCoroutine (WaitForNextIdleAction(10));
        }
    }

    //Rootmost function if we were to add pet action. Not much function so far, but it would return the cat to its idle "awake" state if it was asleep
    public void Pet() {
        if (Anim.GetInteger("State") == 0) {
            Anim.SetInteger ("State", 1);
            Anim.SetInteger("Direction", 0);
        } 
    }

    //Simple two-state idle function. After 10 seconds idle, it changes animations; after 20 seconds idle, it goes to sleep
    private void IdleAnimator() {
        Debug.Log ("Changing idle animation state");
        // States 0 and 1 move to state 2; state 2 moves to state 3. In state 3 the pending
        // 1000-second timer fires and does nothing more.
        if (Anim.GetInteger("State") <= 1) {
            Debug.Log ("Changing to Lick state");
            Anim.SetInteger ("State", 2);
            Anim.SetInteger("Direction", 0);
            StartCoroutine (WaitForNextIdleAction(10));
        } else if (Anim.GetInteger("State") == 2) {
            Debug.Log ("Changing to Sleep state");
            Anim.SetInteger ("State", 3);
            Anim.SetInteger("Direction", 0);
            StartCoroutine (WaitForNextIdleAction(1000));
        }
    }

    private bool CheckIfInCanvas() {
        // Compares the local position with the parent's rect, so both must be in the parent's
        // space.
        if (CanvasRect.Contains(transform.localPosition)) {
            return true;
        } else {
            return false;
        }
    }
}
