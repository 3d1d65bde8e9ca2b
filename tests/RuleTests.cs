/*
 * These tests push single rules to their edges and along their error paths, usually by writing car
 * or app fields directly (score, lives, coin count, game-over flag) or by calling handlers such as
 * Damage and SkillCoin, so that a boundary is reached in one frame instead of after minutes of
 * driving. Each test then reads the same labels, light scales, audio sources and road children
 * that the job tests use. The road checks use OnRoad, which filters the road line's direct
 * children by name prefix.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : Game
{
    /// <summary>
    /// Copies the matches with ToList, because Transform's enumerator walks the live child list and
    /// a later destroy or reparent would change it.
    /// </summary>
    static List<Transform> OnRoad(string name) { return Ground.transform.Cast<Transform>().Where(t => t.name.StartsWith(name)).ToList(); }

    [Fact]
    public void LaneStaysWithinZeroAndThree()
    {
        Run("press Easy", "press Button - Left", "press Button - Left");
        // Two lefts from lane 1 stop at lane 0, and four rights stop at lane 3, so presses past
        // either end are dropped.
        Assert.Equal(0, Car.curWay);
        Run("press Button - Right", "press Button - Right", "press Button - Right", "press Button - Right");
        Assert.Equal(3, Car.curWay);
    }

    [Fact]
    public void LevelRisesToThreeThenAlternatesAndScoreGetsAThousandsComma()
    {
        Run("press Easy");
        Ground.enabled = false;
        var levels = new List<int> { Car.GameLevel };
        for (int i = 0; i < 140; i++)
        {
            Run("wait 1");
            // Only changes are recorded, so the list holds the sequence of levels rather than one
            // entry per second.
            if (Car.GameLevel != levels.Last())
                levels.Add(Car.GameLevel);
            // Below 999 the label must show one to three plain digits; at 999 or more it needs one
            // digit, a comma and three digits, as in "Score 1,250".
            Assert.Matches(Car.GameScore < 999 ? "^Score [0-9]{1,3}$" : "^Score [0-9],[0-9]{3}$", Text("Label - Score"));
        }
        // The level climbs 1, 2, 3 and then goes back and forth between 2 and 3.
        Assert.Equal(new[] { 1, 2, 3, 2, 3 }, levels.Take(5));
    }

    [Fact]
    public void CoinChargeComesOnlyWhenCrossing2500OutsideTheCoinSkill()
    {
        Run("press Easy");
        Car.GameScore = 2400;
        Run("wait 0.5");
        // A score of 2400 plus half a second of driving stays below 2500, so no charge appears.
        Assert.Equal(Vector3.zero, App.objCoinLight.transform.localScale);
        Car.GameScore = 2499;
        // From 2499 one frame crosses 2500 and lights the charge, and the Shuffle press spends it
        // straight away, which starts the coin skill.
        Run("wait 0.1", "press Button - Shuffle");
        Car.GameScore = 4999;
        Run("wait 0.1");
        // Crossing 5000 while the coin skill runs must not light a new charge.
        Assert.Equal(Vector3.zero, App.objCoinLight.transform.localScale);
        Run("press Button - Shuffle");
        // So the second Shuffle can't leave the coin skill running with a lit charge.
        Assert.False(App.IsUsingCoin() && App.objCoinLight.transform.localScale.x > 0);
    }

    [Fact]
    public void EveryHundredthCoinGrantsImmortalityUnlessItRuns()
    {
        Run("press Easy");
        Car.nGotCoin = 98;
        Place(Ground.gmObjCoin, 1, 1);
        Run("wait 0.1");
        // A count of 98 plus one coin is 99, so the immortal light stays at zero.
        Assert.Equal(Vector3.zero, App.objImmotalLight.transform.localScale);
        Place(Ground.gmObjCoin, 1, 1);
        Run("wait 0.1");
        // The hundredth coin lights the immortal charge at scale 104, and Joker then spends it.
        Assert.Equal(104, App.objImmotalLight.transform.localScale.x);
        Run("press Button - Joker");
        Car.nGotCoin = 199;
        Place(Ground.gmObjCoin, 1, 1);
        Run("wait 0.1");
        // Coin number 200 arrives while the joker skill runs, so no new charge is given.
        Assert.Equal(Vector3.zero, App.objImmotalLight.transform.localScale);
    }

    [Fact]
    public void ImmortalCarPassesRocksForTwentySeconds()
    {
        // Sending setSkillImmortal gives the charge directly, and Joker spends it.
        Run("press Easy", "send JukeboxController setSkillImmortal", "press Button - Joker");
        Place(Ground.gmObjRock, 1, 1);
        // The rock prints "skill joker" instead of taking a life, and the skill is expected to
        // have ended after 20 s.
        Assert.Contains("skill joker", Run("wait 0.1"));
        Assert.Equal(3, Car.Life);
        Run("wait 20");
        Assert.False(App.IsUsingJoker());
    }

    [Fact]
    public void HitSplashShowsItsSecondFrameThenHidesWithItsColourBack()
    {
        Run("press Easy");
        Place(Ground.gmObjRock, 1, 1);
        Run("wait 0.03");
        var splash = App.gmObjPanelGame.transform.Find("Sprite (efx_splash_01)").GetComponent<UISprite>();
        Assert.True(splash.enabled);
        // At 0.03 s into the hit the splash shows its first frame; 0.1 s later it shows
        // efx_splash_02.
        Assert.Equal("efx_splash_01", splash.spriteName);
        Run("wait 0.1");
        Assert.Equal("efx_splash_02", splash.spriteName);
        Run("wait 1");
        // A second later its alpha is strictly between 0.01 and 0.99, which means it is fading.
        Assert.InRange(splash.color.a, 0.01f, 0.99f);
        Run("wait 0.6");
        Assert.False(splash.enabled);
        // By about 1.7 s it is hidden and its colour is set back to the car's OrgCol.
        Assert.Equal(Car.OrgCol, splash.color);
    }

    [Fact]
    public void HitsAfterGameOverAreIgnored()
    {
        Run("press Easy");
        Car.Life = 1;
        Car.Damage();
        Car.Damage();
        // With one life, the second Damage call after game over must leave Life at 0 rather than
        // -1.
        Assert.Equal(0, Car.Life);
        Assert.True(Car.bGameOver);
    }

    [Fact]
    public void WideScreenKeepsTheDesignHeight()
    {
        Scene.Build(768, 1024);
        // 768x1024 is wider than the 640x960 design, so the height stays 960 and the ratio is 960
        // / 1024 = 0.9375.
        Assert.Equal(960, Find("UI Root").GetComponent<UIRoot>().manualHeight);
        Assert.Equal(0.9375f, App.ResScrRatio);
        Assert.Equal(0.9375f, Find("UI Root").GetComponent<ScreenAspect>().ResScrRatio);
    }

    [Fact]
    public void HiddenScreenIsReusedWhileALeftDestroyedOneIsLoadedAnew()
    {
        var panel = App.gmObjPanelGame;
        var start = Find("GUI_Start");
        Run("press Easy", "press TerminateGame");
        // After TerminateGame the gameplay panel is kept in HiddenScreenList, while the start
        // screen is destroyed and a new one is created.
        Assert.Contains(ScreenFlowController.inst.HiddenScreenList, s => s.gameObject == panel);
        Assert.False(start);
        Assert.NotNull(Find("GUI_Start"));
        Run("press Easy");
        Assert.True(panel.activeInHierarchy);
        // Starting again reactivates that same hidden panel and empties the list.
        Assert.Empty(ScreenFlowController.inst.HiddenScreenList);
    }

    [Fact]
    public void QuitAppQuitsAndAnUnknownScreenKeepsTheCurrent()
    {
        var start = Find("GUI_Start");
        // An unknown screen name returns the current screen unchanged.
        Assert.Same(start, ScreenFlowController.inst.ChangeScreenTo("GUI_Nowhere", true));
        Run("press QuitApp");
        Assert.True(Engine.quit);
        // QuitApp sets Engine.quit, and the start screen stays alive.
        Assert.True(start);
    }

    [Fact]
    public void HighScoreIsKeptWhenNotBeaten()
    {
        PlayerPrefs.SetInt("HiScore", 99999);
        Run("press Easy");
        Car.Life = 1;
        Car.Damage();
        Run("wait 3");
        Assert.True(Shown("Panel - Result"));
        // 99999 is more than any score that 3 s can reach, so the saved value is kept after the
        // run ends.
        Assert.Equal(99999, PlayerPrefs.GetInt("HiScore"));
    }

    [Fact]
    public void ThemeSelectionSwapsAtlasAndMusicByPath()
    {
        Run("press Easy", "press Button - Theme");
        var juke = App.GetComponent<JukeboxController>();
        var theme = Find("Checkbox - Theme3").GetComponent<ThemeSelection>();
        // OnActivate true on Theme3 prints a line containing Zombie and swaps in both the zombie
        // atlas and the zombie music.
        Assert.Contains("Zombie", Run("send \"Checkbox - Theme3\" OnActivate true"));
        Assert.Equal(("Zombie_Atlas", true, false), (theme.RefAtlas.replacement.name, juke.BGM_Zombies.isPlaying, juke.BGM.isPlaying));
        Run("send \"Checkbox - Theme2\" OnActivate false");
        // OnActivate false changes nothing.
        Assert.Equal("Zombie_Atlas", theme.RefAtlas.replacement.name);
        Run("send \"Checkbox - Theme2\" OnActivate true");
        Assert.True(juke.BGM_Girl.isPlaying && !juke.BGM_Zombies.isPlaying);
        Run("send \"Checkbox - Theme1\" OnActivate true");
        Assert.True(juke.BGM.isPlaying && !juke.BGM_Girl.isPlaying);
        theme.ThemeAtlas = "Theme04/Texture/Robot_Atlas";
        Run("send \"Checkbox - Theme2\" OnActivate true");
        // Once Theme3 is pointed at the Robot path, activating it prints ">.<" and leaves the Girl
        // atlas in place, while the music still changes, to BGM and not to the zombie track.
        Assert.Contains(">.<", Run("send \"Checkbox - Theme3\" OnActivate true"));
        Assert.Equal("Girl_Atlas", theme.RefAtlas.replacement.name);
        Assert.True(juke.BGM.isPlaying && !juke.BGM_Girl.isPlaying);
    }

    [Fact]
    public void MenuChoicesAreIgnoredOutsideARun()
    {
        // Outside a run, menu choices print nothing and don't bring the gameplay panel back.
        Assert.DoesNotContain("Terminate", Run("send JukeboxController OnSelectionChangeEnd Terminate"));
        Run("press Easy", "press TerminateGame");
        Assert.DoesNotContain("Replay", Run("send JukeboxController OnSelectionChangeEnd \"Replay again\""));
        Assert.False(Shown("Panel - GamePlay"));
    }

    [Fact]
    public void SkillsWithoutAChargeDoNothing()
    {
        Run("press Easy", "press Button - Shuffle", "press Button - Joker", "press Button - Hints");
        // Without charges none of the three skills starts, and the speed texture stays hidden.
        Assert.False(App.IsUsingCoin() || App.IsUsingJoker() || App.IsUsingSpeed());
        Assert.False(Find("Car_Speed").GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void SpeedChargeBoostsTheRoadForTenSeconds()
    {
        Run("press Easy", "send JukeboxController setSkillSpeed");
        // Sending setSkillSpeed lights the speed charge at scale 104, and Hints spends it.
        Assert.Equal(104, App.objSpeedLight.transform.localScale.x);
        Run("press Button - Hints", "wait 5");
        Assert.Contains("Car_Speed: texture", Run("show"));
        // Halfway through the boost the road runs at 2 to one decimal place; after 10.1 s the
        // speed texture is hidden.
        Assert.Equal(2f, Road.speed, 1);
        Run("wait 5.1");
        Assert.False(Find("Car_Speed").GetComponent<MeshRenderer>().enabled);
        Run("wait 5");
        // Five seconds later the road is back to 0.7 + 0.3 × level, which is 1.3 at level 2.
        Assert.Equal(0.7f + 0.3f * Car.GameLevel, Road.speed, 1);
    }

    [Fact]
    public void CancelledQuitResumesOnlyItsOwnPause()
    {
        // The skill checkbox is pressed twice, opening and closing the panel, so the quit is asked
        // from an unpaused run that Cancel must resume.
        Run("press Easy", "press Checkbox - Skill", "press Checkbox - Skill", "press Button - Quit", "press Button - Cancel");
        Assert.False(Shown("Panel - Confirm") || App.bPauseGame);
        Assert.True(Shown("Panel - GamePlay"));
        // Asked from the open menu, the game stays paused until the menu closes.
        Run("press Checkbox - Menu", "press Button - Quit", "press Button - Cancel");
        Assert.True(App.menuBtn && App.bPauseGame);
        Run("press Checkbox - Menu");
        Assert.False(App.menuBtn || App.bPauseGame);
    }

    [Fact]
    public void RoadLoopMovesObjectsAheadBackALapAndDropsPassedOnes()
    {
        Run("press Easy");
        var ahead = Place(Ground.gmObjRock, 0, 1);
        var passed = Place(Ground.gmObjRock, 3, 1);
        ahead.transform.localPosition = new Vector3(-280, 16000);
        passed.transform.localPosition = new Vector3(280, 14000);
        Run("send line OnGroundLoop");
        // The rock ahead at y 16000 comes back one lap of 15000 to 1000, while the rock that was
        // passed at 14000 is destroyed.
        Assert.Equal(1000, ahead.transform.localPosition.y);
        Assert.False(passed);
        Car.bGameOver = true;
        int count = Ground.transform.childCount;
        Run("send line OnGroundLoop");
        // Once bGameOver is set, a loop leaves the road's child count unchanged.
        Assert.Equal(count, Ground.transform.childCount);
    }

    [Fact]
    public void SkillCoinLeavesObjectsOutsideTheRoadBand()
    {
        Run("press Easy");
        var inside = Place(Ground.gmObjRock, 3, 9);
        var outside = Place(Ground.gmObjRock, 3, 9);
        // The second rock is moved 300 to the right of lane 3, so SkillCoin must destroy only the
        // first one.
        outside.transform.localPosition += new Vector3(300, 0);
        Ground.SkillCoin();
        Run("wait 0.1");
        Assert.False(inside);
        Assert.True(outside);
        // The first rock's four coins are expected 600 apart in y, at offsets 0, 600, 1200 and
        // 1800 from the first coin.
        Assert.Equal(new[] { 0f, 600, 1200, 1800 }, OnRoad("GmObj-Coin").Select(t => t.localPosition.y - OnRoad("GmObj-Coin")[0].localPosition.y));
    }
}
