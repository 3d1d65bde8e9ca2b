using UnityEngine;

public class GUIResult : MonoBehaviour 
{
	// Called each time the result panel is shown, so every run's game over is saved
	void OnEnable () 
    {
        // Saves the run's score, truncated to int, only when it beats the stored high score.
        int nHiScore = PlayerPrefs.GetInt("HiScore", 0);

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
