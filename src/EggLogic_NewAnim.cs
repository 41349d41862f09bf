/*
 * Runs the same three-button pet as the Animator-based version, but draws each frame by swapping
 * FriendObj's Image sprite from Animations, and it tracks stats that change over time. IdleMotion
 * walks the friend and lowers Hunger and Happiness at fixed step counts. After 10 steps with no
 * button press, it parks the friend at LocationList[2] and switches to frames 15 and 16. Eating,
 * petting and mini-game results run fixed frame sequences that step the shared Tracker and return
 * through WaitUntilReturn to HomeScreen. The mini game counts down, shows random prompts, keeps
 * the score in TextObj and, on timeout, changes Hunger, Happiness and Weight. Flags are written to
 * ReminderHolder.FlagDatabase on enable and for a score of 40 or more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EggLogic_NewAnim : MonoBehaviour {
    public Sprite[] BackgroundImages;
    public GameObject BackgroundObj;
    /// <summary>
    /// Frames are chosen by fixed index: 0 to 3 while walking, 4 and 5 in HappyMotion, 6 and 7 in
    /// SadMotion, 8 to 14 for eating, and 15 and 16 after idling.
    /// </summary>
    public Sprite[] Animations;
    public GameObject[] HungerBubbles, HappinessBubbles;
    public GameObject TextObj;
    /// <summary>
    /// StepCounter counts idle steps since the last button press. HungerCounter and
    /// HappinessCounter count idle steps since the last meal or pet and drive the decay in
    /// IdleMotion.
    /// </summary>
    int CountdownTimer, StepCounter, HungerCounter, HappinessCounter;
    public Vector3[] LocationList;
    /// <summary>
    /// Tracker is the frame index shared by the motion sequences.
    /// </summary>
    int Location, Tracker;
    /// <summary>
    /// AlreadyPressed is set after a scoring press and cleared when MiniGame shows the next prompt.
    /// </summary>
    bool MoveDirection, AlreadyPressed;
    public GameObject FriendObj;
    Sprite EggSprite;
    bool InMiniGame;
    int NewButton, ButtonPressed, JumpCount, TimeToHungry, TimeToPlay;
    float GameTimer = 0.7f;
    int GameScore;
    public GameObject[] CursorLocations;
    int CursorPosition;
    /// <summary>
    /// Starting stats. Hunger and Happiness are also counts of bubbles shown by StatScreen.
    /// </summary>
    int Hunger = 3, Happiness = 3, Weight = 15, Age = 1;
    internal AudioList SFXObj;

    void OnEnable()
    {
        // The ContainsKey check keeps the flag from being added a second time when the object is
        // enabled again.
        if(!ReminderHolder.FlagDatabase.ContainsKey("DownloadEggFriend"))
        {
            ReminderHolder.FlagDatabase.Add("DownloadEggFriend", 1);
        }
        StartCoroutine(IdleMotion());
        EggSprite = FriendObj.GetComponent<Image>().sprite;

        SFXObj = GameObject.FindGameObjectWithTag("SoundEffects").GetComponent<AudioList>();
    }

    void Update()
    {
        // Before judging, the friend jumps to a spot and frame chosen by the pressed button: 1
        // gives LocationList[0] and frame 2, 2 gives index 2 and frame 1, 3 gives index 4 and
        // frame 0. This needs at least five locations.
        if(NewButton != 0 && ButtonPressed != 0)
        {
            if(ButtonPressed == 1)
            {
                FriendObj.transform.localPosition = LocationList[0];
                FriendObj.GetComponent<Image>().sprite = Animations[2];
            }
            else if(ButtonPressed == 2)
            {
                FriendObj.transform.localPosition = LocationList[2];
                FriendObj.GetComponent<Image>().sprite = Animations[1];
            }
            else if(ButtonPressed == 3)
            {
                FriendObj.transform.localPosition = LocationList[4];
                FriendObj.GetComponent<Image>().sprite = Animations[0];
            }
            
            // AlreadyPressed guards every button, so a prompt scores only once.
            if(!AlreadyPressed && (
                NewButton == 1 && ButtonPressed == 1 ||
                NewButton == 2 && ButtonPressed == 2 ||
                NewButton == 3 && ButtonPressed == 3
            ))
            {
                // The score text updates on each hit. StopAllCoroutines cancels this prompt's
                // timeout before the next prompt starts.
                SFXObj.PlayGivenSound(8);
                GameScore++;
                TextObj.GetComponent<Text>().text = GameScore.ToString();
                AlreadyPressed = true;
                ButtonPressed = 0;
                HungerBubbles[1].SetActive(false);
                HungerBubbles[2].SetActive(false);
                HungerBubbles[3].SetActive(false);
                StopAllCoroutines();
                StartCoroutine(MiniGame());
            }
            else
            {
                // A wrong press, a second press on an answered prompt, or any press after
                // NewButton became 4 all end here. None of them score.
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
    /// Advances and wraps the cursor the same way as the other version, 0, 1, 2, 3 and back to 0
    /// with four markers, without logging.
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
        }
        else
        {
            CursorLocations[CursorLocations.Length -1].SetActive(false);
            CursorPosition = 0;
            CursorLocations[CursorPosition].SetActive(true);
        }
    }
    public void CursorSelect() //Button 2
    {
        Debug.Log("Cursor Selection");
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

    IEnumerator IdleMotion()
    {
        if(InMiniGame)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.6f);
        // Steps are 0.6 s apart, so the friend walks for about 6 s after the last button press.
        // Any Button method resets StepCounter to 0.
        if(StepCounter < 10)
        {
            if(!MoveDirection && Location < LocationList.Length)
            {
                FriendObj.transform.localPosition = LocationList[Location];
                Location++;
                // The frame is chosen after Location changes. Going right from 0, the step to 1
                // shows frame 1 and the step to 2 shows frame 0. Going left uses frames 2 and 3 in
                // the same pattern.
                if(Location == 1 || Location == 3)
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[1];
                }
                else
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[0];
                }
            }
            else if(MoveDirection && Location > -1)
            {
                FriendObj.transform.localPosition = LocationList[Location];
                Location--;
                if(Location == 1 || Location == 3)
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[2];
                }
                else
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[3];
                }
            }
            else if(!MoveDirection && Location >= LocationList.Length)
            {
                FriendObj.GetComponent<Image>().sprite = Animations[2];
                MoveDirection = !MoveDirection;
                Location--;
                FriendObj.transform.localPosition = LocationList[Location];
            }
            else if(MoveDirection && Location <= 0)
            {
                FriendObj.GetComponent<Image>().sprite = Animations[0];
                MoveDirection = !MoveDirection;
                Location++;
                FriendObj.transform.localPosition = LocationList[Location];
            }
        }
        else
        {
            // Once idle, the friend is parked at LocationList[2]. The first step shows frame 15,
            // and later steps switch between frames 15 and 16.
            if(FriendObj.transform.localPosition != LocationList[2])
            {
                FriendObj.transform.localPosition = LocationList[2];
            }
            if(FriendObj.GetComponent<Image>().sprite != Animations[15] && FriendObj.GetComponent<Image>().sprite != Animations[16])
            {
                FriendObj.GetComponent<Image>().sprite = Animations[15];
                StopAllCoroutines();
            }
            else if(FriendObj.GetComponent<Image>().sprite == Animations[15])
            {
                FriendObj.GetComponent<Image>().sprite = Animations[16];
            }
            else
            {
                FriendObj.GetComponent<Image>().sprite = Animations[15];
            }
        }
        StepCounter++;
        HungerCounter++;
        HappinessCounter++;
        // With steps 0.6 s apart, hunger drops once every 50 steps, or about 30 s, and happiness
        // once every 100 steps, or about 60 s. The > 0 check stops both values at 0.
        if(HungerCounter % 50 == 0 && Hunger > 0)
        {
            Hunger--;
        }
        if(HappinessCounter % 100 == 0 && Happiness > 0)
        {
            Happiness--;
        }

        // The counters advance on every step, walking or parked, and the chain ends only when
        // InMiniGame is set or a screen stops all coroutines.
        StartCoroutine(IdleMotion());
    }
    IEnumerator EatMotion(float PauseTime)
    {
        DeactivateAllBubbles();
        // Tracker is shared by EatMotion, CheckEmotionMotion, HappyMotion and SadMotion. It steps
        // through frames 0 to 5, and at 5 the sequence resets it to 0 and ends, so the next one
        // starts at frame 0. Stopping at >= 5 cancels other chains, including this one's own
        // pending step.
        if(Tracker >= 5)
        {
            StopAllCoroutines();
        }
        // The friend is moved before the wait, so it stands in the eating spot during the first
        // pause.
        if(FriendObj.transform.localPosition != LocationList[1])
        {
            FriendObj.transform.localPosition = LocationList[1];
        }
        // The next step starts before Tracker++ but reads Tracker only after its 0.6 s wait, so it
        // sees the raised value. EatScreen's 1.2 s pause plus five 0.6 s steps shows frames 9 to
        // 13, then frame 14 at about 4.2 s, and home follows 1.2 s later.
        yield return new WaitForSeconds(PauseTime);
        switch(Tracker)
        {
            case 0:
                FriendObj.GetComponent<Image>().sprite = Animations[9];
                StartCoroutine(EatMotion(0.6f));
                break;
            case 1:
                FriendObj.GetComponent<Image>().sprite = Animations[10];
                StartCoroutine(EatMotion(0.6f));
                break;
            case 2:
                FriendObj.GetComponent<Image>().sprite = Animations[11];
                StartCoroutine(EatMotion(0.6f));
                break;
            case 3:
                FriendObj.GetComponent<Image>().sprite = Animations[12];
                StartCoroutine(EatMotion(0.6f));
                break;
            case 4:
                FriendObj.GetComponent<Image>().sprite = Animations[13];
                StartCoroutine(EatMotion(0.6f));
                break;
            case 5:
                FriendObj.GetComponent<Image>().sprite = Animations[14];
                StartCoroutine(WaitUntilReturn(1.2f, false));
                Tracker = 0;
                yield break;
        }
        Tracker++;
    }

    /// <summary>
    /// Frames depend on Happiness at each step. Above 2 it switches between frames 4 and 5,
    /// otherwise between 6 and 7, for six frames, then it returns home.
    /// </summary>
    IEnumerator CheckEmotionMotion(float PauseTime)
    {
        if(Tracker >= 5)
        {
            StopAllCoroutines();
        }
        yield return new WaitForSeconds(PauseTime);
        switch(Tracker)
        {
            case 0:
                if(Happiness > 2)
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[4];
                }
                else
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[6];
                }
                StartCoroutine(CheckEmotionMotion(0.6f));
                break;
            case 1:
                if(Happiness > 2)
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[5];
                }
                else
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[7];
                }
                StartCoroutine(CheckEmotionMotion(0.6f));
                break;
            case 2:
                if(Happiness > 2)
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[4];
                }
                else
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[6];
                }
                StartCoroutine(CheckEmotionMotion(0.6f));
                break;
            case 3:
                if(Happiness > 2)
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[5];
                }
                else
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[7];
                }
                StartCoroutine(CheckEmotionMotion(0.6f));
                break;
            case 4:
                if(Happiness > 2)
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[4];
                }
                else
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[6];
                }
                StartCoroutine(CheckEmotionMotion(0.6f));
                break;
            case 5:
                if(Happiness > 2)
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[5];
                }
                else
                {
                    FriendObj.GetComponent<Image>().sprite = Animations[7];
                }
                StartCoroutine(WaitUntilReturn(1.2f, false));
                Tracker = 0;
                yield break;
        }
        Tracker++;
    }
    IEnumerator HappyMotion(float PauseTime)
    {
        if(Tracker >= 5)
        {
            StopAllCoroutines();
        }
        // The friend is placed at LocationList[2] before the first pause, the same spot PetScreen
        // uses.
        if(FriendObj.transform.localPosition != LocationList[2])
        {
            FriendObj.transform.localPosition = LocationList[2];
        }
        yield return new WaitForSeconds(PauseTime);
        switch(Tracker)
        {
            case 0:
                FriendObj.GetComponent<Image>().sprite = Animations[4];
                StartCoroutine(HappyMotion(0.6f));
                break;
            case 1:
                FriendObj.GetComponent<Image>().sprite = Animations[5];
                StartCoroutine(HappyMotion(0.6f));
                break;
            case 2:
                FriendObj.GetComponent<Image>().sprite = Animations[4];
                StartCoroutine(HappyMotion(0.6f));
                break;
            case 3:
                FriendObj.GetComponent<Image>().sprite = Animations[5];
                StartCoroutine(HappyMotion(0.6f));
                break;
            case 4:
                FriendObj.GetComponent<Image>().sprite = Animations[4];
                StartCoroutine(HappyMotion(0.6f));
                break;
            case 5:
                FriendObj.GetComponent<Image>().sprite = Animations[5];
                StartCoroutine(WaitUntilReturn(1.2f, false));
                Tracker = 0;
                yield break;
        }
        // Case 5 resets Tracker to 0 and ends the motion first, so this check does not run
        // HomeScreen.
        if(Tracker == 5)
        {
            HomeScreen();
        }
        Tracker++;
    }

    /// <summary>
    /// After the first pause it switches between frames 6 and 7 for six frames. Case 5 resets
    /// Tracker and returns home after 1.2 s.
    /// </summary>
    IEnumerator SadMotion(float PauseTime)
    {
        if(Tracker >= 5)
        {
            StopAllCoroutines();
        }
        yield return new WaitForSeconds(PauseTime);
        switch(Tracker)
        {
            case 0:
                FriendObj.GetComponent<Image>().sprite = Animations[6];
                StartCoroutine(SadMotion(0.6f));
                break;
            case 1:
                FriendObj.GetComponent<Image>().sprite = Animations[7];
                StartCoroutine(SadMotion(0.6f));
                break;
            case 2:
                FriendObj.GetComponent<Image>().sprite = Animations[6];
                StartCoroutine(SadMotion(0.6f));
                break;
            case 3:
                FriendObj.GetComponent<Image>().sprite = Animations[7];
                StartCoroutine(SadMotion(0.6f));
                break;
            case 4:
                FriendObj.GetComponent<Image>().sprite = Animations[6];
                StartCoroutine(SadMotion(0.6f));
                break;
            case 5:
                FriendObj.GetComponent<Image>().sprite = Animations[7];
                StartCoroutine(WaitUntilReturn(1.2f, false));
                Tracker = 0;
                yield break;
        }
        Tracker++;
    }
    void StatScreen()
    {
        BackgroundObj.GetComponent<Image>().sprite = BackgroundImages[1];
        // Hides the image on the background's first child while the stats show. HomeScreen turns
        // it back on.
        BackgroundObj.transform.GetChild(0).gameObject.GetComponent<Image>().enabled = false;
        HungerBubbles[0].transform.parent.transform.parent.gameObject.SetActive(true);
        // The loops assume 0 <= Happiness <= HappinessBubbles.Length and the same for Hunger; a
        // win raises Happiness no further than that length.
        for(int a = 0; a < Happiness; a++)
        {
            HappinessBubbles[a].SetActive(true);
        }
        for(int b = 0; b < Hunger; b++)
        {
            HungerBubbles[b].SetActive(true);
        }
        
    }

    void EatScreen()
    {
        // Restarts the hunger decay count, so the next drop comes 50 idle steps after the meal.
        HungerCounter = 0;
        InMiniGame = true;
        // EatMotion runs at once up to its first wait, hiding bubbles and moving the friend. The
        // sprite set below then shows as frame 8 during the 1.2 s pause.
        StartCoroutine(EatMotion(1.2f));
        FriendObj.transform.localPosition = LocationList[1];
        BackgroundObj.GetComponent<Image>().sprite = BackgroundImages[2];
        FriendObj.GetComponent<Image>().sprite = Animations[8];

        DeactivateAllBubbles();

        // Hunger stops at 5, but Weight grows by 1 with every meal.
        if(Hunger < 5)
        {
            Hunger++;
        }
        Weight++;
    }

    void PetScreen()
    {
        // Restarts the happiness decay count. HappyMotion then plays from a 1.2 s pause and
        // returns home.
        HappinessCounter = 0;
        Debug.Log("Petting the friend");
        InMiniGame = true;
        StartCoroutine(HappyMotion(1.2f));
        FriendObj.transform.localPosition = LocationList[2];
        
    }

    void HomeScreen()
    {
        // InMiniGame is cleared before IdleMotion starts so the new chain does not exit at once.
        // MoveDirection is reset, but Location is kept.
        InMiniGame = false;
        MoveDirection = false;
        BackgroundObj.GetComponent<Image>().sprite = BackgroundImages[0];
        FriendObj.transform.localPosition = LocationList[0];
        FriendObj.GetComponent<Image>().sprite = Animations[0];
        StopAllCoroutines();
        StartCoroutine(IdleMotion());
        DeactivateAllBubbles();
        BackgroundObj.transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;
        TextObj.GetComponent<Text>().enabled = false;
    }

    IEnumerator WaitUntilReturn(float time, bool HomeOrGame)
    {
        yield return new WaitForSeconds(time);
        if(!HomeOrGame)
        {
            StopAllCoroutines();
            StartCoroutine(IdleMotion());
            HomeScreen();
        }
        else
        {
            // A prompt timed out, so the round ends. NewButton 4 stops further presses from
            // scoring, and each finished round costs 1 Hunger, never going below 0.
            NewButton = 4;
            Debug.Log("You lose");
            if(Hunger > 0)
            {
                Hunger--;
            }
            else{Hunger = 0;}
            // Fewer than 10 points plays SadMotion. Otherwise the text shows "+ Happy!", Happiness
            // rises by 3 but not past the bubble count, and Weight drops by 3.
            if(GameScore < 10)
            {
                SFXObj.PlayGivenSound(7);
                StopAllCoroutines();
                StartCoroutine(SadMotion(1));
            }
            else
            {
                SFXObj.PlayGivenSound(9);
                TextObj.GetComponent<Text>().enabled = true;
                TextObj.GetComponent<Text>().text = "+ Happy!";
                // Example: with 5 bubbles and Happiness 4, this gives min(7, 5) = 5, so StatScreen
                // never reads past the array.
                Happiness = Mathf.Min(Happiness + 3, HappinessBubbles.Length);
                Weight -= 3;
                Debug.Log("Enough points");
                // Records the flag only the first time a round ends with at least 40 points.
                if(GameScore >= 40 && !ReminderHolder.FlagDatabase.ContainsKey("EggRecord"))
                {
                    ReminderHolder.FlagDatabase.Add("EggRecord", 40);
                }
                StopAllCoroutines();
                StartCoroutine(HappyMotion(1));
            }
            if(!InMiniGame)
            {
                StartCoroutine(WaitUntilReturn(time, true));
            }
        }
    }
    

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
        // Each press also resets the idle step count, so the parked friend starts walking again on
        // the next idle step.
        StepCounter = 0;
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
        StepCounter = 0;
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
        StepCounter = 0;
    }

    void PlayScreen()
    {
        StopAllCoroutines();
        TextObj.GetComponent<Text>().enabled = true;
        TextObj.GetComponent<Text>().text = "3";
        FriendObj.GetComponent<Image>().sprite = Animations[1];
        FriendObj.transform.localPosition = LocationList[2];
        BackgroundObj.GetComponent<Image>().sprite = BackgroundImages[3];
        // "3" is already shown, so the countdown goes on from 2.
        CountdownTimer = 2;
        DeactivateAllBubbles();
        MiniGameStart();
    }

    void MiniGameStart()
    {
        NewButton = 0;
        GameScore = 0;
        // Unlike the other version, this does not hide the bubbles here, because PlayScreen has
        // just done so.
        GameTimer = 1f;
        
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
        // Also makes the friend's image visible again.
        FriendObj.GetComponent<Image>().enabled = true;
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
            // The text stays enabled and shows "0", so the score written by Update appears in the
            // same place.
            TextObj.GetComponent<Text>().text = "0";
            StartCoroutine(MiniGame());
        }
    }

    IEnumerator MiniGame()
    {
        yield return new WaitForSeconds(GameTimer);

        NewButton = Random.Range(1, 4);
        if(GameTimer > 0.7f)
        {
            GameTimer -= 0.02f;
        }
        // Clearing AlreadyPressed lets the new prompt score once. The timeout started below then
        // limits the answer to GameTimer seconds.
        AlreadyPressed = false;
        InMiniGame = true;
        // Shows the object two levels above the chosen bubble, then the bubble and its Image. Only
        // indexes 1 to 3 are used as prompts.
        HungerBubbles[NewButton].transform.parent.transform.parent.gameObject.SetActive(true);
        HungerBubbles[NewButton].SetActive(true);
        HungerBubbles[NewButton].GetComponent<Image>().enabled = true;
        StartCoroutine(WaitUntilReturn(GameTimer, true));
    }
}
