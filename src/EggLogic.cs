/*
 * Runs a small virtual pet on a three-button screen, driven by the Z, X and C keys or by the
 * public Button methods. Outside the mini game, button 1 moves a menu cursor, button 2 opens the
 * chosen screen and button 3 goes home. Inside it, each press is only recorded, and Update
 * compares it with the prompt. A self-restarting IdleMotion coroutine walks the friend along
 * LocationList while InMiniGame is false. Eat and pet return home after a delay through
 * WaitUntilReturn. Play runs Countdown, then repeated MiniGame prompts, each with a timeout that
 * ends the round. These coroutines share InMiniGame, NewButton, ButtonPressed and GameScore, and
 * StopAllCoroutines cuts off old chains before new ones start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EggLogic : MonoBehaviour {
    public Sprite[] BackgroundImages;
    public GameObject BackgroundObj;
    public GameObject[] HungerBubbles, HappinessBubbles;
    public GameObject TextObj;
    int CountdownTimer;
    /// <summary>
    /// Positions the friend steps between. IdleMotion reads them by Location, and the screens place
    /// the friend at fixed entries 0 to 2.
    /// </summary>
    public Vector3[] LocationList;
    /// <summary>
    /// Runs from -1 up to LocationList.Length, one past either end, and IdleMotion uses that
    /// overshoot to detect a turn.
    /// </summary>
    int Location;
    bool MoveDirection;
    public GameObject FriendObj;
    Animator Anim;
    bool InMiniGame;
    /// <summary>
    /// NewButton is 0 before the first prompt, 1 to 3 for the prompted button, and 4 once a round
    /// is lost or a wrong press happened. ButtonPressed is 0 when no press is waiting.
    /// </summary>
    int NewButton, ButtonPressed, JumpCount, TimeToHungry, TimeToPlay;
    /// <summary>
    /// Delay in seconds before each prompt and the time allowed to answer it. MiniGameStart resets
    /// it to 1.
    /// </summary>
    float GameTimer = 0.7f;
    int GameScore;
    /// <summary>
    /// One marker per menu entry, and only the one at CursorPosition is kept active.
    /// </summary>
    public GameObject[] CursorLocations;
    /// <summary>
    /// Maps to CursorSelect: 0 stats, 1 eat, 2 play, 3 pet.
    /// </summary>
    int CursorPosition;
    int Hunger, Happiness, Weight, Age;
    internal AudioList SFXObj;

    void OnEnable()
    {
        StartCoroutine(IdleMotion());

        // IdleMotion already started, but it waits 0.6 s before its first use of Anim, so
        // assigning Anim here is still in time.
        Anim = FriendObj.GetComponent<Animator>();
        Anim.Play("JumpRight_Evo1");

        SFXObj = GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>();
    }

    void Update()
    {
        // Both branches set ButtonPressed back to 0, so each press is judged once.
        if(NewButton != 0 && ButtonPressed != 0)
        {
            
            if(
                NewButton == 1 && ButtonPressed == 1 ||
                NewButton == 2 && ButtonPressed == 2 ||
                NewButton == 3 && ButtonPressed == 3
            )
            {
                // A correct press scores and hides the three prompt bubbles. StopAllCoroutines
                // also cancels the pending WaitUntilReturn timeout, so the round goes on with a
                // fresh prompt.
                SFXObj.PlayGivenSound(8);
                GameScore++;
                ButtonPressed = 0;
                HungerBubbles[1].SetActive(false);
                HungerBubbles[2].SetActive(false);
                HungerBubbles[3].SetActive(false);
                StopAllCoroutines();
                StartCoroutine(MiniGame());
            }
            else
            {
                // After a wrong press NewButton is 4, which no button matches, so every later
                // press in this round also lands here.
                ButtonPressed = 0;
                Debug.Log("Wrong Button");
                NewButton = 4;
                WaitUntilReturn(0.4f, true);
            }

        }

        if(Input.GetKeyDown(KeyCode.Z)) //Button 1
        {
            Button1();
        }
        if(Input.GetKeyDown(KeyCode.X)) //Button 2
        {
            Button2();
        }
        if(Input.GetKeyDown(KeyCode.C)) //Button 3
        {
            Button3();
        }
    }

    /// <summary>
    /// Steps the cursor forward and wraps. With four locations it goes 0, 1, 2, 3, then back to 0
    /// through the else branch. The two inner branches differ only in the order of the two
    /// SetActive calls.
    /// </summary>
    public void MoveCursorLeft() //Button 1
    {
        if(CursorPosition < CursorLocations.Length - 1)
        {
            if(CursorPosition > 0)
            {
                CursorPosition++;
                CursorLocations[CursorPosition-1].SetActive(false);
                CursorLocations[CursorPosition].SetActive(true);
            }
            else
            {
                CursorPosition++;
                CursorLocations[CursorPosition].SetActive(true);
                CursorLocations[CursorPosition-1].SetActive(false);
            }
            Debug.Log(CursorPosition);
        }
        else
        {
            CursorLocations[CursorLocations.Length -1].SetActive(false);
            CursorPosition = 0;
            CursorLocations[CursorPosition].SetActive(true);
        }
        Debug.Log(CursorPosition);
    }
    public void CursorSelect() //Button 2
    {
        // Any position other than 0 to 3 does nothing.
        switch(CursorPosition)
        {
            case 0:
                StatScreen();
                break;
            case 1:
                EatScreen();
                break;
            case 2:
                PlayScreen();
                break;
            case 3:
                PetScreen();
                break;
        }
    }

    /// <summary>
    /// Each run waits 0.6 s, moves one step, then starts a fresh copy of itself. Setting InMiniGame
    /// ends the chain the next time a copy starts.
    /// </summary>
    IEnumerator IdleMotion()
    {
        if(InMiniGame)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.6f);

        // Trace with three locations going right: Location 0, 1 and 2 place the friend and count
        // up to 3. Then the third branch turns, sets Location to 2 and places it there. Going
        // left, the steps count down to -1, and the fourth branch turns and places the friend at
        // index 0.
        if(!MoveDirection && Location < LocationList.Length)
        {
            FriendObj.transform.localPosition = LocationList[Location];
            Location++;
        }
        else if(MoveDirection && Location > -1)
        {
            FriendObj.transform.localPosition = LocationList[Location];
            Location--;
        }
        else if(!MoveDirection && Location >= LocationList.Length)
        {
            Anim.SetInteger("EggState", 1);
            Anim.Play("JumpLeft_Evo1");
            MoveDirection = !MoveDirection;
            Location--;
            FriendObj.transform.localPosition = LocationList[Location];
        }
        else if(MoveDirection && Location <= 0)
        {
            Anim.SetInteger("EggState", 7);
            Anim.Play("JumpRight_Evo1");
            MoveDirection = !MoveDirection;
            Location++;
            FriendObj.transform.localPosition = LocationList[Location];
        }

        StartCoroutine(IdleMotion());
    }
    
    void StatScreen()
    {
        // Shows the stat background and the object two levels above HungerBubbles[0], and hides
        // the renderer on the background's first child.
        BackgroundObj.GetComponent<Image>().sprite = BackgroundImages[1];
        HungerBubbles[0].transform.parent.transform.parent.gameObject.SetActive(true);
        BackgroundObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }

    void EatScreen()
    {
        // InMiniGame makes the buttons record presses instead of navigating, and it ends the idle
        // chain when the chain next restarts.
        InMiniGame = true;
        StopCoroutine(IdleMotion());
        DeactivateAllBubbles();
        Anim.Play("Munch_Evo1");
        FriendObj.transform.localPosition = LocationList[1];
        BackgroundObj.GetComponent<Image>().sprite = BackgroundImages[2];

        // Hunger is capped at 5.
        if(Hunger < 5)
        {
            Hunger++;
        }

        StartCoroutine(WaitUntilReturn(3.5f, false));
    }

    void PetScreen()
    {
        Debug.Log("Petting the friend");
        InMiniGame = true;
        DeactivateAllBubbles();
        Anim.Play("Happy_Evo1");
        FriendObj.transform.localPosition = LocationList[2];
        StartCoroutine(WaitUntilReturn(3.5f, false));
    }

    void HomeScreen()
    {
        // InMiniGame must be cleared before IdleMotion starts, because a new IdleMotion that sees
        // it set exits at once.
        InMiniGame = false;
        Anim.Play("JumpRight_Evo1");
        StopAllCoroutines();
        StartCoroutine(IdleMotion());
        BackgroundObj.GetComponent<Image>().sprite = BackgroundImages[0];
        DeactivateAllBubbles();
        BackgroundObj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
        FriendObj.transform.localPosition = LocationList[0];
    }

    /// <summary>
    /// With HomeOrGame false this returns home after the delay. With true it means a prompt went
    /// unanswered for its full time, and the round ends.
    /// </summary>
    IEnumerator WaitUntilReturn(float time, bool HomeOrGame)
    {
        yield return new WaitForSeconds(time);
        if(!HomeOrGame)
        {
            // HomeScreen stops every coroutine before it starts a new IdleMotion, so that new idle
            // chain goes on.
            HomeScreen();
        }
        else
        {
            NewButton = 4;
            Debug.Log("You lose");
            // Fewer than 15 points gives the cry animation, more gives 3 Happiness. Either way the
            // game returns home 5 s later.
            if(GameScore < 15)
            {
                SFXObj.PlayGivenSound(7);
                Anim.Play("Cry_Evo1");
                Debug.Log("Not enough points");
                StartCoroutine(WaitUntilReturn(5, false));
            }
            else
            {
                SFXObj.PlayGivenSound(9);
                Happiness += 3;
                Anim.Play("Happy_Evo1");
                Debug.Log("Enough points");
                StartCoroutine(WaitUntilReturn(5, false));
            }
            if(!InMiniGame)
            {
                StartCoroutine(WaitUntilReturn(time, true));
            }
        }
    }
    

    /// <summary>
    /// Each button sound plays whether the press navigated or was recorded for Update to judge on
    /// the next frame.
    /// </summary>
    public void Button1()
    {
        if(!InMiniGame)
        {
            MoveCursorLeft();
        }
        else
        {
            ButtonPressed = 1;
        }
        SFXObj.PlayGivenSound(8);
    }

    public void Button2()
    {
        if(!InMiniGame)
        {
            CursorSelect();
        }
        else
        {
            ButtonPressed = 2;
        }
        SFXObj.PlayGivenSound(8);
    }

    public void Button3()
    {
        if(!InMiniGame)
        {
            HomeScreen();
        }
        else
        {
            ButtonPressed = 3;
        }
        SFXObj.PlayGivenSound(8);
    }

    void PlayScreen()
    {
        // Stopping every coroutine here ends the idle chain and a countdown already running, so
        // only one countdown and mini game run.
        StopAllCoroutines();
        TextObj.GetComponent<Text>().enabled = true;
        FriendObj.transform.localPosition = LocationList[2];
        BackgroundObj.GetComponent<Image>().sprite = BackgroundImages[3];
        // Countdown shows 3, 2 and 1 one second apart, then after one more second hides the text
        // and starts MiniGame, about 4 s in all.
        CountdownTimer = 3;
        DeactivateAllBubbles();
        MiniGameStart();
    }

    /// <summary>
    /// Resets the round state and the timer to 1 s before the countdown starts.
    /// </summary>
    void MiniGameStart()
    {
        NewButton = 0;
        GameScore = 0;
        GameTimer = 1f;
        DeactivateAllBubbles();
        StartCoroutine(Countdown());
    }

    void DeactivateAllBubbles()
    {
        foreach(GameObject Hunger in HungerBubbles)
        {
            Hunger.SetActive(false);
        }
        foreach(GameObject Happy in HappinessBubbles)
        {
            Happy.SetActive(false);
        }
    }
    IEnumerator Countdown()
    {
        yield return new WaitForSeconds(1f);
        if(CountdownTimer > 0)
        {
            TextObj.GetComponent<Text>().text = CountdownTimer.ToString();
            CountdownTimer--;
            StartCoroutine(Countdown());
        }
        else
        {
            TextObj.GetComponent<Text>().enabled = false;
            StartCoroutine(MiniGame());
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes 4, so NewButton is 1, 2 or 3 and matches a bubble
    /// index.
    /// </summary>
    IEnumerator MiniGame()
    {
        yield return new WaitForSeconds(GameTimer);
        NewButton = Random.Range(1, 4);
        // From 1 s the delay drops 0.02 per prompt, 0.98, 0.96 and so on, until it is no longer
        // above 0.7.
        if(GameTimer > 0.7f)
        {
            GameTimer -= 0.02f;
        }
        Debug.Log("GameTime: "  + GameTimer);
        // Set here as well as in the screens, so the buttons record presses once a prompt shows.
        InMiniGame = true;
        HungerBubbles[NewButton].transform.parent.transform.parent.gameObject.SetActive(true);
        HungerBubbles[NewButton].SetActive(true);
        HungerBubbles[NewButton].GetComponent<SpriteRenderer>().enabled = true;
        // The timeout uses the same GameTimer. Unless Update sees a correct press first and stops
        // it, the round ends after this time.
        StartCoroutine(WaitUntilReturn(GameTimer, true));
    }

}
