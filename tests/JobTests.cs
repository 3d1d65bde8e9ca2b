/*
 * The tests drive the example only through Run's typed commands (press, wait, send, show), then
 * read labels, sprite names, audio sources and the MainApp and CarRace singletons to judge one
 * job's outcome. Because Game's constructor rebuilds the scene for every test and parallel runs
 * are turned off, one test's saved high score or spawned objects never reach another. Place drops
 * prefab copies straight into the car's depth band, so a hit or a coin can be timed to the next
 * frame instead of waiting for the road to spawn one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One short test a job of ../shared/JOBS.md, through the example's scene and commands.
public class JobTests : Game
{
    [Fact]
    public void AnimatedTextureStepsThroughFramesWithTime()
    {
        // The scene's first frame and the press make 2 frames; 6 more are 0.267 s, at 10 fps frame
        // 2 of 3; 3 more are 0.367 s, frame 3 wrapped to 0.
        Run("press Easy", "wait 0.2");
        // Index 2 of three frames is speed_03; the next check expects speed_01, which shows the
        // frame index wrapped to 0 rather than stopping at the last frame.
        Assert.Equal("speed_03", Find("Car_Speed").GetComponent<Renderer>().material.mainTexture.name);
        Run("wait 0.1");
        Assert.Equal("speed_01", Find("Car_Speed").GetComponent<Renderer>().material.mainTexture.name);
    }

    [Fact]
    public void TallScreenRaisesTheUIRootHeight()
    {
        // This replaces the 640x960 scene that the base constructor built, so everything below
        // reads the taller layout.
        Scene.Build(640, 1136);
        Assert.Contains("screen 640x1136, UI Root height 1136", Run("show"));
        // The test expects the new height to be copied into the Anchor's local z as well as into
        // the UI Root, with both ratios at 1, unlike the 768x1024 case in RuleTests, where the
        // height stays 960.
        Assert.Equal(1136, Find("Anchor").transform.localPosition.z);
        Assert.Equal(1f, Find("UI Root").GetComponent<ScreenAspect>().ResScrRatio);
        Assert.Equal(1f, App.ResScrRatio);
    }

    [Fact]
    public void StartScreenShowsTheSavedHighScore()
    {
        // The temporary PlayerPrefs file starts empty, so there is no HiScore key and GetInt falls
        // back to its default of 0.
        Assert.Equal("0", Text("GUI_Start/Label Score"));
        PlayerPrefs.SetInt("HiScore", 4321);
        // The label only picks up the stored 4321 after a rebuild, because the start screen is
        // read when the scene is created.
        Scene.Build(640, 960);
        Assert.Equal("4321", Text("GUI_Start/Label Score"));
        // GameObject.Find skips inactive objects, so Shown is false whether the gameplay panel is
        // hidden or absent.
        Assert.False(Shown("Panel - GamePlay"));
    }

    [Fact]
    public void StartButtonChangesScreenAndSetsTheLevel()
    {
        // The reference is taken before the press so that its destruction can be tested
        // afterwards: Object's bool conversion turns false once the object is destroyed, even
        // though the variable still holds it.
        var start = Find("GUI_Start");
        var output = Run("press Normal");
        Assert.Contains("Play Sound: CLICK", output);
        Assert.False(start);
        Assert.True(Shown("Panel - GamePlay"));
        // The Normal button maps to level 2, both in the screen flow's static AILevel and in
        // MainApp.gameLevel.
        Assert.Equal(2, ScreenFlowController.AILevel);
        Assert.Equal(2, App.gameLevel);
    }

    [Fact]
    public void RunStartsWithThemeLivesAndLaneReset()
    {
        Run("press Hard");
        // Assert.Same requires the very atlas instance in ThemeCard[0], not just an equal one.
        Assert.Same(App.ThemeCard[0], Find("Sprite (ground)").GetComponent<UISprite>().atlas);
        Assert.True(Shown("Panel - GamePlayMenu") && Shown("Panel - GamePlaySkill"));
        // A zero scale on the coin light means no coin charge is shown when the run starts.
        Assert.Equal(Vector3.zero, App.objCoinLight.transform.localScale);
        Assert.True(Find("JukeboxController/BGM").GetComponent<AudioSource>().isPlaying);
        // A single tuple compares all four starting values: 3 lives, lane 1, a score of 0 and the
        // coin label "X 0".
        Assert.Equal((3, 1, 0, "X 0"), (Car.Life, Car.curWay, (int)Car.GameScore, Text("Label - Coin")));
        // A rock that the last run left ahead of the loop point is moved into the car's band and
        // destroyed before the new run's first frame.
        Place(Ground.gmObjRock, 1, 16);
        // The quoted text reaches the replay handler as one string argument through SendMessage,
        // and the 0.1 s wait gives the new run its first frame, so the rock placed at depth 16
        // (local y 16000 less the line's own y) has no chance to hit the car.
        Run("send JukeboxController OnSelectionChangeEnd \"Replay again\"", "wait 0.1");
        Assert.Equal(3, Car.Life);
    }

    [Fact]
    public void DrivingScoresTimesLevelsAndChangesLane()
    {
        // After 20 s on Easy the test expects a score in the 200s, a timer of 00:19 and level 2.
        Run("press Easy", "wait 20");
        Assert.Matches("^Score 2[0-9][0-9]$", Text("Label - Score"));
        Assert.Equal("00:19", Text("Label - Time"));
        Assert.Equal(2, Car.GameLevel);
        // The precision argument of 1 compares the pitch to 3 rounded to one decimal place.
        Assert.Equal(3, Car.transform.GetComponent<AudioSource>().pitch, 1);
        Run("press Button - Right", "press Button - Right", "wait 1");
        // Two presses from lane 1 reach lane 3, and after a further second of movement the car is
        // expected at x 280.
        Assert.Equal(280f, Car.transform.localPosition.x);
    }

    [Fact]
    public void RoadLoopSpawnsObjectsThatReachTheCar()
    {
        Run("press Hard", "wait 9");
        // Spawned objects are recognised by the GmObj in their names; none may be on the road in
        // the first 9 s of a Hard run.
        Assert.DoesNotContain(Ground.transform.Cast<Transform>(), t => t.name.Contains("GmObj"));
        Run("wait 1.2");
        var spawned = Ground.transform.Cast<Transform>().Where(t => t.name.Contains("GmObj")).ToList();
        // At least one spawned object must sit outside x ±580, and at least one must be a rock or
        // a coin.
        Assert.Contains(spawned, t => t.localPosition.x < -580 || t.localPosition.x > 580);
        Assert.Contains(spawned, t => t.name.StartsWith("GmObj-Rock") || t.name.StartsWith("GmObj-Coin"));
        Run("wait 40");
        // The 40 s that follow must bring either a hit or a coin, which proves that spawned
        // objects reach the car's band.
        Assert.True(Car.Life < 3 || Car.nGotCoin > 0);
    }

    [Fact]
    public void CoinInTheCarsLaneIsCounted()
    {
        Run("press Easy");
        // The first coin is in the car's lane 1 and the second is in lane 2 at the same depth, so
        // a count of exactly one shows that only the car's lane is collected.
        Place(Ground.gmObjCoin, 1, 1);
        Place(Ground.gmObjCoin, 2, 1);
        var output = Run("wait 0.1");
        Assert.Equal("X 1", Text("Label - Coin"));
        // PlayOneShot prints the "once" line, so the coin sound is checked through the console
        // output that Run captured.
        Assert.Contains("[sound] once coin", output);
    }

    [Fact]
    public void ThirdHitEndsTheRunWithCrashFramesAndResult()
    {
        Run("press Easy", "wait 1");
        Place(Ground.gmObjRock, 1, 1);
        // A rock at depth 1 is already inside the 0.6 to 3.5 band, so one 0.1 s frame is enough
        // for the hit and its crash sound.
        Assert.Contains("[sound] once crash", Run("wait 0.1"));
        Assert.False(Shown("Sprite - Life03"));
        // The first hit also takes the third life sprite away and drops the road animation to
        // between 0.3 and 0.5 of its speed.
        Assert.InRange(Road.speed, 0.3f, 0.5f);
        Place(Ground.gmObjRock, 1, 1);
        // Rocks at depths 1 and 2 give the second and third hits within the 0.3 s that follows,
        // and the third hit ends the run.
        Place(Ground.gmObjRock, 1, 2);
        Run("wait 0.3");
        // The pattern accepts the crash frames 00001 to 00015, but not 00000 or anything past
        // 00015.
        Assert.Matches("^000(0[1-9]|1[0-5])$", SpriteName("frame"));
        Assert.False(Shown("Car/car"));
        Assert.Equal(1, App.gameOver);
        Run("wait 2");
        // The result label is the title, a colour tag and the integer score; the same score is
        // saved, because the fresh file held no HiScore.
        Assert.Equal("SCORE  [008000]" + (int)Car.GameScore, Text("Panel - Result/Label Score"));
        Assert.Equal("COIN  [fff000]0", Text("Panel - Result/Label Coin"));
        Assert.Equal((int)Car.GameScore, PlayerPrefs.GetInt("HiScore"));
        Assert.False(Find("Sprite (efx_splash_01)").GetComponent<UISprite>().enabled);
        // A second, better run starts from the first frame and saves its score too.
        Run("press Button - Close Result", "press Easy");
        // Starting again resets the crash sprite to 00001 rather than leaving it on the last frame
        // it reached.
        Assert.Equal("00001", SpriteName("frame"));
        Run("wait 3");
        // With Life set to 1 and more than 3 s driven, a single rock ends this run after it has
        // lasted longer than the first, so its higher score must overwrite the saved one.
        Car.Life = 1;
        Place(Ground.gmObjRock, 1, 1);
        Run("wait 3");
        Assert.Equal((int)Car.GameScore, PlayerPrefs.GetInt("HiScore"));
    }

    [Fact]
    public void CoinChargeShufflesRocksIntoCoins()
    {
        Run("press Easy");
        Car.GameScore = 2499;
        Run("wait 0.1");
        // The score of 2499 plus one frame of scoring crosses 2500, and the coin charge light is
        // expected to grow to scale 104.
        Assert.Equal(104, App.objCoinLight.transform.localScale.x);
        // Two rocks side by side in the list, shuffled from the skill panel, which pauses.
        var rock = Place(Ground.gmObjRock, 3, 8);
        var next = Place(Ground.gmObjRock, 2, 8);
        Run("press Checkbox - Skill", "press Button - Shuffle");
        Assert.False(rock || next);
        // Eight coins replace the two rocks, four for each; RuleTests checks that each four are
        // laid 600 apart.
        Assert.Equal(8, Ground.transform.Cast<Transform>().Count(t => t.name.StartsWith("GmObj-Coin")));
        Assert.Equal(Vector3.zero, App.objCoinLight.transform.localScale);
        Assert.True(App.IsUsingCoin());
        Run("wait 10");
        // The coin skill is running right after the shuffle and has ended within the next 10 s.
        Assert.False(App.IsUsingCoin());
    }

    [Fact]
    public void SkillPanelPausesAndDisablesTheButtonsUntilClosed()
    {
        Run("press Easy", "press Checkbox - Skill");
        Assert.True(App.skillBtn && App.bPauseGame);
        // The open skill panel pauses the game and greys out the menu checkbox.
        Assert.False(Find("Checkbox - Menu").GetComponent<UIButton>().isEnabled);
        // Sending menuBtnActive directly switches from the skill panel to the menu, and the test
        // expects the pause to stay on through the switch.
        Run("send JukeboxController menuBtnActive");
        Assert.True(!App.skillBtn && App.menuBtn && App.bPauseGame);
        Run("press Checkbox - Menu");
        Assert.False(App.menuBtn || App.bPauseGame);
        // Closing the menu lifts the pause and enables the skill checkbox again.
        Assert.True(Find("Checkbox - Skill").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void ConfirmedQuitEndsTheRun()
    {
        Run("press Easy", "press Checkbox - Menu", "press Button - Quit");
        // The quit button only opens a confirmation panel, whose label mentions Quit, and the game
        // stays paused while it is open.
        Assert.Contains("Quit", Text("Panel - Confirm/Label"));
        Assert.True(App.bPauseGame);
        Run("press Button - OK");
        // OK removes the confirm and gameplay panels, lifts the pause and brings back the start
        // screen.
        Assert.False(Shown("Panel - Confirm") || Shown("Panel - GamePlay") || App.bPauseGame);
        Assert.True(Shown("GUI_Start"));
    }

    [Fact]
    public void MenuChoicesReplayAndOpenOptions()
    {
        Run("press Easy", "wait 2", "send JukeboxController OnSelectionChangeEnd \"Replay again\"");
        // After 2 s of driving, the replay choice must bring the score back below 1.
        Assert.True(Car.GameScore < 1);
        Run("send JukeboxController OnSelectionChangeEnd Option");
        // The Option choice opens the theme panel, and Terminate returns to the start screen.
        Assert.True(Shown("Panel - Theme"));
        Run("send JukeboxController OnSelectionChangeEnd Terminate");
        Assert.True(Shown("GUI_Start"));
    }

    [Fact]
    public void ThemeChangesMusicBackgroundAndAtlases()
    {
        Run("press Easy", "press Button - Theme", "press Checkbox - Theme2");
        // RefAtlas.replacement is the atlas that the theme has swapped in, so its name tells which
        // theme is active.
        Assert.Equal("Girl_Atlas", Find("Checkbox - Theme2").GetComponent<ThemeSelection>().RefAtlas.replacement.name);
        Assert.True(Find("BGM_Girl").GetComponent<AudioSource>().isPlaying);
        Assert.False(Find("BGM").GetComponent<AudioSource>().isPlaying);
        // The menu background keeps its object name and shows the second theme's sprite.
        Assert.Equal("car race_menuBG2", SpriteName("Sprite (car race_menuBG1)"));
        Run("press Button - Close Theme", "press TerminateGame", "wait 0.1", "press Easy");
        // The road sprite in the next run takes ThemeCard[1], so the chosen theme survives ending
        // the game and starting again.
        Assert.Same(App.ThemeCard[1], Find("Sprite (roadBG)").GetComponent<UISprite>().atlas);
        // A replay keeps the theme's music alone.
        Run("send JukeboxController OnSelectionChangeEnd \"Replay again\"");
        Assert.True(Find("BGM_Girl").GetComponent<AudioSource>().isPlaying);
        Assert.False(Find("BGM").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void StatusPanelPausesWhileOpen()
    {
        Run("press Easy", "press Button - Status");
        // The status panel pauses the game while it is open, and closing it lifts the pause.
        Assert.True(Shown("Panel - Status") && App.bPauseGame);
        Run("press Button - Close Status");
        Assert.False(Shown("Panel - Status") || App.bPauseGame);
    }

    [Fact]
    public void ClosingTheResultReturnsToANewStartScreen()
    {
        Run("press Easy", "wait 3");
        Car.Life = 1;
        Place(Ground.gmObjRock, 1, 1);
        // Closing the result and waiting one frame leads to a start screen created anew, whose
        // score label shows this run's score.
        Run("wait 3", "press Button - Close Result", "wait 0.1");
        Assert.False(Shown("Panel - Result") || Shown("Panel - GamePlay"));
        Assert.Equal(((int)Car.GameScore).ToString(), Text("GUI_Start/Label Score"));
        // The default BGM plays again once the start screen is back.
        Assert.True(Find("BGM").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AppPauseSwapsInThePausePanelAndBack()
    {
        // OnApplicationPause is sent as a message while the skill panel is open, so the test can
        // check which panels it replaces.
        Run("press Easy", "press Checkbox - Skill", "send JukeboxController OnApplicationPause");
        Assert.True(Shown("Panel - Pause") && App.bPauseGame);
        // The pause panel hides both the gameplay and the skill panels.
        Assert.False(Shown("Panel - GamePlay") || Shown("Panel - GamePlaySkill"));
        Run("press Button - Return");
        Assert.False(Shown("Panel - Pause"));
        // Return restores both panels but keeps the game paused, because the skill panel that is
        // still open holds its own pause.
        Assert.True(Shown("Panel - GamePlay") && Shown("Panel - GamePlaySkill") && App.bPauseGame);
    }

    [Fact]
    public void PauseStopsTheRoadAndMutesTheCar()
    {
        Run("press Normal", "wait 1", "press Button - Status");
        var engine = Car.GetComponent<AudioSource>();
        // Opening the status panel sets the road animation speed and the engine volume both to 0.
        Assert.Equal((0f, 0f), (Road.speed, engine.volume));
        float score = Car.GameScore;
        Run("wait 1");
        // Exact equality shows that no score is added during a paused second.
        Assert.Equal(score, Car.GameScore);
        Run("press Button - Close Status");
        // Closing the status panel brings both the road speed and the engine volume back to 1.
        Assert.Equal((1f, 1f), (Road.speed, engine.volume));
    }

    [Fact]
    public void CustomBackgroundShowsAndHides()
    {
        Run("press Easy", "send JukeboxController OnSelectionChangeCustomizeBackground bg_sky");
        // The background choice is sent as a sprite name; None hides the custom background object
        // altogether.
        Assert.Equal("bg_sky", Find("Customize (background)").GetComponent<UISlicedSprite>().spriteName);
        Run("send JukeboxController OnSelectionChangeCustomizeBackground None");
        Assert.False(Shown("Customize (background)"));
    }

    [Fact]
    public void MusicStopsWhileTheGameIsOver()
    {
        Run("press Easy");
        // The show command lists every playing sound, and BGM is playing bgm_boy at the start of
        // the run.
        Assert.Contains("BGM: sound bgm_boy", Run("show"));
        Car.Life = 1;
        Place(Ground.gmObjRock, 1, 1);
        // A rock that hits with one life left ends the run. AudioSource.Stop prints only for a
        // source that was playing, so this line proves that BGM was on until the game ended.
        Assert.Contains("[sound] stop bgm_boy on BGM", Run("wait 0.2"));
        Assert.DoesNotContain("sound bgm_", Run("show"));
    }

    [Fact]
    public void SoundEffectPlaysOnceThenGoes()
    {
        Run("press Easy");
        Place(Ground.gmObjRock, 1, 1);
        var output = Run("wait 0.5");
        // Exactly one line over 0.5 s shows the crash sound is started once per hit, not on every
        // frame that the rock stays in the band.
        Assert.Single(output.Split('\n'), l => l.StartsWith("[sound] once crash on JukeboxController"));
        Assert.True(Shown("SFX - Damage(Clone)"));
        Run("wait 0.6");
        // The damage effect's clone exists after 0.5 s and is gone by 1.1 s.
        Assert.False(Shown("SFX - Damage(Clone)"));
    }

    [Fact]
    public void EndingTheRunClearsItsState()
    {
        Run("press Easy", "wait 2");
        // fTimeGame follows run time, about 2 after 2 s, and it must not move during the 2 s
        // paused behind the status panel.
        Assert.InRange(App.fTimeGame, 1.9f, 2.1f);
        Run("press Button - Status", "wait 2");
        Assert.InRange(App.fTimeGame, 1.9f, 2.1f);
        Run("press Button - Close Status", "send JukeboxController GameDone");
        // Sending GameDone directly resets the run time to 0 and goes back to the start screen
        // without the gameplay panels.
        Assert.Equal(0, App.fTimeGame);
        Assert.True(Shown("GUI_Start"));
        Assert.False(Shown("Panel - GamePlay") || Shown("Panel - GamePlaySkill"));
    }

    [Fact]
    public void LevelLoadKeepsOnlyTheController()
    {
        // A level load swaps the scene only at the end of the next frame, which is why a wait
        // follows the send; afterwards only the camera and the controller are left, with the UI
        // Root gone.
        Run("send JukeboxController LoadScreen Blank", "wait 0.1");
        Assert.True(Shown("Main Camera") && Shown("JukeboxController"));
        Assert.False(Shown("UI Root"));
    }

    [Fact]
    public void TrophyButtonPrintsItsName()
    {
        // The trailing newline checks that the button's name is printed as a whole line.
        Assert.Contains("Button - Trophy\n", Run("press Button - Trophy"));
    }
}
