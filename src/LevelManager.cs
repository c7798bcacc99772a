/*
 * Sets up one level scene on load and keeps its HUD in step with shared game state every frame.
 * Start saves the scene name as the saved level, swaps the shared music source to the ambient
 * clip, fixes the frame rate and places the player at the start point. It then caches the player's
 * attack and text components, every Enemy and CompanionText, and shows the companions flagged in
 * GlobalControl, before LevelSetup sets the title and enemy health for the build index. Update
 * polls GlobalControl.control each frame for the shield, gun shop, health, points, skip button and
 * minimap.
 */
using Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Needs one PlayerController in the scene with AttackController and PlayerText children, because
/// Start and Update use them without null checks.
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// The top and bottom in-game button bars are slid into view 0.7 seconds after Start and again
    /// by Resume.
    /// </summary>
    [SerializeField] public Animator topAnim;
    [SerializeField] public Animator bottomAnim;
    public Text pointsText;
    public GameObject loadingScreen;
    /// <summary>
    /// Spawn marker; Start moves the player onto its position.
    /// </summary>
    [SerializeField] GameObject levelStartPoint;
    PlayerController player;
    /// <summary>
    /// Its Text gets the level title from LevelSetup; it is shown in Start and hidden by
    /// WaitToDeactivate seven seconds later.
    /// </summary>
    [SerializeField] GameObject levelName;
    public Animator gunDescriptionPanelAnim;
    public Text healthText;
    public GameObject canvas;

    /// <summary>
    /// Each frame, Update closes it while the player or an active companion is near an enemy and
    /// pops it up otherwise.
    /// </summary>
    [SerializeField] Animator minimap;
    /// <summary>
    /// Fetched once in Start; its IsEnemyAround flag, together with the companion controller's,
    /// drives the minimap and gun shop button.
    /// </summary>
    AttackController attackController;
    CompanionAttackController companionAttackController;
    /// <summary>
    /// Its GameObject is active only while GlobalControl.control.weaponryOn is true, as Update sets
    /// every frame.
    /// </summary>
    [SerializeField] Animator gunShopAnim;

    /// <summary>
    /// Indexed in parallel with GlobalControl.control.companionsAvailable, so it needs an entry for
    /// every index that can be flagged true.
    /// </summary>
    public GameObject[] companions;
    /// <summary>
    /// Passed to AcivateCompanions from Start, which replaces its local copy with each available
    /// index.
    /// </summary>
    [HideInInspector] public int whichCompanion;

    /// <summary>
    /// Its Image is enabled in Start and on Resume; Resume also resets its anchored position.
    /// </summary>
    [SerializeField] public GameObject joystick;
    /// <summary>
    /// Pause menu object, hidden in Start and by Resume.
    /// </summary>
    [SerializeField] GameObject resume;

    public Animator blackScreen;
    /// <summary>
    /// Its Button is interactable only while GlobalControl.control.shieldButtonOn is true,
    /// refreshed every frame.
    /// </summary>
    public GameObject shield;
    /// <summary>
    /// Build index of the active scene, set in Start just before LevelSetup reads it; only 2
    /// through 18 match a case.
    /// </summary>
    public int sceneID;
    /// <summary>
    /// Latches after the gun shop sound first plays. It never resets, so the sound plays once per
    /// LevelManager lifetime even if weaponry goes off and on again.
    /// </summary>
    bool played = false;
    public AudioClip gunShopSound;
    public AudioClip shieldOnSound;
    /// <summary>
    /// Snapshot of the Enemy objects taken in Start; enemies that appear later don't get
    /// LevelSetup's health.
    /// </summary>
    Enemy[] enemies;
    public AudioClip shieldIsActiveAlready;
    public GameObject gunInventoryButton;
    /// <summary>
    /// Shown and moved over the speaking character by Update; only Start and SkipPlayerText hide
    /// it.
    /// </summary>
    public GameObject textSkipButton;
    PlayerText playerText;
    /// <summary>
    /// Collected in Start; entries can be destroyed later, so Update and SkipPlayerText skip null
    /// ones.
    /// </summary>
    CompanionText[] companionTexts;
    public GameObject healthBar;
    string myString;
    public GameObject[] deathVFXs;
    public bool addHP;
    public bool addXP;
    /// <summary>
    /// Start applies this to Application.targetFrameRate, and Update copies it again whenever the
    /// two differ.
    /// </summary>
    public int targetFrameRate = 30;
    /// <summary>
    /// Awake runs before any Start in the scene, so everything under the canvas is already active
    /// when other components' Start methods run.
    /// </summary>
    private void Awake()
    {
        canvas.SetActive(true);
    }
    /// <summary>
    /// Order matters here: the player must be found before its components are read, and sceneID and
    /// enemies must be set before LevelSetup runs.
    /// </summary>
    void Start()
    {
         // rate us bar activated on start
        PlayerPrefs.SetInt("rateUsBarActivated", 1);
        // This is only the default: LevelSetup, called later in this method, writes 0 for build
        // index 5 and 1 for index 18, so in index 5 the flag ends as 0.
        PlayerPrefs.Save();
        
        // Same first-use language pick as LocalizeBase.Start; doing it here chooses the language
        // before LevelSetup reads Locale.CurrentLanguageStrings.
        if (!Locale.currentLanguageHasBeenSet)
        {
            Locale.currentLanguageHasBeenSet = true;
            LocalizeBase.SetCurrentLanguage(Locale.PlayerLanguage);
        }
        // Stays hidden until Update finds an enabled player or companion text.
        textSkipButton.SetActive(false);
        Scene scene = SceneManager.GetActiveScene();
        // The active scene's name becomes the saved level, and GlobalControl persists it before
        // the rest of the level setup runs.
        GlobalControl.control.savedLevel = scene.name;
        GlobalControl.control.Save();
        GlobalControl.control.SavePointsAndGameSettings();
        GlobalControl.control.LoadPointsAndGameSettings();
        // change the lisening from menu to game
        if (SoundManager.instance.menuMusicSource.isPlaying)
        {
            // Reuses the single menu music source for the ambient clip; when that source is
            // silent, nothing starts playing here.
            SoundManager.instance.menuMusicSource.Stop(); // stop playing the menu music
            SoundManager.instance.menuMusicSource.clip = SoundManager.instance.ambientSound; // change the audio clip
            SoundManager.instance.menuMusicSource.Play(); // start playing the new music
        }
        // Unity ignores targetFrameRate on desktop platforms while vSyncCount is non-zero, hence
        // vSync is switched off on the next line.
        Application.targetFrameRate = targetFrameRate;
        QualitySettings.vSyncCount =0;
        blackScreen.Play("BlackScrFadeOut");
        canvas.SetActive(true);
        // The button bars slide in 0.7 seconds later, after the fade-out has started.
        StartCoroutine(WaitToActivate());
        player = FindObjectOfType<PlayerController>();
        player.transform.position = levelStartPoint.transform.position;
        levelStartPoint.transform.position = player.transform.position;
        // Made visible now, and LevelSetup below fills in its text in the same frame.
        levelName.gameObject.SetActive(true);
        StartCoroutine(WaitToDeactivate());
        playerText = player.GetComponentInChildren<PlayerText>();
        // Must come before LevelSetup, whose switch reads it.
        sceneID = SceneManager.GetActiveScene().buildIndex;
        attackController = player.GetComponentInChildren<AttackController>();
        // FindObjectsOfType returns only active objects, so inactive enemies keep their own
        // health.
        enemies = FindObjectsOfType<Enemy>();
        // Null when the level has no active CompanionAttackController; Update checks for that
        // before using it.
        companionAttackController = FindObjectOfType<CompanionAttackController>();
        AcivateCompanions(whichCompanion);
        resume.SetActive(false);

        // Runs only after enemies are cached and sceneID is set.
        LevelSetup();
        loadingScreen.SetActive(false);
        joystick.GetComponent<Image>().enabled = true;
        // Each pass stores the same scene-wide search; the result is the list that Update and
        // SkipPlayerText walk.
        for (int i = 0; i < companions.Length; i++)
        {
            companionTexts = FindObjectsOfType<CompanionText>();
        }
    }
    /// <summary>
    /// Each case from 2 to 18 sets the title from key levelname(N-1) and rerolls the health of
    /// every non-boss enemy within a level-specific range. It then shifts that health by
    /// difficulty: 1 subtracts a level-specific amount and 3 adds 10. A difficulty of 2 or any
    /// other value keeps the roll, including the 0 that PlayerPrefs.GetInt returns for a missing
    /// key. Other build indices change nothing. Example for index 4: Random.Range(15, 20) gives 15
    /// to 19, easy turns that into 9 to 13 and hard into 25 to 29.
    /// </summary>
    public void LevelSetup() // setups level difficulty and other setings here
    {
        switch (sceneID)
        {
            case 2:
                // Replace turns each literal backslash-n pair in the stored string into a real
                // newline, so a title can span lines.
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname1"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    // Bosses keep whatever health they already have.
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        // The integer overload of Random.Range excludes its upper bound, so 12 and
                        // 13 always yield 12.
                        enemyInstance.healthPoints = UnityEngine.Random.Range(12, 13); // level 1  12
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            // Easy: 12 becomes 7.
                            enemyInstance.healthPoints -= 5;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            // Hard: 12 becomes 22.
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 3:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname2"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        // Rolls 13 or 14; easy then gives 7 or 8, and hard gives 23 or 24.
                        enemyInstance.healthPoints = UnityEngine.Random.Range(13, 15); // level 2  13
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 6;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 4:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname3"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(15, 20); // level 3  15
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 6;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 5:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname4"].Replace("\\n", string.Empty + '\n');
                // Turns the rate-us flag off after Start turned it on; index 18 turns it back on.
                PlayerPrefs.SetInt("rateUsBarActivated", 0);
                PlayerPrefs.Save();
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        // Rolls 17 to 24; easy gives 10 to 17 and hard 27 to 34.
                        enemyInstance.healthPoints = UnityEngine.Random.Range(17, 25); // level 4 17
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 7;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 6:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname5"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(19, 30); // level 5 19
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 8;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 7:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname6"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(22, 33); // level 6 22
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 9;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 8:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname7"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        // Rolls 25 to 36; easy gives 15 to 26 and hard 35 to 46.
                        enemyInstance.healthPoints = UnityEngine.Random.Range(25, 37); // level 7 25 
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 10;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 9:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname8"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(30, 42); // level 8 30
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 10;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 10:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname9"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(35, 46); // level 9 35
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 10;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 11:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname10"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(37, 52); // level 10 37
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 10;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 12:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname11"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(38, 57); // level 11 38
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 10;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 13:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname12"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(43, 62); // level 12 43
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 10;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 14:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname13"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(50, 65); // level 13 50 
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 10;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 15:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname14"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        // Rolls 55 to 69; from this level the easy reduction grows to 11.
                        enemyInstance.healthPoints = UnityEngine.Random.Range(55, 70); // level 14 55
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 11;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 16:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname15"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(60, 75); // level 15 60
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 11;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 17:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname16"].Replace("\\n", string.Empty + '\n');
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        enemyInstance.healthPoints = UnityEngine.Random.Range(65, 80); // level 16 65    
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 13;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
            case 18:
                levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname17"].Replace("\\n", string.Empty + '\n');
                // Turns the rate-us flag back on after index 5 turned it off.
                PlayerPrefs.SetInt("rateUsBarActivated", 1);
                PlayerPrefs.Save();
                foreach (Enemy enemyInstance in enemies)
                {
                    if (enemyInstance.GetComponent<Boss>() == null)
                    {
                        // Rolls 70 to 89; easy gives 55 to 74 and hard 80 to 99.
                        enemyInstance.healthPoints = UnityEngine.Random.Range(70, 90); // level 17 70  
                        if (PlayerPrefs.GetInt("difficulty") == 1)
                        {
                            enemyInstance.healthPoints -= 15;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 2)
                        {
                            enemyInstance.healthPoints = enemyInstance.healthPoints;
                        }
                        else if (PlayerPrefs.GetInt("difficulty") == 3)
                        {
                            enemyInstance.healthPoints += 10;
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// The loop variable overwrites the parameter, so the argument does not choose a companion.
    /// Every index flagged true in GlobalControl.control.companionsAvailable gets its companion
    /// shown, marked readyToGo, and its child IteractController disabled. Indices flagged false are
    /// left as they are, not deactivated.
    /// </summary>
    public void AcivateCompanions(int whichCompanion)
    {
        for (int i = 0; i < GlobalControl.control.companionsAvailable.Length; i++)
        {
            if (GlobalControl.control.companionsAvailable[i] == true)
            {
                whichCompanion = i;
                companions[whichCompanion].SetActive(true);
                companions[whichCompanion].GetComponent<Companion>().readyToGo = true;
                companions[whichCompanion].GetComponentInChildren<IteractController>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Only sets the persistent flag; the companion appears the next time AcivateCompanions runs,
    /// which in this class happens in Start.
    /// </summary>
    public void SetCompanion(int whichCompanion)
    {
        GlobalControl.control.companionsAvailable[whichCompanion] = true;
    }
    /// <summary>
    /// Clears the flag but leaves a companion that is already shown active.
    /// </summary>
    public void DeleteCompanion(int whichCompanion)
    {
        GlobalControl.control.companionsAvailable[whichCompanion] = false;
    }
    /// <summary>
    /// Turns GlobalControl.control.playerInvincibleOn on once; a press while it is already on only
    /// plays the "already active" sound. Nothing in this class turns it off.
    /// </summary>
    public void AcivateShield()
    {
        if (GlobalControl.control.playerInvincibleOn == false)
        {
            SoundManager.instance.RandomizeSfx(shieldOnSound); // shield on sound                   
            GlobalControl.control.playerInvincibleOn = true; // you`re not getting hurt anymore while this is true

        }
        else
        {
            SoundManager.instance.RandomizeSfx(shieldIsActiveAlready); // shield is on sound
        }
    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so a timeScale of 0 holds the bars back until time
    /// resumes.
    /// </summary>
    IEnumerator WaitToActivate()
    {
        yield return new WaitForSeconds(0.7f);
        topAnim.Play("InGamBtnTopMoveDown");
        bottomAnim.Play("InGamBtnBottomMoveUp");
    }
    /// <summary>
    /// Also writes pointsText at once, although Update rewrites it every frame.
    /// </summary>
    public void AddPoints(int pointsToAdd) // used for experiance
    {
        GlobalControl.control.xPoints += pointsToAdd;
        pointsText.text = GlobalControl.control.xPoints.ToString();
    }
    /// <summary>
    /// Adds to the persistent kill count only; nothing on screen changes here.
    /// </summary>
    public void AddDeadBody(int killedEnemyToAdd)
    {
        GlobalControl.control.killedEnemies += killedEnemyToAdd;
    }
    /// <summary>
    /// Seven seconds of scaled game time, so a pause with timeScale 0 keeps the title on screen.
    /// </summary>
    IEnumerator WaitToDeactivate() // used to deactivate the level name on the screen
    {
        yield return new WaitForSeconds(7f);
        levelName.gameObject.SetActive(false);
    }
    /// <summary>
    /// Polls shared state every frame instead of reacting to events. It handles shield input, skip
    /// button placement, button states, frame rate, the gun shop, HUD text and the minimap.
    /// playerText and attackController must have been set by Start.
    /// </summary>
    private void Update()
    {
        // The Shield input acts only while the shield button is enabled.
        if (Input.GetButtonDown("Shield"))
        {
            if (GlobalControl.control.shieldButtonOn)
            {
                AcivateShield();
            }
        }
        // setting the skip button location on text
        if (playerText.textComponent.enabled == true)
        {
            // Once shown, it stays shown after the text is disabled; only SkipPlayerText hides it
            // again.
            textSkipButton.SetActive(true);
            // The button sits at the screen position of the text object's first child.
            var screenPos = Camera.main.WorldToScreenPoint(playerText.transform.GetChild(0).transform.position);
            textSkipButton.transform.position = screenPos;
        }        
        // Checked after the player text, so if several texts show at once, the last enabled
        // companion text decides where the button sits.
        foreach (CompanionText item in companionTexts)
        {
            if(item != null)
            {
                if (item.textComponent.enabled == true)
                {
                    textSkipButton.SetActive(true);
                    var screenPos = Camera.main.WorldToScreenPoint(item.transform.GetChild(0).transform.position);
                    textSkipButton.transform.position = screenPos;
                }
            }
        }
        // Mirrors the flag every frame, so a change made elsewhere shows on the next frame.
        if (GlobalControl.control.shieldButtonOn)
        {
            shield.GetComponent<Button>().interactable = true;
        }
        else
        {
            shield.GetComponent<Button>().interactable = false;
        }
        if(targetFrameRate != Application.targetFrameRate)
        {
            Application.targetFrameRate = targetFrameRate;
        }
        // The gun shop button follows weaponryOn every frame; its sound plays only on the first
        // frame weaponry is on.
        if (GlobalControl.control.weaponryOn)
        {
            
            gunShopAnim.gameObject.SetActive(true);
            if (played == false)
            {
                SoundManager.instance.RandomizeSfx(gunShopSound);
                played = true;
            }
        }            
        else
            gunShopAnim.gameObject.SetActive(false);

        // Rewritten every frame, so changes to xPoints or health made anywhere appear without a
        // call here.
        pointsText.text = GlobalControl.control.xPoints.ToString();
        healthText.text = GlobalControl.control.healthPoints.ToString() + "/" + GlobalControl.control.maxHealthPoints.ToString();

        // Below 40 the health text turns red, as with 39/100; at 40 or more it uses the fixed HUD
        // colour.
        if (GlobalControl.control.healthPoints < 40)
            healthText.color = Color.red;
        else
            healthText.color = new Color32(191, 214, 110, 213);

        // With a companion controller, the minimap hides if the player or an active companion is
        // near an enemy. The gun shop button hides and shows only while weaponry is on.
        if (companionAttackController != null)
        {
            // The companion's IsEnemyAround counts only while its GameObject is active.
            if (attackController.IsEnemyAround || (companionAttackController.gameObject.activeSelf && companionAttackController.IsEnemyAround)) // if player is around the enemy - Hide the minimap
            {
                minimap.Play("MinimapClose");
                if (GlobalControl.control.weaponryOn)
                {
                    gunShopAnim.Play("GunShopButtonHide");
                }
            }
            else if (!attackController.IsEnemyAround || (companionAttackController.gameObject.activeSelf && !companionAttackController.IsEnemyAround))
            {
                // This branch runs whenever the first test failed, because then the player is not
                // near an enemy and the left operand is already true.
                if (minimap.gameObject.activeSelf)
                {
                    minimap.Play("MinimapPopUp");
                }
                if (GlobalControl.control.weaponryOn)
                {
                    gunShopAnim.Play("GunShopButtonShow");
                }
            }
        }
        else if (attackController.IsEnemyAround) // if player is around the enemy - Hide the minimap
        {
            minimap.Play("MinimapClose");
            // The gun shop object was set active from weaponryOn earlier in this frame, so this
            // test matches the weaponryOn test in the companion branch.
            if (gunShopAnim.gameObject.activeSelf)
            {
                gunShopAnim.Play("GunShopButtonHide");
            }
        }
        else
        {
            minimap.Play("MinimapPopUp");
            if (gunShopAnim.gameObject.activeSelf)
            {
                gunShopAnim.Play("GunShopButtonShow");
            }
        }
    }

    /// <summary>
    /// Marks the player's line finished and disables the player's text component. The companion
    /// text components are disabled only when playerText exists. The button is hidden in every
    /// case, and Update shows it again only when some text component is enabled.
    /// </summary>
    public void SkipPlayerText()
    {
        if (playerText != null)
        {
            playerText.playerFinishedTalking = true;
            if (playerText.textComponent.enabled)
            {
                playerText.textComponent.enabled = false;
            }
            foreach (CompanionText item in companionTexts)
            {
                if (item != null)
                {
                    if (item.textComponent.enabled)
                    {
                        item.textComponent.enabled = false;
                    }
                }
            }
        }
        textSkipButton.SetActive(false);
    }
    /// <summary>
    /// Nothing here checks that the game was paused; calling it during play replays the bar
    /// animations and snaps the joystick to its fixed spot.
    /// </summary>
    public void Resume()
    {
        // unpause the game
        Time.timeScale = 1;
        // soowb inGameBottomButtons
        topAnim.Play("InGamBtnTopMoveDown");
        bottomAnim.Play("InGamBtnBottomMoveUp");
        // move joystick back
        joystick.GetComponent<Image>().enabled = true;
        joystick.GetComponent<RectTransform>().anchoredPosition = new Vector3(176, 140, 0);
        // close pause menu
        resume.SetActive(false);
    }
    /// <summary>
    /// Only raises addHP, and addXPButton below only raises addXP; this class never reads or clears
    /// either flag.
    /// </summary>
    public void addHPButton()
    {
        addHP = true;
    }
    public void addXPButton()
    {
        addXP = true;
    }
}
