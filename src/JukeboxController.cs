using UnityEngine;

/// <summary>
/// Background music: one AudioSource for each theme, started and stopped by MainApp and
/// ThemeSelection. A track already playing goes on rather than starting over.
/// </summary>
public class JukeboxController : MonoBehaviour
{
    public AudioSource BGM;
    public AudioSource BGM_Girl;
    public AudioSource BGM_Zombies;

    public void StartBGM() { Play(BGM); }
    public void StopBGM() { BGM.Stop(); }
    public void StartBGM_Girl() { Play(BGM_Girl); }
    public void StopBGM_Girl() { BGM_Girl.Stop(); }
    public void StartBGM_Zombies() { Play(BGM_Zombies); }
    public void StopBGM_Zombies() { BGM_Zombies.Stop(); }

    void Play(AudioSource track)
    {
        if (!track.isPlaying)
            track.Play();
    }
}
