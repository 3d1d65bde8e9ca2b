/*
 * Drives the player car in a four-lane race. While the run is live, Update turns the road
 * animation speed into score, steps the level, refreshes the time and score labels every 0.3 s,
 * eases engine pitch and road speed toward level targets, and slides the car toward lane curWay,
 * which the left and right buttons move. Damage takes a life. At zero, Update switches to a
 * wind-down branch that plays a frame animation and slows road and pitch, then calls
 * MainApp.instance.OpenResult and deactivates this object. Start must run before StartGame or
 * SetAtlas, since both use sprFrame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This script help control Car Race game logic
/// </summary>
public class CarRace : MonoBehaviour
{
    public GameObject gmObjSFXGotCoin;
    public GameObject gmObjSFXDamage;

    /// <summary>
    /// Index into fWayPos, kept in 0..3 by the button handlers; 1 puts the car at x = -90.
    /// </summary>
    public int curWay = 1;

    public int Life = 3;
    public int GameLevel = 1;             // from 1 to 3

    public int nGotCoin = 0;
    public float GameScore = 0;
    public float GameTime = 0;

    public UILabel lbGameScore;
    public UILabel lbGameTime;

    public bool bGameOver = false;

    private UISprite sprFrame;
    private AudioSource audioSource;

    private float fTmCounter = 0;

    public Color OrgCol;
    /// <summary>
    /// Score earned since the last level change; it is reset to 0 on each change.
    /// </summary>
    private float levelCount = 0;
    private float skillCount = 0;
    /// <summary>
    /// Time.time when the last life was lost; the game-over frame animation counts from it.
    /// </summary>
    private float fTmGameOver;

    /// <summary>
    /// Set in Start; GUIResult and CarRaceLogic.OpenResult read GameScore and nGotCoin through it.
    /// </summary>
    public static CarRace instance = null;
    public static float[] fWayPos = new float[]{-280.0f, -90.0f, 90.0f, 280.0f};

	// Use this for initialization
	void Start ()
    {
        audioSource = gameObject.GetComponent<AudioSource>();

        instance = this;

        sprFrame = transform.FindChild("frame").GetComponent<UISprite>();
    }

    /// <summary>
    /// Resets all per-run state. MainApp.PlayGame calls this at the start of every run.
    /// </summary>
    public void StartGame()
    {
        curWay = 1;
        nGotCoin = 0;
        Life = 3;
        GameLevel = 1;
        GameScore = 0;
        GameTime = 0;
        bGameOver = false;
        fTmCounter = 0;
        levelCount = 0;
        skillCount = 0;
        sprFrame.spriteName = "00001";

        transform.parent.FindChild("Anchor_top/Label - Coin").GetComponent<UILabel>().text = "X " + (nGotCoin);
    }

    public void SetAtlas(UIAtlas at)
    {
        sprFrame.atlas = at;
    }

    public void Pause(bool b)
    {
        if (b)
        {
            AnimationState state = transform.parent.FindChild("Road/line").animation["line"];
            state.speed = 0;
            audioSource.volume = 0;
        }
        else
        {
            AnimationState state = transform.parent.FindChild("Road/line").animation["line"];
            // Resumes at the level's base speed without the speed-skill bonus, and Update then
            // eases toward the full target.
            state.speed = 0.7f + GameLevel * 0.3f;
            audioSource.volume = 1;
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if (MainApp.instance.bPauseGame)
            return;

        int doFlash = 0;
        if (MainApp.instance.IsUsingJoker())
        {
            doFlash = (((int)(Time.realtimeSinceStartup * 4)) % 2);
        }

        if (!bGameOver)
        {
            AnimationState state = transform.parent.FindChild("Road/line").animation["line"];
            // Score grows with road speed: at level 1 the target speed is 1.0, which gives about
            // 12 points a second.
            float increasedScore = state.speed * Time.deltaTime * 12;
            
            // add score
            GameScore += increasedScore;

            // grant coin skill every 2,500 points
            if ((int)GameScore / 2500 - (int)(GameScore - increasedScore) / 2500 >= 1)
            {
                // Reached only on the frame whose gain crosses a multiple of 2500, e.g. 2499.8 to
                // 2500.3 gives 1 - 0 = 1; no charge is granted while the coin skill is already
                // running.
                if (!MainApp.instance.IsUsingCoin())
                    MainApp.instance.setSkillCoin();
            }

            // increase level
            levelCount += increasedScore;
            skillCount += increasedScore;

            // Level 1 needs over 200 points (about 17 s at speed 1.0) and level 2 over 400; after
            // level 3 the level drops back to 2, so from then on it alternates between 2 and 3.
            if (levelCount > GameLevel * 200)
            {
                GameLevel = (GameLevel == 3) ? 2 : (GameLevel + 1);
                levelCount = 0;
            }

            // increase game time
            GameTime += Time.deltaTime;

            int m = (int)GameTime / 60;
            int s = (int)GameTime - m * 60;

            if (fTmCounter > 0.3f)
            {
                string strTime = string.Format("{0:00}:{1:00}", m, s);
                lbGameTime.text = strTime;

                if (GameScore >= 1000)
                {
                    // Inserts a thousands comma: 12345 gives ts = 12 and tm = 345, and 1005 gives
                    // 1,005 because tm is padded to three digits.
                    int ts = (int)GameScore / 1000;
                    int tm = (int)GameScore % 1000;

                    strTime = string.Format("{0:0},{1:000}", ts, tm);
                }
                else
                    strTime = string.Empty + (int)GameScore;

                lbGameScore.text = "Score " + strTime;

                fTmCounter = 0;
            }
            else
                fTmCounter += Time.deltaTime;

            // update audiosource

            float deltaPitch = (1 + GameLevel) - audioSource.pitch;

            // Closes a fraction of the gap to 1 + GameLevel each frame and snaps once within 0.01,
            // e.g. at level 2 with pitch 1 and dt 0.02 it adds 0.08.
            if (Mathf.Abs(deltaPitch) > 0.01f)
                audioSource.pitch += deltaPitch * Time.deltaTime * 2;
            else
                audioSource.pitch = 1 + GameLevel;

            // Target road speed is 0.7 + 0.3 × GameLevel (1.0, 1.3 or 1.6), plus 1 while the speed
            // skill is active, and is approached the same way as pitch.
            float deltaSpeed = (MainApp.instance.IsUsingSpeed() ? 1f : 0f) + (0.7f + GameLevel * 0.3f) - state.speed;
            if (Mathf.Abs(deltaSpeed) > 0.01f)
                state.speed += deltaSpeed * Time.deltaTime * 2;
            else
                state.speed = (MainApp.instance.IsUsingSpeed() ? 1f : 0f) + (0.7f + GameLevel * 0.3f);

            Vector3 w = new Vector3(fWayPos[curWay], -540, 360);
            if (w != transform.localPosition)
            {
                Vector3 d = w - transform.localPosition;
                // Moves 600 units a second, so a one-lane shift of 180 units takes about 0.3 s;
                // the last step snaps to the lane so it cannot overshoot.
                float dp = Time.smoothDeltaTime * 600;
                if (d.magnitude > dp)
                    transform.localPosition += d.normalized * dp;
                else
                    transform.localPosition = w;

            }
        }
        else
        {
            // Cycles frames 00001 to 00015 at ten per second from the moment of the crash, e.g.
            // 0.35 s gives 1 + 3, which shows frame 00004.
            sprFrame.spriteName = string.Format("000{0:00}", 1 + (int)((Time.time - fTmGameOver) / 0.1f) % 15);
            sprFrame.MakePixelPerfect();

            AnimationState state = transform.parent.FindChild("Road/line").animation["line"];
            // Road slows by 0.8 × GameLevel per second, e.g. from 1.3 at level 2 in about 0.8 s.
            // On the frame it reaches 0, this opens the result screen, clears MainApp's gameOver
            // flag and deactivates this object, which ends further Update calls.
            if (state.speed > 0)
            {
                state.speed -= Time.deltaTime * 0.8f * GameLevel;
            }
            else
            {
                state.speed = 0;

                MainApp.instance.OpenResult();

                print ("result");
                MainApp.instance.gameOver = 0;
                gameObject.SetActive(false);                
            }

            if (audioSource.pitch > 0)
            {
                audioSource.pitch -= Time.deltaTime * GameLevel;
            }
            else
            {
                audioSource.pitch = 0;
            }
        }
	}

    private void OnButtonLeft(Object value)
    {
        curWay = (curWay > 0) ? (curWay - 1) : 0;
    }

    private void OnButtonRight(Object value)
    {
        curWay = (curWay < 3) ? (curWay + 1) : 3;
    }

    public void GotCoin()
    {
        nGotCoin++;

        // Every 100th coin grants an immortal charge, unless the joker window is already running.
        if(nGotCoin % 100 == 0)
        {
            if (!MainApp.instance.IsUsingJoker())      
                MainApp.instance.setSkillImmortal();
        }

        Instantiate(gmObjSFXGotCoin);

        transform.parent.FindChild("Anchor_top/Label - Coin").GetComponent<UILabel>().text = "X " + (nGotCoin);
    }

    /// <summary>
    /// Shows the second splash image after 0.1 s and holds it 0.5 s. It then fades the alpha to 0
    /// over about one second, hides the sprite and restores OrgCol for the next hit.
    /// </summary>
    IEnumerator WaitForSpashEffect()
    {
        yield return new WaitForSeconds(0.1f);
        transform.parent.FindChild("Sprite (efx_splash_01)").GetComponent<UISprite>().spriteName = "efx_splash_02";

        yield return new WaitForSeconds(0.5f);
        float alpha = transform.parent.FindChild("Sprite (efx_splash_01)").GetComponent<UISprite>().color.a;
        float t = 0;
        while (t < 1)
        {
            Color newColor = new Color(1f, 1f, 1f, Mathf.Lerp(alpha, 0f, t));
            transform.parent.FindChild("Sprite (efx_splash_01)").GetComponent<UISprite>().color = newColor;

            yield return null;
            t += Time.deltaTime;
        }
        transform.parent.FindChild("Sprite (efx_splash_01)").GetComponent<UISprite>().enabled = false;
        transform.parent.FindChild("Sprite (efx_splash_01)").GetComponent<UISprite>().color = OrgCol;
    }

    public void Damage()
    {
        // Ignores hits during the wind-down, so Life stops at 0.
        if (bGameOver)
            return;

        Life--;

        Instantiate(gmObjSFXDamage);

        UISprite splash = transform.parent.FindChild("Sprite (efx_splash_01)").GetComponent<UISprite>();
        splash.spriteName = "efx_splash_01";
        splash.enabled = true;
        // Runs on MainApp.instance, so the fade continues after this object deactivates at game
        // over.
        MainApp.instance.StartCoroutine(WaitForSpashEffect());

        // Shows icons 1..Life and hides the rest, e.g. Life 2 hides Sprite - Life03.
        for (int i = 3; i > 0; --i)
            transform.parent.FindChild("Anchor_top/Sprite - Life0" + i).gameObject.SetActive((i <= Life));

        if (Life <= 0)
        {
            print("Game Over");

            bGameOver = true;
            MainApp.instance.gameOver = 1;
            fTmGameOver = Time.time;

            sprFrame.gameObject.SetActive(true);
            transform.FindChild("car").gameObject.SetActive(false);
        }
        else
        {
            AnimationState state = transform.parent.FindChild("Road/line").animation["line"];
            // A surviving hit drops road speed to 0.3 and pitch to 1, and Update eases both back
            // to the level targets.
            state.speed = 0.3f;
            audioSource.pitch = 1;
        }
    }
}
