/*
 * Shows one UI screen at a time under HangingUI. ChangeScreenTo asks LoadScreen for the named
 * screen, which reuses a screen parked in HiddenScreenList or else instantiates the prefab at
 * Resources/GUI/<name>. The previous screen is then destroyed or hidden for reuse. Start opens
 * StartScreenName this way.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ScreenFlowController : MonoBehaviour
{
	public static ScreenFlowController inst;
	public UIRoot RootUI;
	public GameObject HangingUI;
	public string StartScreenName = "GUI_Start";
	private ScreenController currentScreen;
	public List<ScreenController> HiddenScreenList = new List<ScreenController>();
    public static int AILevel = 1;
    public static int startSide = 1;
    public static int startNewGame = 0;
    public static int gotoStartFlag = 0;
    public static int gotoResultScreen = 0;
    public static int skillType = 0;
    public static int g_Win = 0;
    public static int g_White = 1;
    public static int g_Black = 1;
    public static int g_Score = 1;
    public int ThemeCount = 0;
    public bool DownloadBtn;
    public string currentObjID;
    public int themeUpdateFlag;

    // Use this for initialization
    void Start ()
	{
		inst = this;
			
		if (RootUI == null)
			Debug.LogError("RootUI mst be assigned before used.");
		
		if (StartScreenName == null)
			Debug.LogError("StartScreenName must be assigned before used.");
			
		ChangeScreenTo(StartScreenName, true);
	}
	
	/// <summary>
	/// Removes the match from the list and returns at once, so the foreach never advances after the
	/// list changes. Returns false when neither a hidden screen nor a prefab has the name, and
	/// leaves scr unchanged.
	/// </summary>
	private bool LoadScreen(string screenName, ref ScreenController scr)
	{
		foreach(ScreenController scrTmp in HiddenScreenList)
		{
			if (scrTmp.ScreenName.Equals(screenName))
			{
				scr = scrTmp;
				scr.gameObject.SetActive(true);
				HiddenScreenList.Remove(scrTmp);

                print("scr = " + scr.name);
				return true;
			}
		}
		
		//Load Screen From GIU Folder
		GameObject objRes = Resources.Load ("GUI/"+screenName) as GameObject;
		if(objRes != null)
		{
			GameObject obj = NGUITools.AddChild(HangingUI, objRes);
			scr = obj.GetComponent<ScreenController>();
			obj.name = screenName;
			return true;		
		}

        print("return false");
		return false;
	}
	
	/// <summary>
	/// "QuitApp" is a reserved name that quits instead of loading. If loading fails, the current
	/// screen stays and its object is returned.
	/// </summary>
	public GameObject ChangeScreenTo(string screenName, bool isLeaveDestroy)
	{
		Debug.Log("ScreenFlowController::ChangeScreenTo = "+ screenName+":"+isLeaveDestroy);
		
		if (screenName == "QuitApp")
		{
			Application.Quit();
			return null;
		}				
					
		ScreenController newScreen = null;

		if(LoadScreen(screenName, ref newScreen))
		{
            // With isLeaveDestroy true, the old screen is destroyed. Otherwise it is deactivated
            // and kept in HiddenScreenList, so a later switch back reuses it.
            if (isLeaveDestroy)
            {
                if (currentScreen != null)
                {
                    Destroy(currentScreen.gameObject);
                    currentScreen = null;
                }
            }
            else
            {
                if (currentScreen != null)
                {
                    HiddenScreenList.Add(currentScreen);
                    currentScreen.gameObject.SetActive(false);
                    currentScreen = null;
                }
            }

            currentScreen = newScreen;
			
		}
		
		return currentScreen.gameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		
	}
}
