// The start: does Unity's part for the game's scripts and no more. It builds the scene that Unity
// would load, with the names that the code looks up, registers the Resources and prefabs (art and
// sound are blank named placeholders), wires the buttons as the scene's NGUI scripts would, and
// runs the frame loop on the commands wait, press, send and show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The scene's click wiring that no NGUI message says: showing a panel, changing the screen.
public class SceneClick : MonoBehaviour
{
    /// <summary>
    /// Must be set before the object is clicked, because OnClick invokes it without a null check.
    /// </summary>
    public Action act;

    /// <summary>
    /// Reached through the OnClick message that Press sends last, after both OnPress messages.
    /// </summary>
    void OnClick() { act(); }
}

public static class Scene
{
    /// <summary>
    /// Parents the object before setting its active flag. Panels built here with active false are
    /// skipped with all their children by Show until something activates them.
    /// </summary>
    static GameObject Add(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static UISprite Sprite(Transform parent, string name, string sprite)
    {
        // The sprite name is the only art; Show prints it as "name: sprite spriteName".
        var s = Add(parent, name).AddComponent<UISprite>();
        s.spriteName = sprite;
        return s;
    }

    static UILabel Label(Transform parent, string name, string text)
    {
        var l = Add(parent, name).AddComponent<UILabel>();
        l.text = text;
        return l;
    }

    // A button whose click sends the function to the target, as UIButtonMessage does, then acts.
    static GameObject Button(Transform parent, string name, GameObject target, string function, Action act = null)
    {
        var go = Add(parent, name);
        go.AddComponent<UIButton>();
        // A null GameObject tests false here, so the theme checkboxes and QuitApp, which pass
        // null, get no UIButtonMessage and react only through SceneClick.
        if (target)
        {
            var m = go.AddComponent<UIButtonMessage>();
            m.target = target;
            m.functionName = function;
        }
        // The extra action lives on its own SceneClick component, so one click both sends the
        // function to the target and runs the action.
        if (act != null)
            go.AddComponent<SceneClick>().act = act;
        return go;
    }

    static GameObject Prefab(string name, string sprite)
    {
        // Engine.Asset then removes this object from the scene and marks it an asset. It is never
        // woken, updated or shown; only copies made through Instantiate take part.
        var go = new GameObject(name);
        go.AddComponent<UISprite>().spriteName = sprite;
        return Engine.Asset(go);
    }

    static GameObject Sound(string name, string clip, float length)
    {
        var go = new GameObject(name);
        // The clip is only a name and a length in seconds: 0.5 for the coin, 1 for the crash.
        go.AddComponent<SoundFX>().audioClip = new AudioClip(clip, length);
        return Engine.Asset(go);
    }

    static AudioSource Track(Transform parent, string name, string clip)
    {
        var s = Add(parent, name).AddComponent<AudioSource>();
        // Every background track gets a 60-second clip.
        s.clip = new AudioClip(clip, 60);
        return s;
    }

    static UIAtlas Atlas(string path)
    {
        // The object is named after the last path segment, so "Theme02/Texture/Girl_Atlas" gives
        // "Girl_Atlas". The full path is the Resources key that ThemeSelection.ThemeAtlas is given
        // below.
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        var atlas = go.AddComponent<UIAtlas>();
        Resources.Add(path, go);
        return atlas;
    }

    public static void Build(int width, int height)
    {
        // Reset empties the scene, levels, routines and Resources first, so a second Build starts
        // from nothing.
        Engine.Reset();
        Screen.SetResolution(width, height, false);
        // When "Blank" loads, Engine.Step destroys every root object not marked keep and then runs
        // this, leaving only a Main Camera.
        Engine.levels["Blank"] = () => new GameObject("Main Camera");

        string[] themes = { "Theme01/Texture/Boy_Atlas", "Theme02/Texture/Girl_Atlas", "Theme03/Texture/Zombie_Atlas" };
        var atlases = themes.Select(Atlas).ToArray();
        // The reference atlas is an asset outside the scene; its replacement starts as the first
        // theme's atlas and is handed to each theme checkbox below.
        var refAtlas = Engine.Asset(new GameObject("Ref_Atlas")).AddComponent<UIAtlas>();
        refAtlas.replacement = atlases[0];

        var app = new GameObject("JukeboxController");
        var root = new GameObject("UI Root");
        // 960 matches the default screen height of 960 that Program passes when no size is given.
        root.AddComponent<UIRoot>().manualHeight = 960;
        root.AddComponent<ScreenAspect>();
        // Every panel hangs under this Anchor, which also becomes the flow controller's HangingUI.
        var anchor = Add(Add(root.transform, "Camera").transform, "Anchor").transform;
        var menuBG = Add(anchor, "Panel - main").transform;
        Sprite(menuBG, "Sprite (car race_menuBG1)", "car race_menuBG1");
        Button(menuBG, "Button - Trophy", app, "CheckYourTrophy");

        // The game panel, a screen that ScreenFlowController keeps hidden for reuse.
        var panel = Add(anchor, "Panel - GamePlay");
        var p = panel.transform;
        var gameScreen = panel.AddComponent<ScreenController>();
        // Must equal the ScreenName that the Easy, Normal and Hard buttons register below, or
        // those buttons name no known screen.
        gameScreen.ScreenName = "GamePlay";
        var carGo = Add(p, "Car");
        // The car starts at the x held in CarRace.fWayPos[1]; Show prints this x for the object
        // carrying CarRace.
        carGo.transform.localPosition = new Vector3(CarRace.fWayPos[1], -540, 360);
        var engine = carGo.AddComponent<AudioSource>();
        engine.clip = new AudioClip("engine", 2);
        // Playing from the start, so Show lists the engine sound whenever the game panel is
        // active.
        engine.Play();
        var car = carGo.AddComponent<CarRace>();
        Sprite(carGo.transform, "frame", "00001");
        Sprite(carGo.transform, "car", "car_shadow");
        car.gmObjSFXGotCoin = Sound("SFX - Coin", "coin", 0.5f);
        car.gmObjSFXDamage = Sound("SFX - Damage", "crash", 1);
        car.OrgCol = Color.white;

        // The road runs into the screen: its y is world z, and the line's clip carries the objects
        // on it 15,000 units toward the car every 10 s at speed 1.
        var road = Add(p, "Road").transform;
        road.localRotation = Quaternion.Euler(90, 0, 0);
        // With scale 0.001, the clip's 15,000-unit run moves objects 15 units in the panel's
        // space.
        road.localScale = Vector3.one * 0.001f;
        var line = Add(road, "line");
        var clip = new AnimationClip { length = 10, to = new Vector3(0, -15000, 0) };
        clip.events.Add("OnGroundLoop");
        line.AddComponent<Animation>().AddClip(clip, "line");
        var ground = line.AddComponent<GroundObjectControl>();
        ground.gmObjCoin = Prefab("GmObj-Coin", "coin");
        ground.gmObjRock = Prefab("GmObj-Rock", "rock");
        // The index gives the names GmObj01, GmObj02 and GmObj03 for the tree, bush and sign
        // sprites.
        ground.lstGroundObj.AddRange(new[] { "tree", "bush", "sign" }.Select((s, i) => Prefab("GmObj0" + (i + 1), s)));
        // Three RoadLine objects, each with a Left and a Right sliced sprite. Show prints their
        // identical lines once with "(x3)".
        for (int i = 1; i <= 3; i++)
        {
            var roadLine = Add(line.transform, "RoadLine" + i).transform;
            Add(roadLine, "Left").AddComponent<UISlicedSprite>().spriteName = "roadline";
            Add(roadLine, "Right").AddComponent<UISlicedSprite>().spriteName = "roadline";
        }
        Sprite(p, "Sprite (ground)", "ground");
        Sprite(p, "Sprite (roadBG)", "roadBG");
        // Disabled, so Show omits the splash until a script enables the sprite.
        Sprite(p, "Sprite (efx_splash_01)", "efx_splash_01").enabled = false;
        var speed = Add(p, "Car_Speed");
        // Show lists a texture only for an enabled renderer, so the speed effect stays out of the
        // listing while this is disabled.
        speed.AddComponent<MeshRenderer>().enabled = false;
        speed.AddComponent<AnimateTexture>().frames = new[] { new Texture("speed_01"), new Texture("speed_02"), new Texture("speed_03") };
        // The Customize background starts inactive inside an active Window.
        Add(Add(p, "Window").transform, "Customize (background)", false).AddComponent<UISlicedSprite>();
        var top = Add(p, "Anchor_top").transform;
        Label(top, "Label - Coin", "X 0");
        // Only the score and time labels are handed to the car; the coin label is merely named.
        car.lbGameScore = Label(top, "Label - Score", "Score 0");
        car.lbGameTime = Label(top, "Label - Time", "00:00");
        for (int i = 1; i <= 3; i++)
            Sprite(top, "Sprite - Life0" + i, "life");
        Button(p, "Checkbox - Option", app, "OpenTheme");
        // The lambda reads ScreenFlowController.inst at click time, after the controller created
        // further down exists.
        Button(p, "TerminateGame", app, "EndGame", () => ScreenFlowController.inst.ChangeScreenTo("GUI_Start", false));
        // These target the car object, so the messages reach the car's components, not the app.
        Button(p, "Button - Left", carGo, "OnButtonLeft");
        Button(p, "Button - Right", carGo, "OnButtonRight");

        // The menu, skill, confirm, theme, status, result and pause panels all start inactive.
        var menu = Add(anchor, "Panel - GamePlayMenu", false).transform;
        Button(menu, "Checkbox - Menu", app, "menuBtnActive");
        Button(menu, "Button - Quit", app, "OnConfirmQuit");
        Button(menu, "Button - Theme", app, "OpenTheme");
        Button(menu, "Button - Status", app, "OpenStatus");
        var skills = Add(anchor, "Panel - GamePlaySkill", false).transform;
        Button(skills, "Checkbox - Skill", app, "skillBtnActive");
        Button(skills, "Button - Shuffle", app, "Shuffle");
        Button(skills, "Button - Joker", app, "Joker");
        Button(skills, "Button - Hints", app, "Hints");
        var confirm = Add(anchor, "Panel - Confirm", false).transform;
        Label(confirm, "Label", "");
        Button(confirm, "Button - OK", app, "OkConfirm");
        Button(confirm, "Button - Cancel", app, "CancelConfirm");
        var theme = Add(anchor, "Panel - Theme", false).transform;
        // check and box are declared inside the loop, so each lambda keeps its own. i is read only
        // outside the lambda, where it still has this pass's value.
        for (int i = 0; i < 3; i++)
        {
            // A checkbox tells itself and MainApp that it is checked, as NGUI's UICheckbox does.
            string check = "OnCheckTheme" + (i + 1);
            // With no target there is no UIButtonMessage; the SceneClick added next does the whole
            // job.
            var box = Button(theme, "Checkbox - Theme" + (i + 1), null, null);
            box.AddComponent<SceneClick>().act = () =>
            {
                // The checkbox hears OnActivate first, then the app gets OnCheckTheme1, 2 or 3
                // with true.
                box.SendMessage("OnActivate", true);
                app.SendMessage(check, true);
            };
            var selection = box.AddComponent<ThemeSelection>();
            selection.RefAtlas = refAtlas;
            // A path string that Atlas registered in Resources above, for example
            // "Theme03/Texture/Zombie_Atlas" for the third box.
            selection.ThemeAtlas = themes[i];
        }
        Button(theme, "Button - Close Theme", app, "CloseTheme");
        var status = Add(anchor, "Panel - Status", false).transform;
        Button(status, "Button - Close Status", app, "CloseStatus");
        var result = Add(anchor, "Panel - Result", false);
        result.AddComponent<GUIResult>();
        Label(result.transform, "Label Score", "");
        Label(result.transform, "Label Coin", "");
        Button(result.transform, "Button - Close Result", app, "CloseResult");
        Button(Add(anchor, "Panel - Pause", false).transform, "Button - Return", app, "ReturnToGame");

        // The start screen, loaded from Resources; each start button also shows the whole game
        // panel again and starts the run.
        var start = new GameObject("GUI_Start");
        var startScreen = start.AddComponent<ScreenController>();
        startScreen.ScreenName = "GUI_Start";
        start.AddComponent<GUIStart>();
        Label(start.transform, "Label Score", "");
        // Easy sends "cbEasyGame" to the app, and likewise for Normal and Hard. QuitApp sends
        // nothing and registers the screen name "QuitApp" instead of "GamePlay".
        foreach (var level in new[] { "Easy", "Normal", "Hard", "QuitApp" })
        {
            var b = level == "QuitApp" ? Button(start.transform, level, null, null)
                : Button(start.transform, level, app, "cb" + level + "Game", () => panel.SetActiveRecursively(true));
            startScreen.ScreenButtons.Add(new ScreenButton { Button = b.GetComponent<UIButton>(), ScreenName = level == "QuitApp" ? level : "GamePlay" });
        }
        // The start screen is registered under "GUI/GUI_Start", the same name that TerminateGame's
        // lambda asks the flow controller for.
        Resources.Add("GUI/GUI_Start", start);

        var flow = new GameObject("ScreenFlowController").AddComponent<ScreenFlowController>();
        flow.RootUI = root.GetComponent<UIRoot>();
        flow.HangingUI = anchor.gameObject;
        // Listing the game screen here is how it is kept hidden for reuse rather than loaded.
        flow.HiddenScreenList.Add(gameScreen);

        var jukebox = app.AddComponent<JukeboxController>();
        jukebox.BGM = Track(app.transform, "BGM", "bgm_boy");
        jukebox.BGM_Girl = Track(app.transform, "BGM_Girl", "bgm_girl");
        jukebox.BGM_Zombies = Track(app.transform, "BGM_Zombies", "bgm_zombies");
        app.AddComponent<AudioListener>();
        app.AddComponent<AudioSource>();
        var mainApp = app.AddComponent<MainApp>();
        // The three atlases in theme order: boy, girl, zombie.
        mainApp.ThemeCard = atlases;
        mainApp.Car = car;
        mainApp.gmObjPanelGame = panel;
        // The lights are children of the inactive skill panel, so they show only while that panel
        // is active.
        mainApp.objCoinLight = Sprite(skills, "Light - Coin", "light_coin").gameObject;
        mainApp.objImmotalLight = Sprite(skills, "Light - Immortal", "light_immortal").gameObject;
        mainApp.objSpeedLight = Sprite(skills, "Light - Speed", "light_speed").gameObject;

        // As in a saved scene, the game panel is active for the first frame, then hidden.
        Engine.Step();
        // Set after the first frame, so it uses the Anchor's z as that frame left it.
        road.localPosition = new Vector3(0, 0, -anchor.localPosition.z);
        panel.SetActive(false);
    }

    // Runs one typed command; a press or a send takes one frame.
    public static void Command(string line)
    {
        var words = Words(line);
        // Blank or all-space lines do nothing and take no frame.
        if (words.Count == 0)
            return;
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds become frames at 30 per second, matching deltaTime 1/30: "wait 1.5"
                    // runs 45 frames, "wait 0.01" rounds to 0. The loop stops early once the game
                    // quits.
                    for (int n = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 30); n > 0 && !Engine.quit; n--)
                        Engine.Step();
                    break;
                case "press":
                    // Everything after "press" is the name, spaces kept, so "press Button - Left"
                    // finds "Button - Left". Quotes are not stripped here, unlike in Words.
                    Press(line.Trim().Substring(5).Trim());
                    Engine.Step();
                    break;
                case "send":
                    // Too few words make the indexing throw; the catch below prints the error.
                    var go = GameObject.Find(words[1]);
                    // Fewer than four words send null, which Engine.Method matches to a
                    // one-parameter method taking a reference type, or else a parameterless one.
                    // "true" and "false" become bools; other text stays a string.
                    object value = words.Count < 4 ? null : words[3] == "true" ? true : words[3] == "false" ? false : (object)words[3];
                    if (go)
                        go.SendMessage(words[2], value);
                    else
                        Console.WriteLine("no active object " + words[1]);
                    // The frame runs even when no object was found.
                    Engine.Step();
                    break;
                case "show":
                    // Show only prints and takes no frame.
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: wait SECONDS, press NAME, send NAME MESSAGE [true|false|TEXT], show");
                    break;
            }
        }
        catch (Exception e)
        {
            // A bad number or a script exception is printed, and reading commands goes on.
            Console.WriteLine("Error: " + e.Message);
        }
    }

    // A touch: OnPress true, OnPress false, then OnClick.
    static void Press(string name)
    {
        var go = GameObject.Find(name);
        if (!go)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        // DontRequireReceiver lets objects without these handlers, such as plain sprites, be
        // pressed without error.
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    static List<string> Words(string line)
    {
        var words = new List<string>();
        for (int i = 0; i < line.Length; i++)
        {
            if (line[i] == ' ')
                continue;
            // A quoted word runs to the next quote, so `send "Button - OK" OnClick` gives three
            // words. An unclosed quote runs to the end of the line.
            int end = line[i] == '"' ? line.IndexOf('"', i + 1) : line.IndexOf(' ', i);
            if (end < 0)
                end = line.Length;
            // Trim removes the quotes. Setting i to end lets the loop's i++ step past the closing
            // quote or space.
            words.Add(line.Substring(i, end - i).Trim('"'));
            i = end;
        }
        return words;
    }

    // Screen size, UI Root height, then what each active object shows, buttons and the car's place
    // included.
    static void Show()
    {
        var ui = GameObject.Find("UI Root");
        Console.WriteLine("screen " + Screen.width + "x" + Screen.height + ", UI Root height " + (ui ? ui.GetComponent<UIRoot>().manualHeight.ToString() : "-"));
        var lines = new List<string>();
        // Starts from every root object. ToList copies the scene before walking it.
        foreach (var go in Engine.scene.Where(g => g.transform.parent is null).ToList())
            Show(go.transform, lines);
        // Identical lines are merged in first-seen order, with a count added when there are
        // several.
        foreach (var same in lines.GroupBy(l => l))
            Console.WriteLine(same.Key + (same.Count() > 1 ? " (x" + same.Count() + ")" : ""));
    }

    static void Show(Transform t, List<string> lines)
    {
        // An object inactive in the hierarchy is skipped together with its whole subtree.
        if (!t.gameObject.activeInHierarchy)
            return;
        var label = t.GetComponent<UILabel>();
        var sprite = t.GetComponent<UISprite>();
        var renderer = t.GetComponent<Renderer>();
        var sound = t.GetComponent<AudioSource>();
        var button = t.GetComponent<UIButton>();
        if (label && label.enabled)
            lines.Add(t.name + ": \"" + label.text + "\"");
        // A sprite is listed only if enabled, named and not scaled to zero; the atlas name and an
        // alpha below 1 are appended.
        if (sprite && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName) && t.localScale != Vector3.zero)
            lines.Add(t.name + ": sprite " + sprite.spriteName + (sprite.atlas ? " [" + sprite.atlas.name + "]" : "")
                + (sprite.color.a < 1 ? " alpha " + sprite.color.a.ToString("0.00", CultureInfo.InvariantCulture) : ""));
        if (t.GetComponent<CarRace>())
            lines.Add(t.name + ": at x " + t.localPosition.x);
        if (button)
            lines.Add(t.name + ": button" + (button.isEnabled ? "" : " (disabled)"));
        if (renderer && renderer.enabled && renderer.material.mainTexture)
            lines.Add(t.name + ": texture " + renderer.material.mainTexture.name);
        // Pitch is printed with two decimals; volume is printed as it stands.
        if (sound && sound.isPlaying)
            lines.Add(t.name + ": sound " + sound.clip.name + " volume " + sound.volume + " pitch " + sound.pitch.ToString("0.00", CultureInfo.InvariantCulture));
        foreach (Transform c in t)
            Show(c, lines);
    }
}
