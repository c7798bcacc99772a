/*
 * Runs the game-over flow. On the first frame the player is inactive, Update starts a coroutine
 * that waits two to three seconds and then calls GameOver. GameOver pauses time, disables the
 * bottom in-game buttons, marks didDie in GlobalControl and plays the fade and menu animations.
 * The public button handlers leave that state by restoring Time.timeScale where needed and loading
 * a scene, using GlobalControl to save, load and adjust points and health. The points and
 * killed-enemy counters are refreshed from GlobalControl every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameOverScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject blackScreen;

    private Animator blackScreenAnim;

    [SerializeField]
    private GameObject gameOverButtons;

    private Animator gameOverButtonsAnim;

    private PlayerController player;

    [SerializeField]
    private GameObject inGameButtonsTop;

    [SerializeField]
    private GameObject inGameButtonsBottom;

    private Animator topAnim;

    private Animator bottomAnim;

    public Text pointsCount;

    public Text enemyCount;

    [SerializeField]
    private Animator reviveButton;

    public AudioClip buySoundSuccess;

    public AudioClip buySoundDenied;

    private AudioSource audioSource;

    [SerializeField]
    private GameObject questionBar;

    private Animator questionBarAnim;

    public bool gameOverScreenActive;
    private bool reloading;
    // Start is called before the first frame update
    void Start()
    {
        blackScreenAnim = blackScreen.GetComponent<Animator>();
        gameOverButtonsAnim = gameOverButtons.GetComponent<Animator>();
        player = FindObjectOfType<PlayerController>();
        topAnim = inGameButtonsTop.GetComponent<Animator>();
        bottomAnim = inGameButtonsBottom.GetComponent<Animator>();
        pointsCount.text = GlobalControl.control.xPoints.ToString();
        audioSource = gameObject.GetComponent<AudioSource>();
        questionBarAnim = questionBar.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (player.gameObject.activeSelf == false && !reloading)
        {
            // Only the first frame the player is inactive starts the wait for GameOver.
            reloading = true;
            StartCoroutine(ReloadLevel());
        }

        pointsCount.text = GlobalControl.control.xPoints.ToString();

        enemyCount.text = GlobalControl.control.killedEnemies.ToString();
    }


    IEnumerator ReloadLevel()
    {
        // WaitForSeconds uses scaled time. It runs while timeScale is still 1, because GameOver is
        // what sets it to 0.
        yield return new WaitForSeconds(Random.Range(2f, 3f));
        GameOver();
    }

    public void GameOver()
    {
        gameOverScreenActive = true;

        Button[] buttons = inGameButtonsBottom.GetComponentsInChildren<Button>();

        foreach (Button x in buttons)
        {
            // Disabling the Button components leaves the buttons visible but stops them responding
            // to clicks.
            x.enabled = false;
        }

        audioSource.clip = buySoundDenied;
        audioSource.Play();

        GlobalControl.control.didDie = true;
        blackScreen.SetActive(true);
        // Freezes scaled time. RestartLevel, ReviveWithAd and a successful Revive set it back to 1
        // before loading a scene.
        Time.timeScale = 0;
        topAnim.Play("InGamBtnTopMoveUp");
        bottomAnim.Play("InGamBtnBottomMoveDown");
        blackScreenAnim.Play("FadeIn");
        gameOverButtonsAnim.Play("PauseBtnMoveDown");

    }

    public void MainMenu()
    {
        GlobalControl.control.SavePointsAndGameSettings();
        SceneManager.LoadScene("MainMenu");
    }

    public void ExitGame()
    {
        Application.Quit();

    }

    public void RestartLevel()
    {
        // Saves first, then reloads the saved data and the level stored in savedLevel.
        GlobalControl.control.SavePointsAndGameSettings();
        Time.timeScale = 1;
        GlobalControl.control.Load();
        GlobalControl.control.LoadPointsAndGameSettings();
        SceneManager.LoadScene(GlobalControl.control.savedLevel);
        gameOverScreenActive = false;
    }

    public void Revive()
    {
        // Reviving costs 200 points, so 350 leaves 150. With fewer points, the denied sound plays
        // and the screen stays as it is.
        if (GlobalControl.control.xPoints >= 200)
        {
            Time.timeScale = 1;
            GlobalControl.control.Load();
            GlobalControl.control.SavePointsAndGameSettings();
            // LoadScene does not switch scenes until later in the frame, so the point, health and
            // compHealthPoints changes below are made before the reload takes effect.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            GlobalControl.control.xPoints -= 200;
            GlobalControl.control.healthPoints = GlobalControl.control.maxHealthPoints;
            GlobalControl.control.didDie = false;
            audioSource.clip = buySoundSuccess;
            audioSource.Play();

            for (int i = 0; i < GlobalControl.control.compHealthPoints.Length; i++)
            {
                // Each compHealthPoints entry is reset to the same fixed 1200.
                GlobalControl.control.compHealthPoints[i] = 1200;
            }
        }
        else
        {
            audioSource.clip = buySoundDenied;
            audioSource.Play();
        }
    }

    public void ReviveWithAd()
    {
        // Works like Revive but is free: there is no point check or deduction, no save, and didDie
        // is left as it is.
        Time.timeScale = 1;
        GlobalControl.control.Load();
        GlobalControl.control.healthPoints = GlobalControl.control.maxHealthPoints;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        audioSource.clip = buySoundSuccess;
        if (audioSource != null) { audioSource.Play(); }


        for (int i = 0; i < GlobalControl.control.compHealthPoints.Length; i++)
        {
            GlobalControl.control.compHealthPoints[i] = 1200;
        }
    }

    public void WatchAd()
    {
        ShowRewardedAd();
    }
    /// <summary>
    /// Revives at once through ReviveWithAd, with no ad result involved.
    /// </summary>
    public void ShowRewardedAd()
    {
        ReviveWithAd();
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only a Finished result revives; Skipped and Failed only log.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                ReviveWithAd();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
