using UnityEngine;

public class GUIResult : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        // Saves the run's score, truncated to int, only when it beats the stored high score.
        int nHiScore = 0;
        nHiScore = PlayerPrefs.GetInt("HiScore", nHiScore);

        if (nHiScore < (int)CarRace.instance.GameScore)
        {
            PlayerPrefs.SetInt("HiScore", (int)CarRace.instance.GameScore);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
