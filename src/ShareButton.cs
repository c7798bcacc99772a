/*
 * Captures the screen to a PNG and hands it to NativeShare, hiding the pause overlay while
 * capturing. Start finds the PauseScreen and hides its logo. ClickShare plays a click and starts
 * the coroutine. The coroutine disables the overlay's images and texts and shows the logo, waits
 * for the frame to render, then saves the frame to the temporary cache and shares it. Finally it
 * sets the time scale to 0 and restores the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShareButton : MonoBehaviour
{
    public AudioClip buttonSound;

    private PauseScreen pauseScreen;
    
    private void Start()
    {
        // May be null when no PauseScreen exists in the scene; every use below is guarded by the
        // same check.
        pauseScreen = GameObject.FindObjectOfType<PauseScreen>();
        if (pauseScreen)
        {
            pauseScreen.ailmentLogo.GetComponent<Image>().enabled = false;
        }
    }

    public void ClickShare()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        StartCoroutine(TakeSSAndShare());
    }

    private IEnumerator TakeSSAndShare()
    {
        if (pauseScreen)
        {
            // GetComponentsInChildren includes the blackScreen object's own Image as well as those
            // of its children.
            foreach (Image image in pauseScreen.blackScreen.GetComponentsInChildren<Image>())
            {
                image.enabled = false;
            }
            pauseScreen.ailmentLogo.GetComponent<Image>().enabled = true;

            foreach (Text txt in pauseScreen.blackScreen.GetComponentsInChildren<Text>())
            {
                txt.enabled = false;
            }

        }

        Time.timeScale = 1;
        // ReadPixels must run once rendering is finished, so the capture waits for end of frame to
        // read the completed image.
        yield return new WaitForEndOfFrame();

        // A full-screen RGB24 texture without mipmaps; the rect at 0,0 copies every pixel of the
        // frame.
        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        string filePath = Path.Combine(Application.temporaryCachePath, "Ailment_screenshot.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // To avoid memory leaks
        Destroy(ss);

        new NativeShare().AddFile(filePath)
            .SetSubject("Ailment - pixelart action").SetText("This game is insane!\nCheck it out now on https://play.google.com/store/apps/details?id=com.ZenveRia.Ailment!")
            .Share();

        // Always leaves the game paused afterwards, regardless of the time scale before the click.
        Time.timeScale = 0;

        // Reverses the hiding done above so the pause overlay looks as before, with the logo
        // hidden again.
        if (pauseScreen)
        {
            foreach (Image image in pauseScreen.blackScreen.GetComponentsInChildren<Image>())
            {
                image.enabled = true;
            }
            pauseScreen.ailmentLogo.GetComponent<Image>().enabled = false;

            foreach (Text txt in pauseScreen.blackScreen.GetComponentsInChildren<Text>())
            {
                txt.enabled = true;
            }

        }
    }
}
