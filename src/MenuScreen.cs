/*
 * Runs the main menu. Start writes a default difficulty if none is saved, restarts the menu music
 * and slides in either the start bar or the continue bar, chosen by
 * GlobalControl.control.firstGameEver. Each button handler plays the click sound and swaps panels
 * by playing move-up and move-down animations on the button bars, reset window, shop and donate
 * bars. The public appeared flag records whether the options bar is showing, and the Options
 * script reads and clears it too. Handlers that bring in the shop, donate bar or reset window hide
 * the options bar first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MenuScreen : MonoBehaviour
{
    [SerializeField]
    GameObject resetWindow;
    Animator resetWindowAnim;
    [SerializeField]
    GameObject optionsBar;
    Animator optionsBarAnim;
    /// <summary>
    /// True after the options bar has been told to appear. Options() toggles it, and handlers that
    /// push the options bar away set it back to false, so the next Options press plays the correct
    /// animation.
    /// </summary>
    public bool appeared;
    public GameObject buttonsBarStart;
    public GameObject buttonsBarContinue;
    Animator buttonsBarStartAnim;
    Animator buttonsBarContinueAnim;
    int startingHealthPoints;
    int startingGun;
    public GameObject shopBar;
    private int yourPointsCount;
    public Text yourPointCountText;
    public GameObject donateBar;
    public AudioClip buttonSound;

    // Use this for initialization
    void Start ()
    {
        // The default of 2 is written only when the key is missing, so a difficulty the player
        // chose earlier is kept.
        if (PlayerPrefs.HasKey("difficulty") == false)
        {
            PlayerPrefs.SetInt("difficulty", 2);
            PlayerPrefs.Save();
        }
        // Both bars start hidden, and the branch below shows only one of them.
        buttonsBarStart.SetActive(false);
        buttonsBarContinue.SetActive(false);
        SoundManager.instance.menuMusicSource.Stop();
        SoundManager.instance.menuMusicSource.clip = SoundManager.instance.menuMusicTrack;
        SoundManager.instance.menuMusicSource.Play();
        yourPointCountText.text = GlobalControl.control.xPoints.ToString ();
        resetWindow.SetActive(false);
        // Resets the time scale in case it was left at 0. WaitForSeconds counts scaled time, so at
        // 0 the coroutines below would never resume.
        Time.timeScale = 1;
        // These animators are cached here, and the handlers below use them, so the handlers depend
        // on Start having run.
        optionsBarAnim = optionsBar.GetComponent<Animator>();
        buttonsBarStartAnim = buttonsBarStart.GetComponent<Animator>();
        buttonsBarContinueAnim = buttonsBarContinue.GetComponent<Animator>();
        resetWindowAnim = resetWindow.GetComponent<Animator>();
        if (GlobalControl.control.firstGameEver == true)
        {
            buttonsBarStart.SetActive(true);
            StartCoroutine(WaitToActivate());
        }
        else
        {
            buttonsBarContinue.SetActive(true);
            StartCoroutine(WaitToActivateContinue());
        }
        appeared = false;
    }

    void Update()
    {
        // Refreshed every frame, so the shown value follows xPoints whenever it changes.
        yourPointCountText.text = GlobalControl.control.xPoints.ToString();
    }

    public void ResumeGame()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        Time.timeScale = 1;
        // Load runs before savedLevel is read, so the scene that loads is the one held after
        // loading.
        GlobalControl.control.Load();
        SceneManager.LoadScene(GlobalControl.control.savedLevel);
    }

    public void Options()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        // The bar is activated before its animator plays. The first press plays the appear
        // animation and the next press plays the disappear one.
        optionsBar.SetActive(true);
        if (appeared)
        {
            optionsBarAnim.Play("OptionsMenuDisappear");
            appeared = false;
        }
        else
        {
            optionsBarAnim.Play("OptionsMenuAppear");
            appeared = true;
        }
    }

    public void ExitGame()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        Application.Quit();
    }

    public void StartNewGame()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        // When progress already exists, the reset confirmation window is shown instead of starting
        // over straight away.
        if (GlobalControl.control.firstGameEver == false)
        {
            buttonsBarContinueAnim.Play("PauseBtnMoveUp");
            resetWindow.SetActive(true);
            resetWindowAnim.Play("PauseBtnMoveDown");
            if (appeared == true)
            {
                optionsBarAnim.Play("OptionsMenuDisappear");
                appeared = false;
            }
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = 1;
            SceneManager.LoadScene("Level0");
            // SceneManager.LoadScene finishes its load later, not during this call, so this flag
            // is still set.
            GlobalControl.control.firstGameEver = false;
        }
    }

    public void Yes()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        StartCoroutine(YesPressed());
    }

    IEnumerator YesPressed()
    {
        // Waits half a second of scaled time, which is why timeScale must not be 0 when Yes is
        // pressed.
        yield return new WaitForSeconds(0.5f);
        // Saved data is cleared before Level0 loads.
        GlobalControl.control.ResetSaved();
        Time.timeScale = 1;
        SceneManager.LoadScene("Level0");
        GlobalControl.control.firstGameEver = false;
    }

    public void No()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        Time.timeScale = 1;
        // Reverses StartNewGame: the reset window moves up and the continue bar slides back down.
        resetWindowAnim.Play("PauseBtnMoveUp");
        buttonsBarContinue.SetActive(true);
        buttonsBarContinueAnim.Play("PauseBtnMoveDown");
    }

    IEnumerator WaitToActivate()
    {
        // Delays the slide-in animation by a quarter second after Start.
        yield return new WaitForSeconds(0.25f);
        buttonsBarStart.SetActive(true);
        buttonsBarStartAnim.Play("PauseBtnMoveDown");
    }

    IEnumerator WaitToActivateContinue()
    {
        yield return new WaitForSeconds(0.25f);
        buttonsBarContinue.SetActive(true);
        buttonsBarContinueAnim.Play("PauseBtnMoveDown");
    }

    public void Shop()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        shopBar.SetActive(true);
        // Hides the description text that the options buttons show, so it does not stay on screen
        // over the shop.
        optionsBar.GetComponent<Options>().buttonDescription.SetActive(false);

        if (GlobalControl.control.firstGameEver == false)
        {
            buttonsBarContinue.GetComponent<Animator>().Play("PauseBtnMoveUp");
        }
        else
        {
            buttonsBarStart.GetComponent<Animator>().Play("PauseBtnMoveUp");
        }
        if (shopBar != null)
        {
            shopBar.GetComponent<Animator>().Play("PauseBtnMoveDown");
            if (appeared)
            {
                optionsBarAnim.Play("OptionsMenuDisappear");
                appeared = false;
            }
        }
    }

    public void BackFromShop()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        if (GlobalControl.control.firstGameEver == false)
        {
            buttonsBarContinue.SetActive(true);
            buttonsBarContinue.GetComponent<Animator>().Play("PauseBtnMoveDown");
        }
        else
        {
            buttonsBarStart.SetActive(true);
            buttonsBarStart.GetComponent<Animator>().Play("PauseBtnMoveDown");
        }
        if (shopBar != null)
        {
            shopBar.GetComponent<Animator>().Play("PauseBtnMoveUp");
        }
    }

    public void DonateMenu()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        donateBar.SetActive(true);
        optionsBar.GetComponent<Options>().buttonDescription.SetActive(false);
        // The donate bar replaces the shop: the shop bar slides up while the donate bar slides
        // down.
        shopBar.GetComponent<Animator>().Play("PauseBtnMoveUp");
        if (donateBar != null)
        {
            donateBar.GetComponent<Animator>().Play("PauseBtnMoveDown");
            if (appeared)
            {
                optionsBarAnim.Play("OptionsMenuDisappear");
                appeared = false;
            }
        }
    }

    public void BackToShop()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        optionsBar.GetComponent<Options>().buttonDescription.SetActive(false);
        if (donateBar != null)
        {
            // Reverses DonateMenu: the donate bar moves up and the shop bar is reactivated and
            // slides back down.
            donateBar.GetComponent<Animator>().Play("PauseBtnMoveUp");
        }
        if (shopBar != null)
        {
            shopBar.SetActive(true);
            shopBar.GetComponent<Animator>().Play("PauseBtnMoveDown");
        }
    }
}
