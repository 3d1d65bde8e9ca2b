/*
 * Persistent controller for the menus and state around a race. Start fits the UI root to the
 * screen aspect. The difficulty callbacks set gameLevel and call PlayGame, which applies the theme
 * atlases and resets the car, and Update counts play time while bPlaying is set and the game is
 * not paused. Skills follow one pattern: a setSkill method arms a single charge, a button handler
 * spends it and stores an expiry time, and IsUsingJoker, IsUsingCoin and IsUsingSpeed compare that
 * time with Time.time. PauseGame toggles rather than sets, so every open and close of a panel
 * calls it once to stay in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarRaceLogic : MonoBehaviour
{
    public static CarRaceLogic instance = null;

    // skills
    float fSkillCoin;

    // theme
    public UIAtlas[] ThemeCard;

    public int numDrawCard;

    // play game
    public bool bPauseGame;
    // Set when OnConfirmQuit paused the game itself, so that a cancel resumes only that pause.
    private bool bConfirmPaused = false;

    /// <summary>
    /// Seconds of unpaused play, cleared by PlayGame and EndGame.
    /// </summary>
    public float fTimeGame = 0;
    public int iGameScore = 0;

    // variable
    public float ResScrRatio = 1f;
    /// <summary>
    /// Reference portrait resolution the UI is laid out for; Start compares the screen aspect with
    /// 960 / 640 = 1.5.
    /// </summary>
    private float resXPixel = 640;
    private float resYPixel = 960;

    // value
    private bool bPlaying = false;

    /// <summary>
    /// Skill charges: each setter sets 1 rather than adding, so repeated grants do not stack, and
    /// each button handler spends the charge.
    /// </summary>
    private int iSkillJokerWild = 0;
    private int iSkillHints = 0;
    private int iSkillShuffle = 0;

    private Vector3 scaleLight;

    // gameobject
    public CarRace Car;

    public GameObject GUIGame;

    private float fDrawPos = -90f;

    public List<string> lstUndoCommand = new List<string>();

    public int gameOver = 0;

	// Use this for initialization
    void Awake()
    {
        instance = this;
        // Keeps this component across scenes loaded through LoadScreen.
        DontDestroyOnLoad(this);
    }

	void Start ()
    {
        float fScrRatio = Screen.height / (float)Screen.width;
        float fResRatio = resYPixel / resXPixel;

        // Taller screens keep the 640 width and raise the root height, e.g. 640 × 1136 gives ratio
        // 1.775, manualHeight 1136 and ResScrRatio 1. Wider screens keep the 960 height, e.g. 768
        // × 1024 gives ResScrRatio 960 / 1024 = 0.9375.
        if (fScrRatio >= fResRatio)
        {
            float fNewHeight = resXPixel * fScrRatio;
            GameObject.Find("UI Root").GetComponent<UIRoot>().manualHeight = (int)Mathf.Ceil(fNewHeight);
            ResScrRatio = fNewHeight / Screen.height;
        }
        else
            ResScrRatio = resYPixel / Screen.height;
	}

	void Update ()
    {
        if (bPauseGame == false && bPlaying)
        {
            // update game time
            fTimeGame += Time.deltaTime;

            // While the coin skill window is open, SkillCoin is called every frame, not just once.
            if (IsUsingCoin() == true)
                GUIGame.transform.FindChild("Road/line").gameObject.GetComponent<GroundObjectControl>().SkillCoin();
        }

        if (gameOver == 1)
        {
        }
	}

    IEnumerator asyncLoadLevel(string levelName)
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        yield return async;
    }

    public void LoadScreen(string screenName)
    {
        StartCoroutine(asyncLoadLevel(screenName));
    }

    private void ReturnToGame(Object value)
    {
        print("Return to Game");
        bPauseGame = false;
    }

    private void CheckYourTrophy(Object value)
    {
        print(value.name);
    }

    private void OnSelectionChangeCustomizeBackground(string strSelectedItem)
    {
        // "None" hides the custom background; any other item becomes its sprite name.
        if (strSelectedItem != "None")
        {
            GUIGame.transform.FindChild("Window").FindChild("Customize (background)").gameObject.active = true;
            GUIGame.transform.FindChild("Window").FindChild("Customize (background)").GetComponent<UISlicedSprite>().spriteName = strSelectedItem;
        }
        else
        {
            GUIGame.transform.FindChild("Window").FindChild("Customize (background)").gameObject.active = false;
        }
    }

    /// <summary>
    /// Index into ThemeCard that also picks the menu art and music: 0, 1 or 2 from the three theme
    /// checkboxes.
    /// </summary>
    int curTheme = 0;
    private void OnCheckTheme1(bool value)
    {
        if (value == true)
        {
            print("UseTheme1");

            curTheme = 0;
            GetComponent<JukeboxController>().StopBGM_Girl();
            GetComponent<JukeboxController>().StopBGM_Zombies();
            GetComponent<JukeboxController>().StartBGM();
            GUIGame.transform.parent.Find("Panel - main").FindChild("Sprite (car race_menuBG1)").gameObject.GetComponent<UISprite>().spriteName = "car race_menuBG1";

            // Only theme 1 applies its atlases at once; themes 2 and 3 take effect when PlayGame
            // calls UpdateTheme.
            UpdateTheme();
        }
    }

    /// <summary>
    /// Pushes ThemeCard[curTheme] to the car frame and every themed sprite in the game GUI: ground,
    /// road objects, both children of each of the three road lines, road background and damage
    /// splash. curTheme must be a valid index into ThemeCard.
    /// </summary>
    private void UpdateTheme()
    {
        print("Update Theme " + curTheme);
        Car.SetAtlas(ThemeCard[curTheme]);

        GUIGame.transform.FindChild("Sprite (ground)").gameObject.GetComponent<UISprite>().atlas = ThemeCard[curTheme];

        GUIGame.transform.FindChild("Road/line").gameObject.GetComponent<GroundObjectControl>().SetAtlas(ThemeCard[curTheme]);

        GUIGame.transform.FindChild("Road/line/RoadLine1").GetChild(0).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        GUIGame.transform.FindChild("Road/line/RoadLine1").GetChild(1).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        GUIGame.transform.FindChild("Road/line/RoadLine2").GetChild(0).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        GUIGame.transform.FindChild("Road/line/RoadLine2").GetChild(1).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        GUIGame.transform.FindChild("Road/line/RoadLine3").GetChild(0).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        GUIGame.transform.FindChild("Road/line/RoadLine3").GetChild(1).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        GUIGame.transform.FindChild("Sprite (roadBG)").gameObject.GetComponent<UISprite>().atlas = ThemeCard[curTheme];

        GUIGame.transform.FindChild("Sprite (efx_splash_01)").gameObject.GetComponent<UISprite>().atlas = ThemeCard[curTheme];
    }

    private void OnCheckTheme2(bool value)
    {
        if (value == true)
        {
            print("UseTheme2");

            curTheme = 1;
            GetComponent<JukeboxController>().StopBGM();
            GetComponent<JukeboxController>().StopBGM_Zombies();
            GetComponent<JukeboxController>().StartBGM_Girl();
            GUIGame.transform.parent.Find("Panel - main").FindChild("Sprite (car race_menuBG1)").gameObject.GetComponent<UISprite>().spriteName = "car race_menuBG2";
        }
    }

    private void OnCheckTheme3(bool value)
    {
        if (value == true)
        {
            print("UseTheme3");

            curTheme = 2;
            GetComponent<JukeboxController>().StopBGM();
            GetComponent<JukeboxController>().StopBGM_Girl();
            GetComponent<JukeboxController>().StartBGM_Zombies();
            GUIGame.transform.parent.Find("Panel - main").FindChild("Sprite (car race_menuBG1)").gameObject.GetComponent<UISprite>().spriteName = "car race_menuBG3";
        }
    }

    public bool IsUsingJoker()
    {
        // fSkillJokerTime starts at 0, so this is false until Joker spends a charge, and then true
        // for 20 s.
        return (fSkillJokerTime > Time.time);
    }

    public void setSkillImmortal()
    {
        setSkillImmotalLightOn();
        iSkillJokerWild = 1;
    }

    private void Joker(object value)
    {
        if (iSkillJokerWild > 0)
        {
            setSkillImmotalLightOff();
            iSkillJokerWild--;

            // Opens a 20 s window measured from the moment the charge is spent.
            fSkillJokerTime = Time.time + 20;
        }
    }

    private void Shuffle(object value)
    {
        if (iSkillShuffle > 0)
        {
            setSkillCoinLightOff();
            iSkillShuffle--;

            // Triggers the effect at once, and Update keeps calling it for the 10 s window set
            // next.
            GUIGame.transform.FindChild("Road/line").gameObject.GetComponent<GroundObjectControl>().SkillCoin();
            fSkillCoin = Time.time + 10;
        }
    }

    float fSkillJokerTime = 0;

    float fSkillSpeed = 0;

    public bool skillBtn = false;
    public bool menuBtn = false;
    public bool quitBtn = false;

    UIButton skill;
    UIButton menu;

    public void setSkillSpeed()
    {
        setSkillSpeedLightOn();
        iSkillHints = 1;
    }

    public bool IsUsingCoin()
    {
        return (fSkillCoin > Time.time);
    }

    public bool IsUsingSpeed()
    {
        return (fSkillSpeed > Time.time);
    }

    public void setSkillCoin()
    {
        setSkillCoinLightOn();
        iSkillShuffle = 1;
    }

    IEnumerator WaitForSkillSpeed()
    {
        // Matches the 10 s fSkillSpeed window set in Hints.
        yield return new WaitForSeconds(10);
        GUIGame.transform.Find("Car_Speed").GetComponent<MeshRenderer>().enabled = false;
    }
    private void Hints(object value)
    {
        if (iSkillHints > 0)
        {
            setSkillSpeedLightOff();
            iSkillHints = 0;

            fSkillSpeed = Time.time + 10;
            MeshRenderer m = GUIGame.transform.Find("Car_Speed").GetComponent<MeshRenderer>();
            if (m != null)
            {
                print("Found CarSpeed");

                m.enabled = true;
                StartCoroutine(WaitForSkillSpeed());
            }
            else
            {
                print("Can not found Car_Speed");
            }
        }
    }

    private void OkConfirm(object value)
    {
        // menu and skill are assigned only in disableMenuBtn and disableSkillBtn, which must have
        // run before this.
        menu.isEnabled = true;
        skill.isEnabled = true;
        // Flips pause once, whatever bConfirmPaused holds.
        PauseGame(null);

        Transform confirmPanel = GUIGame.transform.parent.FindChild("Panel - Confirm");
        confirmPanel.gameObject.SetActiveRecursively(false);

        // The panel is hidden, but its label still holds the text OnConfirmQuit wrote, which
        // contains "Quit", so that branch ends the run.
        string title = confirmPanel.FindChild("Label").GetComponent<UILabel>().text;
        if (title.Contains("Quit"))
        {
            print("Quit");
            OnSelectionChangeEnd("Terminate");
        }
        else if (title.Contains("NewGame"))
        {
        }
    }

    private void CancelConfirm(object value)
    {
        menu.isEnabled = true;
        skill.isEnabled = true;
        if (bConfirmPaused)
            PauseGame(null);

        Transform confirmPanel = GUIGame.transform.parent.FindChild("Panel - Confirm");
        confirmPanel.gameObject.SetActiveRecursively(false);
    }

    private void OnConfirmQuit(object value)
    {
        // Pauses only if running, because PauseGame toggles and would otherwise resume; a
        // cancel resumes only this pause.
        bConfirmPaused = !bPauseGame;
        if (!bPauseGame)
            PauseGame(null);

        Transform confirmPanel = GUIGame.transform.parent.FindChild("Panel - Confirm");
        confirmPanel.gameObject.SetActiveRecursively(true);

        // The bracketed hex codes are NGUI colour tags; OkConfirm searches this text for the word
        // Quit.
        confirmPanel.FindChild("Label").GetComponent<UILabel>().text = "[ff0808]\"Quit\"\n[ffffff] Are you sure?";
    }

    private void OpenTheme(object value)
    {
    }

    private void CloseTheme(object value)
    {
    }

    private void OpenStatus(object value)
    {
    }

    public void OpenResult()
    {
        // Flips pause, then fills the result labels from CarRace.instance with the score truncated
        // to a whole number; GUIResult compares the same truncated score with the stored high
        // score.
        PauseGame(null);
        GameObject o = ScreenFlowController.inst.ChangeScreenTo("GUI_Result", true);
        o.transform.FindChild("Label Score").gameObject.GetComponent<UILabel>().text = "SCORE  [e0d000]" + (int)CarRace.instance.GameScore;
        o.transform.FindChild("Label Coin").gameObject.GetComponent<UILabel>().text = "COIN  " + CarRace.instance.nGotCoin;
    }

    private void CloseResult(object value)
    {
        // Flips pause again and takes the Terminate path, which restarts the theme music.
        PauseGame(null);
        GUIGame.transform.parent.FindChild("Panel - Result").gameObject.SetActive(false);
        OnSelectionChangeEnd("Terminate");
    }

    private void CloseStatus(object value)
    {
        PauseGame(null);
        GUIGame.transform.parent.FindChild("Panel - Status").gameObject.SetActive(false);
    }

    private void OnSelectionChangeEnd(string strSelectedItem)
    {
        // Menu picks are ignored unless a run is in progress.
        if (bPlaying == false)
            return;

        print(strSelectedItem);

        switch (strSelectedItem)
        {
            case "Option":
                {
                    GUIGame.transform.FindChild("Checkbox - Option").SendMessage("OnClick");
                }
                break;
            case "Replay again":
                {
                    // EndGame clears bPlaying, then PlayGame sets it again and resets the car.
                    EndGame(null);
                    PlayGame();
                }
                break;
            case "Terminate":
                {
                    print("curTheme " + curTheme);
                    // Restarts the music that matches the current theme.
                    if(curTheme == 0)
                        GetComponent<JukeboxController>().StartBGM();
                    if(curTheme == 1)
                        GetComponent<JukeboxController>().StartBGM_Girl();
                    if(curTheme == 2)
                        GetComponent<JukeboxController>().StartBGM_Zombies();
                    GUIGame.transform.parent.FindChild("Panel - GamePlayMenu").gameObject.SetActiveRecursively(false);
                    GUIGame.transform.parent.FindChild("Panel - GamePlaySkill").gameObject.SetActiveRecursively(false);
                    // Simulates a click on the TerminateGame object.
                    GUIGame.transform.FindChild("TerminateGame").gameObject.SendMessage("OnClick");
                }
                break;
            default:
                {
                }
                break;
        }
    }

    /// <summary>
    /// Difficulty set by the easy, normal and hard callbacks: 1, 2 or 3.
    /// </summary>
    public int gameLevel = 1;
    private float fTmCounter = 0;
    

    void disableSkillBtn()
    {
        // Looks the button up by name on each call and caches it in skill, which OkConfirm and
        // CancelConfirm later re-enable.
        GameObject objSkill = GameObject.Find("Checkbox - Skill");
        skill = objSkill.GetComponent<UIButton>();
        skill.isEnabled = false;
        skill.disabledColor = Color.gray;
    }

    void disableMenuBtn()
    {
        GameObject objMenu = GameObject.Find("Checkbox - Menu");
        menu = objMenu.GetComponent<UIButton>();
        menu.isEnabled = false;
        menu.disabledColor = Color.gray;
    }

    void skillBtnActive()
    {
        // Closes an open menu first, so pause stays in step with the single open panel. With the
        // menu open, this call resumes when the menu closes, then pauses again as the skill panel
        // opens; menuBtnActive does the same in reverse.
        if (menuBtn)
        {
            menuBtnActive();
        }

        disableMenuBtn();
        disableSkillBtn();

        skillBtn = !skillBtn;
        print("skillBtn = " + skillBtn);
        PauseGame(null);

        if (!skillBtn)
        {
            menu.isEnabled = true;
            skill.isEnabled = true;
        }
    }

    void menuBtnActive()
    {
        if (skillBtn)
        {
            skillBtnActive();
        }

        disableSkillBtn();
        disableMenuBtn();

        menuBtn = !menuBtn;
        print("menuBtn = " + menuBtn);
        PauseGame(null);

        if (!menuBtn)
        {
            skill.isEnabled = true;
            menu.isEnabled = true;
        }
    }

    void quitBtnActive()
    {
        disableSkillBtn();
        disableMenuBtn();

        // Toggles the quit flag and pause, and leaves both buttons disabled.
        quitBtn = !quitBtn;
        print("quitBtn = " + quitBtn);
        PauseGame(null);
    }

    void OnApplicationPause()
    {
    }

    /// <summary>
    /// Each difficulty callback sets gameLevel and starts a run at once.
    /// </summary>
    private void cbEasyGame(Object value)
    {
        print("EasyGame");

        gameLevel = 1;
        PlayGame();
    }

    private void cbNormalGame(Object value)
    {
        print("NormalGame");

        gameLevel = 2;
        PlayGame();
    }

    private void cbHardGame(Object value)
    {
        print("HardGame");

        gameLevel = 3;
        PlayGame();
    }

    /// <summary>
    /// Clears run state and starts the default music when the default theme is chosen.
    /// </summary>
    private void EndGame(Object value)
    {
        lstUndoCommand.Clear();

        fTimeGame = 0;

        // Stops Update's play timer and makes OnSelectionChangeEnd ignore later picks.
        bPlaying = false;

        if (curTheme == 0)
            GetComponent<JukeboxController>().StartBGM();

        print("GameEnd");
    }

    public void GameDone()
    {
        print("GameDone");
    }

    private void PlayGame()
    {
        fTimeGame = 0;
        iGameScore = 0;

        bPlaying = true;

        // Applies the chosen theme, including themes 2 and 3, whose checkbox handlers only set
        // curTheme and the music.
        UpdateTheme();

        print("PlayGame " + GUIGame.name);

        // Resets lives, score, level and lane in the car.
        Car.StartGame();
    }

    private void setSkillImmotalLightOn()
    {
    }

    private void setSkillCoinLightOn()
    {
    }

    private void setSkillSpeedLightOn()
    {
    }

    private void setSkillImmotalLightOff()
    {
    }

    private void setSkillCoinLightOff()
    {
    }

    private void setSkillSpeedLightOff()
    {
    }

    private void PauseGame(Object value)
    {
        // Toggle, not set: each caller flips the state, so opening and closing must be paired, and
        // Car.Pause freezes or restores the road animation and sound.
        bPauseGame = !bPauseGame;

        Car.Pause(bPauseGame);
    }
}
