using UnityEngine;

public class GUIStart : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        // Shows the saved high score, or 0 when none has been saved.
        int nHiScore = PlayerPrefs.GetInt("HiScore", 0);

        transform.FindChild("Label Score").GetComponent<UILabel>().text = nHiScore.ToString();
	}
	
	// Update is called once per frame
	void Update () 
    {
       
	}
}
