/*
 * Runs one racing session from a single persistent object: theme choice, the game timer, three
 * one-charge skills, and the pause, menu, confirm and result panels. Panels and handlers share
 * bPauseGame through PauseGame, which flips it and passes the new value to Car.Pause, so every
 * open must be matched by a close before the game runs again. The set* methods grant skills and
 * Joker, Shuffle and Hints spend them. Each skill lasts until a Time.time deadline that the Is*
 * checks compare against. PlayGame applies the theme chosen by OnCheckTheme* and starts the car
 * and music; EndGame, GameDone and the Terminate branch wind the session down.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class MainApp : MonoBehaviour {
    /// <summary>
    /// Time.time deadline for the coin skill; at 0 the skill is off until Shuffle sets it.
    /// </summary>
    float fSkillCoin = 0;
	/// <summary>
	/// Indexed by curTheme (0 to 2), so it needs at least three atlases.
	/// </summary>
	public UIAtlas[] ThemeCard;
    public int numDrawCard;
	public bool bPauseGame = false;
	public float fTimeGame=0;
	
	public int iGameScore = 0;
	
	bool bPlaying = false;
	
	/// <summary>
	/// Emptied by EndGame.
	/// </summary>
	public List<String> lstUndoCommand = new List<string>();

    /// <summary>
    /// Charges for the three skills: setSkillImmortal, setSkillSpeed and setSkillCoin set them to
    /// 1, and Joker, Hints and Shuffle spend them.
    /// </summary>
    int iSkillJokerWild;
    int iSkillHints;
    int iSkillShuffle;

    public GameObject objCoinLight;
    public GameObject objImmotalLight;
    public GameObject objSpeedLight;

    Vector3 scaleLight;

	/// <summary>
	/// Set in Awake; the object survives scene loads, so other code reaches it through this field.
	/// </summary>
	public static MainApp instance = null;
	
	public int gameLevel = 1;
	
	public CarRace Car;
	public GameObject gmObjPanelGame;

    /// <summary>
    /// While this equals 1, Update stops the current theme's music on every frame; the Terminate
    /// choice starts it again.
    /// </summary>
    public int gameOver;

    float fTmCounter = 0;

    int curTheme;

    /// <summary>
    /// Design units per screen pixel, set in Start against the 640 by 960 reference layout.
    /// </summary>
    public float ResScrRatio = 1f;
    float resXPixel = 640f;
    float resYPixel = 960f;
    float fDrawPos = -90;

    /// <summary>
    /// DontDestroyOnLoad keeps this object and its state across the level loads started by
    /// LoadScreen.
    /// </summary>
    void Awake() {
		instance = this;
		DontDestroyOnLoad (this);
    }

    void Start() {
        // Compares the screen's aspect with the reference 960/640 = 1.5. On a taller screen such
        // as 1080 by 2400 (ratio 2.22), UIRoot's manual height becomes ceil(640 * 2.22) = 1423 so
        // the full width fits, and ResScrRatio = 1422.2 / 2400 ≈ 0.59. On a wider screen such as
        // 1536 by 2048 (ratio 1.33), the height stays 960 and ResScrRatio = 960 / 2048 ≈ 0.469.
        float fScrRatio = (float)Screen.height/Screen.width;
        float fResRatio = resYPixel/resXPixel;
        
        if (fScrRatio >= fResRatio) {
            float fNewHeight = resXPixel*fScrRatio;
            GameObject.Find("UI Root").GetComponent<UIRoot>().manualHeight = (int)Mathf.Ceil(fNewHeight);
            ResScrRatio = fNewHeight/Screen.height;
        } else {
            ResScrRatio = resYPixel/Screen.height;
        }
    }

    void Update() {
        // The timer and the coin effect advance only while a game is running and not paused.
        if (bPauseGame || !bPlaying) {
			//pause
		}else{
			fTimeGame+=Time.deltaTime;
            // While the coin window lasts, SkillCoin is called again on every frame, not just
            // once.
            if (IsUsingCoin())
            {
                gmObjPanelGame.transform.FindChild("Road/line").gameObject.GetComponent<GroundObjectControl>().SkillCoin();
            }
		}

        if (gameOver == 1)
        {
            if (curTheme == 0)
            {
                GetComponent<JukeboxController>().StopBGM();
            }
            if (curTheme == 1)
            {
                GetComponent<JukeboxController>().StopBGM_Girl();
            }
            if (curTheme == 2)
            {
                GetComponent<JukeboxController>().StopBGM_Zombies();
            }
        }
	}

    /// <summary>
    /// LoadScreen starts this coroutine so the level loads in the background; the coroutine ends
    /// when the operation completes.
    /// </summary>
    IEnumerator asyncLoadLevel(string levelName) {
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        yield return async;  
	}

	public void LoadScreen(string screenName){
		StartCoroutine(asyncLoadLevel(screenName));	
	}
	
	public bool skillBtn = false;
	public bool menuBtn = false;
	public bool quitBtn = false;
	// Set when OnConfirmQuit paused the game itself, so that a cancel resumes only that pause.
	bool bConfirmPaused = false;

    UIButton skill;
    UIButton menu;

	/// <summary>
	/// Undoes OnApplicationPause: it clears the pause, shows the gameplay panel again and reopens
	/// whichever of the skill, menu or confirm panels its flag marks as open. Each reopened panel
	/// calls PauseGame, which flips bPauseGame back to true, because those panels keep the game
	/// paused while shown.
	/// </summary>
	void ReturnToGame(UnityEngine.Object value) {
		print ("Return to Game");
		bPauseGame = false;
		GameObject objPause = GameObject.Find ("Panel - Pause");
        objPause.transform.parent.FindChild("Panel - GamePlay").gameObject.SetActiveRecursively(true);
        
        if (skillBtn) {
            gmObjPanelGame.transform.parent.FindChild("Panel - GamePlaySkill").gameObject.SetActiveRecursively(true);
            PauseGame(null);
            print("GamePlaySkill is active");
        }
        
        if(menuBtn) {
		    gmObjPanelGame.transform.parent.FindChild("Panel - GamePlayMenu").gameObject.SetActiveRecursively(true);
            PauseGame(null);
            print("GamePlayMenu is active");
        }
        
        if(quitBtn) {
		    gmObjPanelGame.transform.parent.FindChild("Panel - Confirm").gameObject.SetActiveRecursively(true);
            PauseGame(null);
            print("Panel - Confirm is active");
        }

		objPause.SetActiveRecursively(false);
        
	}
	
	void CheckYourTrophy(UnityEngine.Object value) {
		print (value.name);
	}
	
	/// <summary>
	/// "None" hides the background sprite; any other value becomes the sprite name and shows it.
	/// </summary>
	void OnSelectionChangeCustomizeBackground(string strSelectedItem){
		if (strSelectedItem != "None") {
			gmObjPanelGame.transform.FindChild("Window").FindChild("Customize (background)").gameObject.active = true;
			gmObjPanelGame.transform.FindChild("Window").FindChild("Customize (background)").gameObject.GetComponent<UISlicedSprite>().spriteName = strSelectedItem;
		} else {
			gmObjPanelGame.transform.FindChild("Window").FindChild("Customize (background)").gameObject.active = false;
		}
	}
	
	/// <summary>
	/// Each theme handler acts only when its checkbox turns on. It stops the other two tracks
	/// before starting its own and swaps the menu background sprite.
	/// </summary>
	void OnCheckTheme1(bool value) {
		if (value == true) {
			print ("UseTheme1");
            curTheme = 0;
            GetComponent<JukeboxController>().StopBGM_Girl();
            GetComponent<JukeboxController>().StopBGM_Zombies();
            GetComponent<JukeboxController>().StartBGM();
            gmObjPanelGame.transform.parent.Find("Panel - main").FindChild("Sprite (car race_menuBG1)").gameObject.GetComponent<UISprite>().spriteName = "car race_menuBG1";
            // The other two themes get their atlases when PlayGame calls UpdateTheme.
            UpdateTheme();
		}
	}

    /// <summary>
    /// Points the car, ground, road lines, road background and splash sprite at
    /// ThemeCard[curTheme], so all of them draw from one theme's atlas.
    /// </summary>
    void UpdateTheme()
    {
        print("Update Theme " + curTheme);
        Car.SetAtlas(ThemeCard[curTheme]);
        gmObjPanelGame.transform.FindChild("Sprite (ground)").gameObject.GetComponent<UISprite>().atlas = ThemeCard[curTheme];

        gmObjPanelGame.transform.FindChild("Road/line").gameObject.GetComponent<GroundObjectControl>().SetAtlas(ThemeCard[curTheme]);

        gmObjPanelGame.transform.FindChild("Road/line/RoadLine1").GetChild(0).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        gmObjPanelGame.transform.FindChild("Road/line/RoadLine1").GetChild(1).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        gmObjPanelGame.transform.FindChild("Road/line/RoadLine2").GetChild(0).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        gmObjPanelGame.transform.FindChild("Road/line/RoadLine2").GetChild(1).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        gmObjPanelGame.transform.FindChild("Road/line/RoadLine3").GetChild(0).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        gmObjPanelGame.transform.FindChild("Road/line/RoadLine3").GetChild(1).gameObject.GetComponent<UISlicedSprite>().atlas = ThemeCard[curTheme];
        gmObjPanelGame.transform.FindChild("Sprite (roadBG)").gameObject.GetComponent<UISprite>().atlas = ThemeCard[curTheme];
        gmObjPanelGame.transform.FindChild("Sprite (efx_splash_01)").gameObject.GetComponent<UISprite>().atlas = ThemeCard[curTheme];
    }

	void OnCheckTheme2(bool value) {
		if (value == true) {
			print ("UseTheme2");
            curTheme = 1;
            GetComponent<JukeboxController>().StopBGM();
            GetComponent<JukeboxController>().StopBGM_Zombies();
            GetComponent<JukeboxController>().StartBGM_Girl();
            gmObjPanelGame.transform.parent.Find("Panel - main").FindChild("Sprite (car race_menuBG1)").gameObject.GetComponent<UISprite>().spriteName = "car race_menuBG2";
		}
	}
	void OnCheckTheme3(bool value) {
		if (value == true) {
			print ("UseTheme3");
            curTheme = 2;
            GetComponent<JukeboxController>().StopBGM();
            GetComponent<JukeboxController>().StopBGM_Girl();
            GetComponent<JukeboxController>().StartBGM_Zombies();
            gmObjPanelGame.transform.parent.Find("Panel - main").FindChild("Sprite (car race_menuBG1)").gameObject.GetComponent<UISprite>().spriteName = "car race_menuBG3";
		}
	}

    public bool IsUsingJoker()
    {
        // Deadline check: after Joker runs at Time.time 35, this stays true until 55. It starts
        // false because fSkillJokerTime is 0.
        return fSkillJokerTime > Time.time;
    }

    /// <summary>
    /// Grants one charge and shows the skill's light; a second grant before use still leaves one
    /// charge.
    /// </summary>
    public void setSkillImmortal()
    {
        setSkillImmotalLightOn();
        iSkillJokerWild = 1;
    }

    /// <summary>
    /// Spends a charge, hides the light and opens a 20-second window; with no charge it does
    /// nothing.
    /// </summary>
    void Joker(System.Object value)
    {
        if (iSkillJokerWild > 0)
        {
            setSkillImmotalLightOff();
            iSkillJokerWild--;
            fSkillJokerTime = Time.time + 20;
        }
    }

    /// <summary>
    /// Fires SkillCoin at once, then Update repeats it on every frame for the next 10 seconds.
    /// </summary>
    void Shuffle(System.Object value)
    {
        if (iSkillShuffle > 0)
        {
            setSkillCoinLightOff();
            iSkillShuffle--;
            gmObjPanelGame.transform.FindChild("Road/line").gameObject.GetComponent<GroundObjectControl>().SkillCoin();
            fSkillCoin = Time.time + 10;
        }
    }

    public void setSkillSpeed()
    {
        setSkillSpeedLightOn();
        iSkillHints = 1;
    }

    public bool IsUsingCoin()
    {
        return fSkillCoin > Time.time;
    }

    public bool IsUsingSpeed()
    {
        return fSkillSpeed > Time.time;
    }

    public void setSkillCoin()
    {
        setSkillCoinLightOn();
        iSkillShuffle = 1;
    }

    /// <summary>
    /// Hides the speed mesh after the same 10 seconds that Hints gives fSkillSpeed.
    /// </summary>
    IEnumerator WaitForSkillSpeed()
    {
        yield return new WaitForSeconds(10.0f);
        gmObjPanelGame.transform.Find("Car_Speed").GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Spends the speed charge and opens a 10-second window. If Car_Speed has a MeshRenderer, it is
    /// shown until WaitForSkillSpeed hides it.
    /// </summary>
    void Hints(System.Object value)
    {
        if (iSkillHints > 0)
        {
            setSkillSpeedLightOff();
            iSkillHints = 0;
            fSkillSpeed = Time.time + 10;

            MeshRenderer MR = gmObjPanelGame.transform.Find("Car_Speed").GetComponent<MeshRenderer>();
            if (MR != null)
            {
                print("Found CarSpeed");
                MR.enabled = true;
                StartCoroutine(WaitForSkillSpeed());
            }
            else
            {
                print("Can not found Car_Speed");
            }
        }

        

    }

    /// <summary>
    /// Relies on menu and skill having been cached by disableMenuBtn and disableSkillBtn. The panel
    /// label decides the action: OnConfirmQuit writes a label containing "Quit", which sends the
    /// Terminate choice to OnSelectionChangeEnd. A label containing "NewGame" does nothing.
    /// </summary>
    void OkConfirm(System.Object value)
    {
        menu.isEnabled = true;
        skill.isEnabled = true;
        PauseGame(null);

        Transform confirmPanel = gmObjPanelGame.transform.parent.FindChild("Panel - Confirm");
        confirmPanel.gameObject.SetActive(false);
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
    /// <summary>
    /// Closes the confirm panel and re-enables both buttons.
    /// </summary>
    void CancelConfirm(System.Object value)
    {
        menu.isEnabled = true;
        skill.isEnabled = true;
        if (bConfirmPaused)
        {
            PauseGame(null);
        }

        Transform confirmPanel = gmObjPanelGame.transform.parent.FindChild("Panel - Confirm");
        confirmPanel.gameObject.SetActive(false);
    }

    void OnConfirmQuit(System.Object value)
    {
        // Pauses only if not already paused; OkConfirm then toggles the pause once, and
        // CancelConfirm only when the pause was this one.
        bConfirmPaused = !bPauseGame;
        if (!bPauseGame)
        {
            PauseGame(null);
        }
        Transform confirmPanel = gmObjPanelGame.transform.parent.FindChild("Panel - Confirm");
        confirmPanel.gameObject.SetActive(true);
        confirmPanel.FindChild("Label").GetComponent<UILabel>().text = "[ff0808]\"Quit\"\n[ffffff] Are you sure?";
    }

    /// <summary>
    /// The open and close handlers each flip the pause, so an open followed by its close returns
    /// the game to its earlier state.
    /// </summary>
    void OpenTheme(System.Object value)
    {
        PauseGame(null);
        gmObjPanelGame.transform.parent.FindChild("Panel - Theme").gameObject.SetActive(true);
    }

    void CloseTheme(System.Object value)
    {
        PauseGame(null);
        gmObjPanelGame.transform.parent.FindChild("Panel - Theme").gameObject.SetActive(false);
    }

    void OpenStatus(System.Object value)
    {
        PauseGame(null);
        gmObjPanelGame.transform.parent.FindChild("Panel - Status").gameObject.SetActive(true);
    }

    /// <summary>
    /// The score is truncated to an int, so 123.9 shows as 123; the bracketed hex codes are NGUI
    /// colour tags for the numbers.
    /// </summary>
    public void OpenResult()
    {
        PauseGame(null);
        Transform tr = gmObjPanelGame.transform.parent.FindChild("Panel - Result");
        tr.gameObject.SetActive(true);
        tr.FindChild("Label Score").gameObject.GetComponent<UILabel>().text = "SCORE  [008000]" + (int)CarRace.instance.GameScore;
        tr.FindChild("Label Coin").gameObject.GetComponent<UILabel>().text = "COIN  [fff000]" + CarRace.instance.nGotCoin;

    }
    /// <summary>
    /// Flips the pause back, then ends the run; OnSelectionChangeEnd ignores the request if no game
    /// is playing.
    /// </summary>
    void CloseResult(System.Object value)
    {
        PauseGame(null);
        gmObjPanelGame.transform.parent.FindChild("Panel - Result").gameObject.SetActive(false);
        OnSelectionChangeEnd("Terminate");
        
    }
    void CloseStatus(System.Object value)
    {
        PauseGame(null);
        gmObjPanelGame.transform.parent.FindChild("Panel - Status").gameObject.SetActive(false);
    }
	
	void OnSelectionChangeEnd(string strSelectedItem){
		if (!bPlaying) {
			return;	
		}
		print (strSelectedItem);
		
		
		switch (strSelectedItem) {
		case "Option":
			gmObjPanelGame.transform.FindChild("Checkbox - Option").SendMessage("OnClick");
			break;
		// EndGame sets bPlaying to false, and PlayGame resets the timer, score and theme before
		// the car starts again.
		case "Replay again":
			EndGame (null);
			PlayGame ();
			break;
		case "Terminate":
            // Restarts the theme music that Update stops while gameOver is 1, hides the in-game
            // panels and lets the TerminateGame object's OnClick handler finish the run.
            print("curTheme " + curTheme);
            if (curTheme == 0)
            {
                GetComponent<JukeboxController>().StartBGM();
            }
            if (curTheme == 1)
            {
                GetComponent<JukeboxController>().StartBGM_Girl();
            }
            if (curTheme == 2)
            {
                GetComponent<JukeboxController>().StartBGM_Zombies();
            }
            gmObjPanelGame.transform.parent.FindChild("Panel - GamePlayMenu").gameObject.SetActiveRecursively(false);
            gmObjPanelGame.transform.parent.FindChild("Panel - GamePlaySkill").gameObject.SetActiveRecursively(false);
			gmObjPanelGame.transform.FindChild("TerminateGame").SendMessage("OnClick");
			break;
		}
	}
	
    /// <summary>
    /// Also caches the button in skill, which the confirm handlers and skillBtnActive later
    /// re-enable.
    /// </summary>
    void disableSkillBtn()
    {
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

    /// <summary>
    /// Keeps the skill and menu panels exclusive. If the menu is open, menuBtnActive closes it
    /// first and flips the pause back; skillBtn is still false at that point, so the nested call
    /// does not recurse. The flag and the pause then flip together: opening pauses and leaves both
    /// buttons disabled, and closing resumes and re-enables them.
    /// </summary>
    void skillBtnActive()
    {
        if (menuBtn)
        {
            menuBtnActive();
        }

        disableMenuBtn();
        disableSkillBtn();
        
        skillBtn = !skillBtn;

        print("skillBtn = " + skillBtn);

        PauseGame(null);
        if (skillBtn == false)
        {
            menu.isEnabled = true;
            skill.isEnabled = true;
        }
    }

    /// <summary>
    /// Mirror of skillBtnActive with the roles of the two flags swapped.
    /// </summary>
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
        if (menuBtn == false)
        {
            skill.isEnabled = true;
            menu.isEnabled = true;
        }
    }

    /// <summary>
    /// Flips the quit flag and the pause; unlike the other two, it leaves both buttons disabled.
    /// </summary>
    void quitBtnActive()
    {
        disableSkillBtn();
        disableMenuBtn();

        quitBtn = !quitBtn;

        print("quitBtn = " + quitBtn);

        PauseGame(null);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so this acts only while the gameplay panel is
    /// shown. It sets the pause directly instead of flipping it, shows the pause panel and hides
    /// gameplay and any open sub-panels. The flags stay set so ReturnToGame can restore those
    /// panels.
    /// </summary>
    void OnApplicationPause()
    {
        GameObject gm = GameObject.Find("Panel - GamePlay");

        if (gm != null)
        {
            print("Auto pause game");
            bPauseGame = true;
            Transform t = gmObjPanelGame.transform.parent.FindChild("Panel - Pause");
            t.gameObject.SetActiveRecursively(true);
            gmObjPanelGame.SetActiveRecursively(false);

            if (skillBtn)
            {
                gmObjPanelGame.transform.parent.FindChild("Panel - GamePlaySkill").gameObject.SetActiveRecursively(false);
                print("GamePlaySkill is not active");
            }

            if (menuBtn)
            {
                gmObjPanelGame.transform.parent.FindChild("Panel - GamePlayMenu").gameObject.SetActiveRecursively(false);
                print("GamePlayMenu is not active");
            }

            if (quitBtn)
            {
                gmObjPanelGame.transform.parent.FindChild("Panel - Confirm").gameObject.SetActiveRecursively(false);
                print("Panel - Confirm is not active");
            }
        }
        
    }

    /// <summary>
    /// The difficulty handlers store gameLevel as 1, 2 or 3 and start a game.
    /// </summary>
    void cbEasyGame(UnityEngine.Object value)
	{
		print ("EasyGame");
		gameLevel = 1;
		PlayGame ();
	}
	
	void cbNormalGame(UnityEngine.Object value)
	{
		print ("NormalGame");
		gameLevel = 2;
		PlayGame ();
	}
	
	void cbHardGame(UnityEngine.Object value)
	{
		print ("HardGame");
		gameLevel = 3;
		PlayGame ();
	}
	
	void EndGame(UnityEngine.Object value){
		lstUndoCommand.Clear();
		fTimeGame = 0;
		bPlaying = false;
        // Starts the first theme's music only for that theme; PlayGame and Terminate start the
        // others.
        if (curTheme == 0)
        {
            GetComponent<JukeboxController>().StartBGM();
        }
		print ("GameEnd");
	}

    /// <summary>
    /// Same teardown as the Terminate branch, but without the playing check or the music restart.
    /// </summary>
    public void GameDone()
    {
        print("GameDone");
        gmObjPanelGame.transform.parent.FindChild("Panel - GamePlayMenu").gameObject.SetActiveRecursively(false);
        gmObjPanelGame.transform.parent.FindChild("Panel - GamePlaySkill").gameObject.SetActiveRecursively(false);
        gmObjPanelGame.transform.FindChild("TerminateGame").SendMessage("OnClick");
    }
	
	/// <summary>
	/// Call this after choosing a theme, because curTheme picks both the atlases and the music.
	/// </summary>
	void PlayGame ()
	{
		fTimeGame = 0;
		iGameScore = 0;
		bPlaying = true;
        UpdateTheme();
        print("PlayGame " + gmObjPanelGame.name);
        gmObjPanelGame.transform.parent.FindChild("Panel - GamePlayMenu").gameObject.SetActiveRecursively(true);
        gmObjPanelGame.transform.parent.FindChild("Panel - GamePlaySkill").gameObject.SetActiveRecursively(true);
        Car.StartGame();

        // Skill lights are hidden by zero scale, not deactivated; the On methods scale them to 104
        // by 104 to show them.
        objCoinLight.transform.localScale = Vector3.zero;
        objImmotalLight.transform.localScale = Vector3.zero;
        objSpeedLight.transform.localScale = Vector3.zero;

        if (curTheme == 0)
        {
            GetComponent<JukeboxController>().StartBGM();
        }
        if (curTheme == 1)
        {
            GetComponent<JukeboxController>().StartBGM_Girl();
        }
        if (curTheme == 2)
        {
            GetComponent<JukeboxController>().StartBGM_Zombies();
        }
		
	}

    void setSkillCoinLightOn()
    {
        objCoinLight.transform.localScale = new Vector3(104, 104, 1);
    }

    /// <summary>
    /// Time.time deadlines; at 0 the joker and speed checks start false.
    /// </summary>
    float fSkillJokerTime;

    float fSkillSpeed;

    void setSkillSpeedLightOn()
    {
        objSpeedLight.transform.localScale = new Vector3(104, 104, 1);
        print("speed light on: scaleLight = " + scaleLight);
    }

    void setSkillImmotalLightOn()
    {
        objImmotalLight.transform.localScale = new Vector3(104, 104, 1);
    }

    void setSkillCoinLightOff()
    {
        objCoinLight.transform.localScale = Vector3.zero;
    }

    void setSkillSpeedLightOff()
    {
        objSpeedLight.transform.localScale = Vector3.zero;
    }

    void setSkillImmotalLightOff()
    {
        objImmotalLight.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// A toggle, not a setter: two calls cancel out, which every open/close pair here relies on.
    /// </summary>
    void PauseGame (UnityEngine.Object value)
	{
		bPauseGame = !bPauseGame;
        Car.Pause(bPauseGame);
	}
}
