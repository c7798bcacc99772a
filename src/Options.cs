using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Settings panel used both in the main menu and in the pause screen. The main menu sets
/// menuScreeen, and the pause screen is found in Start. Each is null-checked so the same script
/// works in both scenes.
/// </summary>
public class Options : MonoBehaviour
{
    [SerializeField]
    GameObject graphicsButton;                                              // Referente to the button for changing graphics settings
    [SerializeField]
    GameObject soundButton;                                                 // Referente to the button for changing sound settings
    [SerializeField]
    GameObject musicButton;                                                 // Referente to the button for changing muisc settings
    [SerializeField]
    Sprite optimizedGraphics;                                               // Low GFX setting sprite
    [SerializeField]
    Sprite highGraphics;                                                    // High GFX setting sprite
    [SerializeField]
    GameObject hardCoreButton;                                              // Referente to the button for changing gameplay diffeculty
    [SerializeField]
    Sprite hardCoreOn;                                                      // Low diffuclty setting sprite
    [SerializeField]
    Sprite hardCoreOff;                                                     // High diffuclty setting sprite
    LevelManager levelManager;                                              // Referente to the script that is in the loaded level
    [SerializeField]
    Sprite musicOn;                                                         // Music is on setting sprite
    [SerializeField]
    Sprite musicOff;                                                        // Music is off setting sprite
    [SerializeField]
    Sprite soundOn;                                                         // Sound is on setting sprite
    [SerializeField]
    Sprite soundOff;                                                        // Sound is off setting sprite
    [SerializeField]
    public GameObject buttonDescription;                                    // Button description GameObject reference
    [SerializeField]
    GameObject lockJoystickButton;                                          // Referente to the button for manageing joystick input for moving the character
    [SerializeField]
    Sprite lockedJoystick;                                                  // Joystick input is locked setting sprite. Sprite for input in the fixed place on the screen.
    [SerializeField]
    Sprite relievedJoystick;                                                // Joystick is floating
    [SerializeField]
    public MenuScreen menuScreeen;                                           // Referente to the "MenuScreen" script which is in the main menu
    public GameObject languageBar;
    public GameObject difficultyBar;
    public AudioClip buttonSound;
    public GameObject difLevelText;
    PauseScreen pauseScreen;
    public DragButton[] dragButtons;

    // Use this for initialization
    void Start()
    {
        buttonDescription.SetActive(false);
        // Null in scenes without a PauseScreen, in which case CustomizeControls does nothing.
        pauseScreen = FindObjectOfType<PauseScreen>();
        // Replaces any inspector assignment with every DragButton in the scene.
        dragButtons = FindObjectsOfType<DragButton>();   
    }

    // Function for button to optimize graphics
    public void OptimizeGraphics()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        if (GlobalControl.control.graphicsOptimized == false)           // If GFX are high switching them to the low
        {
			// qualityLevel 1 means optimized and 0 means high. Update picks the button sprite from
			// qualityLevel, so it must change together with graphicsOptimized.
			GlobalControl.control.qualityLevel = 1;
            GlobalControl.control.graphicsOptimized = true;
            // Localized strings hold a literal backslash-n pair. It is turned into a real line
            // break, so "a\nb" shows on two lines.
            buttonDescription.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["low_graph"].Replace("\\n", "" + '\n');
            buttonDescription.SetActive(true);
        }
        else                                                            // If GFX are low switching them to the high
        {
			GlobalControl.control.qualityLevel = 0;
            GlobalControl.control.graphicsOptimized = false;
            buttonDescription.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["high_graph"].Replace("\\n", "" + '\n');
            buttonDescription.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the visible main-menu bar and slides in the language bar.
    /// </summary>
    public void Languages()
    {
        languageBar.SetActive(true);
        SoundManager.instance.RandomizeSfx(buttonSound);
        buttonDescription.SetActive(false);
        if (menuScreeen != null)
        {
            if (GlobalControl.control.firstGameEver == false)
            {
                menuScreeen.buttonsBarContinue.GetComponent<Animator>().Play("PauseBtnMoveUp");
            }
            else
            {
                menuScreeen.buttonsBarStart.GetComponent<Animator>().Play("PauseBtnMoveUp");
            }
        }
        if (languageBar != null)
        {
            languageBar.GetComponent<Animator>().Play("PauseBtnMoveDown");
            if (menuScreeen != null && menuScreeen.appeared == true)
            {
                // This script sits on the options bar, so its own Animator is the one MenuScreen
                // uses for the options panel. appeared is cleared to stay in step.
                gameObject.GetComponent<Animator>().Play("OptionsMenuDisappear");
                menuScreeen.appeared = false;
            }
        }
    }

    /// <summary>
    /// Shared back action for both the language and difficulty bars, so both are slid up.
    /// </summary>
    public void BackToMenu()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        buttonDescription.SetActive(false);
        if (menuScreeen != null)
        {
            if (GlobalControl.control.firstGameEver == false)
            {
                menuScreeen.buttonsBarContinue.SetActive(true);
                menuScreeen.buttonsBarContinue.GetComponent<Animator>().Play("PauseBtnMoveDown");
            }
            else
            {
                menuScreeen.buttonsBarStart.SetActive(true);
                menuScreeen.buttonsBarStart.GetComponent<Animator>().Play("PauseBtnMoveDown");
            }
        }
        if (languageBar != null)
        {
            languageBar.GetComponent<Animator>().Play("PauseBtnMoveUp");
        }
        if (difficultyBar != null)
        {
            difficultyBar.GetComponent<Animator>().Play("PauseBtnMoveUp");
        }
    }

