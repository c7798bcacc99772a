using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainMenu : MonoBehaviour
{
    void Start()
    {
            // Restarts the menu track on the shared music source, even if it was already playing.
            SoundManager.instance.menuMusicSource.Stop(); // stop playing the menu music
            SoundManager.instance.menuMusicSource.clip = SoundManager.instance.menuMusicTrack; // change the audio clip
            SoundManager.instance.menuMusicSource.Play(); // start playing the new music
            // Invoke finds the method by its name string, so renaming LoadLeve1 breaks the 42 s
            // load.
            Invoke("LoadLeve1", 42.0f);
    }
    public void LoadLeve1()
    {
        SceneManager.LoadScene("MainMenu"); // load main menu
    }
}
