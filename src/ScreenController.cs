/*
 * Wires a scene's configured buttons to screen changes and game options. Start finds the
 * scene-root ScreenFlowController and gives every valid ScreenButton entry the same press handler.
 * On release, the handler finds the entries whose button owns the pressed object and asks the flow
 * controller to change to that entry's screen. It then sets static options on ScreenFlowController
 * based on the button's object name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenController : MonoBehaviour
{
    public string ScreenName = "scr_default";
    public List<ScreenButton> ScreenButtons = new List<ScreenButton>();

    private ScreenFlowController screenFlowController;
    static Dictionary<string, int> buttonMap;

    // Use this for initialization
    void Start()
    {
        //Setup screen flow controller on scene.
        var go = GameObject.Find("/ScreenFlowController");
        // The assignment sits inside the condition, so GetComponent runs only when the object
        // exists, and both failures share one error message.
        if (go == null || null == (screenFlowController = go.GetComponent<ScreenFlowController>()))
        {
            Debug.LogError("Not found 'ScreenFlowController' object in scene.");
        }

        //setup all buttons event
        foreach (var obj in ScreenButtons)
        {
            // A null or incomplete entry is skipped, and the buttons after it still get a handler.
            if (obj == null) continue;
            if (obj.Button == null || string.IsNullOrEmpty(obj.ScreenName)) continue;

            var btn = UIEventListener.Get(obj.Button.gameObject);
            // All entries share this one handler, which later tells the buttons apart by comparing
            // game objects.
            btn.onPress = onButtonPress;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void onButtonPress(GameObject go, bool isPressed)
    {
        //Buttons' event always be trigger when fingers release.
        if (!isPressed)
        {
            Debug.Log("ScreenController::onButtonPress(), isPressed=" + isPressed);
            playClip("Click");
            
            // The loop does not stop at the first match, so two entries on the same button each
            // change the screen and apply settings.
            foreach (var obj in ScreenButtons)
            {
                if (obj != null && obj.Button != null && obj.Button.gameObject == go)
                {
                    screenFlowController.ChangeScreenTo(obj.ScreenName, obj.LeaveDestroy);
                    // A component's name is its game object's name, which the switch below matches
                    // against.
                    workForButton(obj.Button.name);
                }
            }
        }
    }

    private void workForButton(string bt)
    {
        print("Button Name is " + bt);
        // Cases match exact object names, and any other name only logs, after the screen change
        // above has already run.
        switch(bt)
        {
            case "Button - BlackStart":{
                print("Black Start");
                // Black start sets side 2 and white start sets side 1, and both flag a new game.
                ScreenFlowController.startNewGame = 1;
                ScreenFlowController.startSide = 2;
                
            }break;
            case "Button - WhiteStart":{
                print("White Start");
                ScreenFlowController.startNewGame = 1;
                ScreenFlowController.startSide = 1;
            }break;
                
            case "Button - Swap":{
                print("Swap");
                ScreenFlowController.skillType = (int)skill.change;
            }break;
            case "Button - 2 Times":{
                print("2 Times");
                ScreenFlowController.skillType = (int)skill.twice;
            }break;
            case "Button - Undo":{
                print("Undo");
                ScreenFlowController.skillType = (int)skill.undo;
            }break;
                
            // AI levels run from 1 for Easy to 3 for Hard.
            case "Easy":{
                print("Easy");
                ScreenFlowController.AILevel = 1;
            }break;
            case "Normal":{
                print("Normal");
                ScreenFlowController.AILevel = 2;
            }break;
            case "Hard":{
                print("Hard");
                ScreenFlowController.AILevel = 3;
            }break;
            	
            default:{
                print("Not found");
            }break;
        }
    }

    
    //Play a sound clip
    private void playClip(string clipName)
    {
        print("Play Sound: CLICK");
    }
}