    // Function for button to turn off/on sounds on the scene
    public void SwichOffSounds()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        GlobalControl.control.SavePointsAndGameSettings();
        // sounds (0 or 1) and soundsOff are kept in step. Update reads sounds to choose the
        // sprite.
        if (GlobalControl.control.soundsOff == false)
        {
            GlobalControl.control.sounds = 0;
            GlobalControl.control.soundsOff = true;
        }
        else
        {
            GlobalControl.control.sounds = 1;
            GlobalControl.control.soundsOff = false;
        }
            buttonDescription.SetActive(false);
    }

    // Function for button to turn off/on music on the scene
    public void SwichOffMusic()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        GlobalControl.control.SavePointsAndGameSettings();
        // Update reads musicOff, not music, to choose the sprite. Both must be flipped together.
        if (GlobalControl.control.musicOff == false)
        {
            GlobalControl.control.music = false;
            GlobalControl.control.musicOff = true;
        }
        else
        {
            GlobalControl.control.music = true;
            GlobalControl.control.musicOff = false;
        }
            buttonDescription.SetActive(false);
    }

    /// <summary>
    /// Works only in the pause screen. The drag buttons enter customize mode and the bottom buttons
    /// are disabled, so taps reposition them instead of firing them. Time is frozen while editing.
    /// </summary>
    public void CustomizeControls()
    {
        if (pauseScreen != null)
        {
            pauseScreen.customizeControlAnim.gameObject.SetActive(true);
            foreach (DragButton dragButton in dragButtons)
            {
                dragButton.customizeUI = true;
            }
            pauseScreen.customizeControlAnim.Play("InGamBtnTopMoveDown");
            Button[] buttons = pauseScreen.inGameButtonsBottom.GetComponentsInChildren<Button>();
            foreach (Button button in buttons)
            {
                button.enabled = false;
            }
            SoundManager.instance.RandomizeSfx(buttonSound);
            Time.timeScale = 0;
            pauseScreen.inGameButtonsBottom.SetActive(true);					
            pauseScreen.bottomAnim.Play("InGamBtnBottomMoveUp");				// bottomAnim and pauseButtonsAnim set to move pause buttons with OnGUI buttons apart in the pause window.
            pauseScreen.blackScreenAnim.Play("FadeOut");
            if (pauseScreen.options != null)
            {
                pauseScreen.options.buttonDescription.SetActive(false);
            }
            pauseScreen.pauseButtonsAnim.Play("PauseBtnMoveUp");
            pauseScreen.pausedScreenActive = false;
        }
    }

    public void SetGameEasy()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        // Difficulty uses 1 for easy, 2 for normal and 3 for hardcore, the same values Update maps
        // to labels. Save persists the choice at once.
        PlayerPrefs.SetInt("difficulty", 1);
        if (difLevelText != null)
        {
            difLevelText.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["easy"].Replace("\\n", "" + '\n');
        }
        PlayerPrefs.Save();
    }

    public void SetGameNormal()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        // Value 2 is normal, the same default MenuScreen.Start writes.
        PlayerPrefs.SetInt("difficulty", 2);
        if (difLevelText != null)
        {
            difLevelText.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["normal"].Replace("\\n", "" + '\n');
        }
        PlayerPrefs.Save();
    }

    public void SetGameHardcore()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        // Value 3 is hardcore.
        PlayerPrefs.SetInt("difficulty", 3);
        if (difLevelText != null)
        {
            difLevelText.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["hardcore"].Replace("\\n", "" + '\n');
        }
        PlayerPrefs.Save();
    }

    // Function that is constantine checking the player settings in "GlobalControl.cs" to place right sprite for menu buttons
    // And placing informational description next to them to knwo what are each button option
    void Update()
    {
        // Sprites and labels are re-derived every frame, so changes made elsewhere, such as
        // another Options instance, show without any event.
        if (GlobalControl.control.qualityLevel == 1)            // If GFX low the low GFX sprite is placed on the button
        {
            graphicsButton.GetComponent<Image>().sprite = optimizedGraphics;
        }
        else                                                    // If GFX high the high GFX sprite is placed on the button
        {
            graphicsButton.GetComponent<Image>().sprite = highGraphics;
        }
        if (GlobalControl.control.sounds == 0)                 // Sound setting shitching depending on the player control settings
        {

            soundButton.GetComponent<Image>().sprite = soundOff;
        }
        else
        {
            soundButton.GetComponent<Image>().sprite = soundOn;
        }
        if (GlobalControl.control.musicOff == true)            // Music setting shitching depending on the player control settings
        {
            musicButton.GetComponent<Image>().sprite = musicOff;
        }
        else
        {
            musicButton.GetComponent<Image>().sprite = musicOn;
        }

        if (difLevelText != null)
        {
            // A stored difficulty other than 1, 2 or 3 leaves the label text unchanged.
            if (PlayerPrefs.GetInt("difficulty") == 1)
            {
                difLevelText.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["easy"].Replace("\\n", "" + '\n');
            }
            else if (PlayerPrefs.GetInt("difficulty") == 2)
            {
                difLevelText.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["normal"].Replace("\\n", "" + '\n');
            }
            else if (PlayerPrefs.GetInt("difficulty") == 3)
            {
                difLevelText.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["hardcore"].Replace("\\n", "" + '\n');
            }
        }
    }
}
