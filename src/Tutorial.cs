/*
 * Shows a one-time tutorial overlay about two seconds into the scene with build index 2. It hides
 * the gameplay buttons, plays the top bar's move-up animation and freezes game time, and
 * TutorialHolder later reverses these steps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{

    public GameObject tutorialHolder;

    bool tutorialPlayed;

    public GameObject pauseButton;
    public GameObject fireButton;
    public GameObject joystickButton;
    public GameObject shieldButton;
    public GameObject inventoryButton;
    public GameObject tutorialButtons;

    public Animator buttonsTop;

    public bool tutorialScreenActive;

    public float timeLeft = 2;


    void Start()
    {
        tutorialHolder.SetActive(false);
    }

    void Update()
    {
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            // The countdown runs only in scene index 2. With the default 2, the tutorial starts on
            // the first frame after two seconds.
            timeLeft -= Time.deltaTime;
            if (timeLeft < 0 && !tutorialPlayed)
            {
                StartTutorial();
            }
        }

    }

    void StartTutorial()
    {
        tutorialScreenActive = true;
        buttonsTop.Play ("InGamBtnTopMoveUp");
        pauseButton.SetActive(false);
        fireButton.SetActive(false);
        joystickButton.SetActive(false);
        shieldButton.SetActive(false);
        inventoryButton.SetActive(false);
        tutorialButtons.SetActive(true);
        // Gameplay stays frozen until finishTutorial sets the time scale back to 1.
        Time.timeScale = 0;
        tutorialHolder.SetActive(true);
        // This flag stops the tutorial from restarting while timeLeft stays negative.
        tutorialPlayed = true;
    }
}
