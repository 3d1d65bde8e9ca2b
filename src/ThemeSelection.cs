/*
 * Switches the interface theme when this object is activated: the reference atlas's replacement is
 * pointed at the atlas prefab loaded from Resources at the ThemeAtlas path, and background music
 * matching that path is started. Music is picked by exact path string, with unknown paths falling
 * back to the default track.
 */
using UnityEngine;
using AnimationOrTween;

public class ThemeSelection : MonoBehaviour
{
	
	public UIAtlas RefAtlas;
	public string ThemeAtlas;
	
	public string Theme;
	
	JukeboxController juke;
	
	string BoyAtlas = "Boy_Atlas";
	string GirlAtlas = "Girl_Atlas";
	string ZombieAtlas = "Zombie_Atlas";
	
	
	void OnActivate(bool isActive)
	{
		if(isActive && RefAtlas != null && !string.IsNullOrEmpty(ThemeAtlas))
		{
			// This case-insensitive name check skips reloading when the replacement already
			// matches.
			if( !ThemeAtlas.Equals(RefAtlas.replacement.name, System.StringComparison.OrdinalIgnoreCase))
			{
			
		    object[] gos = Resources.FindObjectsOfTypeAll(typeof(GameObject));
		    foreach(GameObject go in gos)
		        if (go.name.Contains("Theme")) print ("-- " + go);
				
			GameObject pfThemeAtlas  = Resources.Load(ThemeAtlas) as GameObject;
				Debug.Log("loaded 'UI Textures/" + ThemeAtlas +"', go=" + pfThemeAtlas   );
				// A failed load keeps the previous replacement.
				if( pfThemeAtlas )
			RefAtlas.replacement		  = pfThemeAtlas.GetComponent<UIAtlas>() ;
			}
			
			GameObject jukebox = GameObject.Find("JukeboxController");
			juke = (JukeboxController)jukebox.GetComponent(typeof(JukeboxController));
			print ("Theme = " + RefAtlas.replacement.name);
			// Each branch stops the other two tracks before starting its own.
			if(ThemeAtlas == "Theme01/Texture/Boy_Atlas")
			{
				juke.StopBGM_Girl();
				juke.StopBGM_Zombies();
				juke.StartBGM();
				print ("Boy Atlas");
			}
			else if (ThemeAtlas == "Theme02/Texture/Girl_Atlas")
			{
				juke.StopBGM();
				juke.StopBGM_Zombies();
				juke.StartBGM_Girl();
				print ("Girl Atlas");
			}
			else if (ThemeAtlas == "Theme03/Texture/Zombie_Atlas")
			{
				juke.StopBGM();
				juke.StopBGM_Girl();
				juke.StartBGM_Zombies();
				print ("Zombie");
			}
			else
			{
				juke.StopBGM_Girl();
				juke.StopBGM_Zombies();
				juke.StartBGM();
				print (">.<");
			}
		}
	}

	void start()
	{
	}
}
