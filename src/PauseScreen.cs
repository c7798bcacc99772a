/*
 * Drives a level's in-game overlays: pausing and resuming, the heal offer paid with points or a
 * rewarded ad, the exit-to-menu question, the rate and crowdfunding pop-ups, and the on-screen
 * control layout. The pause, heal, rate and crowdfunding overlays freeze play by setting
 * Time.timeScale to 0, disable the in-game buttons and slide panels in with Animator states.
 * Closing them restores the time scale and the button states. Update routes the Pause and Heal
 * inputs here, guarded by pausedScreenActive, healScreenActive and the game-over, tutorial and
 * gun-shop screens. Control layout and visibility persist in PlayerPrefs keys that Start reads
 * back on each scene load, while health and points live on GlobalControl.control.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Localization;
using UnityEngine.Advertisements;

public class PauseScreen : MonoBehaviour {
	
	/******/
	/* UI */
	/******/

	//Black screen in the background
	public GameObject blackScreen;
	//Panel with in-game buttons
	[SerializeField]
	public GameObject inGameButtonsTop;
	[SerializeField]
	public GameObject inGameButtonsBottom;
	/// <summary>
	/// Fetched from its panel in Start, as are the public animators below, so any Inspector value
	/// for those is replaced there.
	/// </summary>
	Animator topAnim;
	public Animator bottomAnim;
	public Animator blackScreenAnim;
	
	[SerializeField]
	private GameObject pauseButtons;
	public Animator pauseButtonsAnim;

	[SerializeField]
	private GameObject optionsBar;
	Animator optionsBarAnim;
	/// <summary>
	/// Records whether the options bar is showing, so Options() can alternate between its appear
	/// and disappear animations. ResumeGame and SaveUI reset it to false.
	/// </summary>
	bool appeared;
    [SerializeField]
    private GameObject questionToMenu;
	Animator questionToMenuAnim;
    [SerializeField]
    private GameObject rateUsBar;
    Animator rateUsBarAnim;
	public GameObject ailmentLogo;

    AudioSource audioSource;
    public AudioClip buySoundSuccess;
    public AudioClip buySoundFail;
	public LevelManager levelManager;
	/// <summary>
	/// Reassigned in Start from the Options component on optionsBar.
	/// </summary>
	public Options options;
	/// <summary>
	/// Found with FindObjectOfType in Start. Update reads its gunShopBarShowed flag on every Pause
	/// or Heal press.
	/// </summary>
	GunShopScreen gunShop;
    public GameObject healBar;
    Animator healBarAnim;
    public AudioClip buttonSound;
	/// <summary>
	/// Makes ShowHealBar act as a toggle. GoBackFromHeal clears it.
	/// </summary>
	bool healBarShowed;
	public GameObject gameOverScreen;
	public GameObject gunShopScreen;
	public GameObject tutorialScreen;
	/// <summary>
	/// pausedScreenActive blocks the Heal input and healScreenActive blocks the Pause input in
	/// Update.
	/// </summary>
	public bool pausedScreenActive, healScreenActive;
	
	[SerializeField]
	private GameObject kickstarterPopUp;
	Animator kickstarterAnim;

	public Animator customizeControlAnim;
	public GameObject pinJoytstickButton;
	public GameObject removeControlsButton;
	public Image joystickButtonImage, fireButtonImage;
	public GameObject shieldButton, gunButton;

	// Use this for initialization
	void Start () {
		
		//Save button default position
		if (!PlayerPrefs.HasKey("FirPosX")){
			// Only FirPosX is tested. Until SaveUI has stored a layout, the current positions of
			// the four controls are kept under init keys for ResetUI. Once a layout is saved,
			// those stored world positions are applied instead, with z forced to 0.
			PlayerPrefs.SetFloat("initFirPosX", fireButtonImage.GetComponent<RectTransform>().position.x);
			PlayerPrefs.SetFloat("initFirPosY", fireButtonImage.GetComponent<RectTransform>().position.y);
			
			PlayerPrefs.SetFloat("initJoyPosX", joystickButtonImage.GetComponent<RectTransform>().position.x);
			PlayerPrefs.SetFloat("initJoyPosY", joystickButtonImage.GetComponent<RectTransform>().position.y);

			PlayerPrefs.SetFloat("initShiPosX", shieldButton.GetComponent<RectTransform>().position.x);
			PlayerPrefs.SetFloat("initShiPosY", shieldButton.GetComponent<RectTransform>().position.y);
			
			PlayerPrefs.SetFloat("initGunPosX", gunButton.GetComponent<RectTransform>().position.x);
			PlayerPrefs.SetFloat("initGunPosY", gunButton.GetComponent<RectTransform>().position.y);
		}else {
			fireButtonImage.GetComponent<RectTransform>().position = new Vector3(PlayerPrefs.GetFloat("FirPosX"),PlayerPrefs.GetFloat("FirPosY"),0);
			joystickButtonImage.GetComponent<RectTransform>().position = new Vector3(PlayerPrefs.GetFloat("JoyPosX"),PlayerPrefs.GetFloat("JoyPosY"),0);
			shieldButton.GetComponent<RectTransform>().position = new Vector3(PlayerPrefs.GetFloat("ShiPosX"),PlayerPrefs.GetFloat("ShiPosY"),0);
			gunButton.GetComponent<RectTransform>().position = new Vector3(PlayerPrefs.GetFloat("GunPosX"),PlayerPrefs.GetFloat("GunPosY"),0);
		}

		// A removeControls value of 0 means the controls are shown (joystick at scale 1, fire
		// image enabled) and 1 means hidden (joystick scaled to 0, fire image disabled). A missing
		// key is created as 0, and any other stored value leaves the scene defaults and the label
		// untouched.
		if (!PlayerPrefs.HasKey("removeControls")){
			joystickButtonImage.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			fireButtonImage.GetComponent<Image>().enabled = true;
			// Localized strings hold the two characters backslash and n for line breaks, and
			// Replace turns each pair into a real newline for the label.
			removeControlsButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["hidecontrols"].Replace("\\n", ""+'\n');
			PlayerPrefs.SetInt("removeControls",0);
			PlayerPrefs.Save();
		}else {
			if(PlayerPrefs.GetInt("removeControls") == 0){
				joystickButtonImage.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
				fireButtonImage.GetComponent<Image>().enabled = true;
				removeControlsButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["hidecontrols"].Replace("\\n", ""+'\n');
			}else if (PlayerPrefs.GetInt("removeControls") == 1){
				joystickButtonImage.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0,0,0);
				fireButtonImage.GetComponent<Image>().enabled = false;
				removeControlsButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["unhidecontrols"].Replace("\\n", ""+'\n');
			}
		}

		// Only the button label follows pinJoystick here. A missing key is stored as 0, meaning
		// unpinned.
		if(!PlayerPrefs.HasKey("pinJoystick")){
			pinJoytstickButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["joystickUnpined"].Replace("\\n", ""+'\n');
			PlayerPrefs.SetInt("pinJoystick",0);
			PlayerPrefs.Save();
		}else  {
			if (PlayerPrefs.GetInt("pinJoystick") == 0){
				pinJoytstickButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["joystickUnpined"].Replace("\\n", ""+'\n');
			}else if (PlayerPrefs.GetInt("pinJoystick") == 1){
				pinJoytstickButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["joystickPined"].Replace("\\n", ""+'\n');
			}
		}

		// These lookups come after the PlayerPrefs block, so nothing above may use these fields.
		topAnim = inGameButtonsTop.GetComponent<Animator>();
        audioSource = gameObject.GetComponent<AudioSource>();
		bottomAnim = inGameButtonsBottom.GetComponent<Animator>();
		blackScreenAnim = blackScreen.GetComponent<Animator>();
		pauseButtonsAnim = pauseButtons.GetComponent<Animator>();
		optionsBarAnim = optionsBar.GetComponent<Animator>();
		appeared = false;
		options = optionsBar.GetComponent<Options>(); 
		questionToMenuAnim = questionToMenu.GetComponent<Animator>();
		rateUsBarAnim = rateUsBar.GetComponent<Animator>();
		kickstarterAnim = kickstarterPopUp.GetComponent<Animator>();
		gunShop = FindObjectOfType<GunShopScreen>();
		healBarAnim = healBar.GetComponent<Animator> ();

		// The pause buttons and options bar start hidden; PauseGame and Options activate them when
		// needed.
		pauseButtons.SetActive(false);
		optionsBar.SetActive(false);
	}

    // Update is called once per frame
    void Update() {
        if (Input.GetButtonDown("Heal")){
			// The heal bar opens only when no game-over, tutorial, pause or gun-shop screen is up.
			// Because ShowHealBar toggles, a second press closes it through GoBackFromHeal.
			if (!gameOverScreen.GetComponent<GameOverScreen>().gameOverScreenActive && !tutorialScreen.GetComponent<Tutorial>().tutorialScreenActive && !pausedScreenActive && !gunShop.gunShopBarShowed){
				ShowHealBar();
			}
		}
		if (Input.GetButtonDown("Pause")){
			// Pause toggles on Time.timeScale rather than on pausedScreenActive. It is refused
			// while the heal bar or a rate-us or crowdfunding pop-up is open, because those also
			// set the time scale to 0.
			if (!gameOverScreen.GetComponent<GameOverScreen>().gameOverScreenActive && !tutorialScreen.GetComponent<Tutorial>().tutorialScreenActive && !gunShop.gunShopBarShowed && !healScreenActive && !rateUsBar.activeSelf && !kickstarterPopUp.activeSelf){
				if (Time.timeScale == 0){
					ResumeGame();
				}else {
					PauseGame();
				}
			}
		}
	}

	//Pause the game with the menu buttons
	public void PauseGame() {
		pausedScreenActive = true;
		if (options != null){
			options.buttonDescription.SetActive(false);
		}
		// Bottom buttons are disabled rather than hidden, so they stay drawn but ignore clicks
		// while paused; ResumeGame re-enables them.
		Button[] buttonsArray;
		buttonsArray = inGameButtonsBottom.GetComponentsInChildren<Button>();
		
		foreach (Button item in buttonsArray)
			item.enabled = false;
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		pauseButtons.SetActive(true); 
		blackScreen.SetActive(true);
		// With the time scale at 0, the next Pause press in Update takes the ResumeGame branch.
		Time.timeScale = 0f;
		topAnim.Play("InGamBtnTopMoveUp");
		bottomAnim.Play("InGamBtnBottomMoveDown");
		blackScreenAnim.Play("FadeIn");
		pauseButtonsAnim.Play("PauseBtnMoveDown");
		// The heal bar also gets its move-up animation, the same state GoBackFromHeal uses to
		// close it.
		healBarAnim.Play("PauseBtnMoveUp");
	}

	//Resume the game
	public void ResumeGame() {
		Button[] buttonsArray;
		buttonsArray = inGameButtonsBottom.GetComponentsInChildren<Button>();
		
		foreach (Button item in buttonsArray)
			item.enabled = true;
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		// Time scale returns to 1 before WaitToDeactivate starts, because WaitForSeconds counts
		// scaled time and would not elapse at 0.
		Time.timeScale = 1f;
		inGameButtonsTop.SetActive(true);
		inGameButtonsBottom.SetActive(true);
		topAnim.Play("InGamBtnTopMoveDown");
		bottomAnim.Play("InGamBtnBottomMoveUp");
		blackScreenAnim.Play("FadeOut");
		// Clearing appeared makes the next Options call play the appear animation, even if the bar
		// was open when play resumed.
		appeared = false;
        // Keeps the black screen active for 0.4 s so its FadeOut animation can play before it is
        // switched off.
        StartCoroutine(WaitToDeactivate());
		if (options != null){
			options.buttonDescription.SetActive(false);
		}
		// The pause buttons stay active and are only animated out; PauseGame activates them again
		// anyway.
		pauseButtonsAnim.Play("PauseBtnMoveUp");
		pausedScreenActive = false;
	}

	IEnumerator WaitToDeactivate() {
		yield return new WaitForSeconds(0.4f);
		blackScreen.SetActive(false);
	}

    //Open options bar
    public void Options()
	{
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		// The bar is activated on every call, including when closing, so the disappear animation
		// has an active object to play on.
		optionsBar.SetActive(true);
		if (appeared == true){
			optionsBarAnim.Play("OptionsDisappear");
			appeared = false;
		}else {
			optionsBarAnim.Play("OptionsAppear");
			appeared = true;
		}
	}

    //Open "exit to menu" question
    public void MainMenu()
    {
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		// The question panel and the pause buttons swap places by animation only, and time stays
		// frozen.
		questionToMenu.SetActive(true);
        questionToMenuAnim.Play("PauseBtnMoveDown");
		pauseButtonsAnim.Play("PauseBtnMoveUp");
    }

    //Exit to menu
    public void YesToMenu()
    {
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		// Points and settings are saved first because loading MainMenu replaces this scene's
		// objects.
		GlobalControl.control.SavePointsAndGameSettings();
		SceneManager.LoadScene("MainMenu");
	}

	//Back to pause buttons
    public void NotToMenu()
    {
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		// Reverses MainMenu: the pause buttons slide back in and the question slides out.
		pauseButtons.SetActive(true);
		pauseButtonsAnim.Play("PauseBtnMoveDown");
        questionToMenuAnim.Play("PauseBtnMoveUp");
    }

    //Open store page to rate the game
    public void RateUsNow()
    {
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		rateUsBar.SetActive(true);
        // Opens the store page, then leaves the level in the same way as RateUsLater.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZenveRia.Ailment");
        // Time must run again so the 3-second wait in WaitToLoad can elapse.
        Time.timeScale = 1f;
        rateUsBarAnim.Play("PauseBtnMoveUp");
		PlayerPrefs.SetInt("rateUsBarActivated", 1);
		GlobalControl.control.SavePointsAndGameSettings();
		// While the next scene is pending, the LevelManager animations and loading screen cover
		// the transition and the joystick image is hidden.
		StartCoroutine(WaitToLoad());
		levelManager.blackScreen.Play("BlackScreenFadeIn");
		levelManager.topAnim.Play("InGamBtnTopMoveUp");
		levelManager.bottomAnim.Play("InGamBtnBottomMoveDown");
		levelManager.loadingScreen.SetActive(true);
		levelManager.joystick.GetComponent<Image>().enabled = false;
    }

    /// <summary>
    /// Same exit path as RateUsNow, without opening the store page or setting rateUsBarActivated.
    /// </summary>
    public void RateUsLater()
    {
        Time.timeScale = 1f;
        SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
        rateUsBarAnim.Play("PauseBtnMoveUp");
		GlobalControl.control.SavePointsAndGameSettings();
		StartCoroutine(WaitToLoad());
		levelManager.blackScreen.Play("BlackScreenFadeIn");
		levelManager.topAnim.Play("InGamBtnTopMoveUp");
		levelManager.bottomAnim.Play("InGamBtnBottomMoveDown");
		levelManager.loadingScreen.SetActive(true);
		levelManager.joystick.GetComponent<Image>().enabled = false;
	}

    //Watch ad and heal the player
    public void WatchAd(){
        SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		// Healing is offered only while the player is alive (healthPoints above 0). Otherwise the
		// heal bar closes and the fail sound plays.
		if (GlobalControl.control.healthPoints > 0){
			audioSource.clip = buySoundSuccess;
			if (audioSource != null) {
				audioSource.Play ();
			}
			ShowRewardedAd();
		}else{
			GoBackFromHeal();
			audioSource.clip = buySoundFail;
			if (audioSource != null) {
				audioSource.Play ();
			}
		}

	}

	public void ShowRewardedAd(){
        // When the rewardedVideo placement is not ready nothing happens, and no health is added.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
			// Health is raised here, right after Show is requested, with the gain capped at the
			// maximum. For example, with max 1000 and health 700 the gap of 300 exceeds 200,
			// giving 900. With health 850 the gap is 150, so health is set to 1000. A gap of
			// exactly 200 sets health to max, which is the same result.
			if (GlobalControl.control.maxHealthPoints - GlobalControl.control.healthPoints > 200){
				GlobalControl.control.healthPoints += 200;
			}else {
				GlobalControl.control.healthPoints = GlobalControl.control.maxHealthPoints;
			}
        }
    }
    private void HandleShowResult(ShowResult result)
    {
        // Only Finished calls HealWithAd; Skipped and Failed are just logged.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                HealWithAd();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

	/// <summary>
	/// Gives audio and health-bar feedback only; callers change healthPoints themselves.
	/// </summary>
	public void HealWithAd(){
        SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		levelManager.healthBar.GetComponent<Animator>().Play("HealthBarHitAnim");
	}

    //Cancel heal and go back to menu
    public void GoBackFromHeal()
    {
		healScreenActive = false;
        Button[] topButtonsArray, bottomButtonsArray;
		// Both top and bottom buttons are re-enabled, since ShowHealBar disabled the top ones.
		topButtonsArray = inGameButtonsTop.GetComponentsInChildren<Button>();
		bottomButtonsArray = inGameButtonsBottom.GetComponentsInChildren<Button>();

		foreach (Button item in topButtonsArray)
            item.enabled = true;
		foreach (Button item in bottomButtonsArray)
            item.enabled = true;
        SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
        // Resumes play that ShowHealBar froze. This method is also the close path when WatchAd
        // finds the player dead.
        Time.timeScale = 1f;
        bottomAnim.gameObject.SetActive(true);
        bottomAnim.Play("InGamBtnBottomMoveUp");
        blackScreenAnim.Play("FadeOut");
        healBarAnim.Play("PauseBtnMoveUp");
		options.buttonDescription.SetActive(false);
		levelManager.healthBar.GetComponent<Animator>().Play("HealthBarHitAnim");
        // Clearing healBarShowed lets the next ShowHealBar call open the bar again instead of
        // closing it.
        healBarShowed = false;
	}
	
	public void HealWithPoints(){
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
        // Requires a living player and at least 200 xPoints. For example, 250 xPoints pays 200 and
        // leaves 50, while 150 shows the no_points text in the options description and plays the
        // fail sound.
        if (GlobalControl.control.healthPoints > 0){
			if (GlobalControl.control.xPoints >= 200){
				audioSource.clip = buySoundSuccess;
				if (audioSource != null) {
					audioSource.Play ();
				}
				HealWithAd();
				GlobalControl.control.xPoints -= 200;
				// Same capped gain as ShowRewardedAd: add 200 while the gap to max exceeds 200,
				// otherwise fill to max.
				if (GlobalControl.control.maxHealthPoints - GlobalControl.control.healthPoints > 200){
					GlobalControl.control.healthPoints += 200;
				}else{
					GlobalControl.control.healthPoints = GlobalControl.control.maxHealthPoints;
				}
			}else{
				if (options != null){
					options.buttonDescription.SetActive(true);
					options.buttonDescription.GetComponent<Text>().text = Locale.CurrentLanguageStrings["no_points"].Replace("\\n", ""+'\n');
				}
				audioSource.clip = buySoundFail;
				if (audioSource != null) {
					audioSource.Play ();
				}
			}
		}else{
			audioSource.clip = buySoundFail;
			if (audioSource != null) {
				audioSource.Play ();
			}
		}
	}

	public void ShowHealBar()
    {
        // The first call opens the heal bar and the next call closes it through GoBackFromHeal.
        if (!healBarShowed){
			healScreenActive = true;
			Button[] topButtonsArray, bottomButtonsArray;
            topButtonsArray = inGameButtonsTop.GetComponentsInChildren<Button>();
            bottomButtonsArray = inGameButtonsBottom.GetComponentsInChildren<Button>();

            // Unlike PauseGame, the top buttons are disabled and the bottom ones stay enabled.
            // Pause input is blocked separately through healScreenActive.
            foreach (Button item in topButtonsArray)
                item.enabled = false;
            foreach (Button item in bottomButtonsArray)
                item.enabled = true;
            SoundManager.instance.RandomizeSfx(new AudioClip[] { buttonSound });
            blackScreen.SetActive(true);
            // Freezing time also makes GoBackFromHeal responsible for setting it back to 1.
            Time.timeScale = 0f;
            bottomAnim.Play("InGamBtnBottomMoveDown");
            blackScreenAnim.Play("FadeIn");
            healBar.SetActive(true);
            healBarAnim.Play("PauseBtnMoveDown");
            healBarShowed = true;
        }else{
			GoBackFromHeal();
		}
		
	}

    public void RateUsMenu() {
		// pausedScreenActive blocks the Heal input and the active rateUsBar blocks the Pause input
		// in Update, so only the pop-up's buttons end this state.
		pausedScreenActive = true;
		Button[] buttonsArray;
        buttonsArray = inGameButtonsBottom.GetComponentsInChildren<Button>();
		
        foreach (Button item in buttonsArray)
            item.enabled = false;
        SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
        blackScreen.SetActive(true);
        Time.timeScale = 0f;
        rateUsBar.SetActive(true);
        rateUsBarAnim.Play("PauseBtnMoveDown");
        topAnim.Play("InGamBtnTopMoveUp");
        bottomAnim.Play("InGamBtnBottomMoveDown");
        blackScreenAnim.Play("FadeIn");
    }

	public void KickstarterPopUp() {
		// Same freeze and layout as RateUsMenu, using the crowdfunding pop-up and its animator.
		pausedScreenActive = true;
		Button[] buttonsArray;
		buttonsArray = inGameButtonsBottom.GetComponentsInChildren<Button>();
		
		foreach (Button item in buttonsArray)
			item.enabled = false;
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		blackScreen.SetActive(true);
		Time.timeScale = 0f;
		kickstarterPopUp.SetActive(true);
		kickstarterAnim.Play("PauseBtnMoveDown");
		topAnim.Play("InGamBtnTopMoveUp");
		bottomAnim.Play("InGamBtnBottomMoveDown");
		blackScreenAnim.Play("FadeIn");
	}

    //Open Kickstarter page
    public void Follow()
    {
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		kickstarterPopUp.SetActive(true);
        // Opens the project page, then leaves the level in the same way as NotNow.
        Application.OpenURL("https://www.kickstarter.com/projects/zenveria/ailment-endurance/");
        Time.timeScale = 1f;
        kickstarterAnim.Play("PauseBtnMoveUp");
		GlobalControl.control.SavePointsAndGameSettings();
		StartCoroutine(WaitToLoad());
		levelManager.blackScreen.Play("BlackScreenFadeIn");
		levelManager.topAnim.Play("InGamBtnTopMoveUp");
		levelManager.bottomAnim.Play("InGamBtnBottomMoveDown");
		levelManager.loadingScreen.SetActive(true);
		levelManager.joystick.GetComponent<Image>().enabled = false;
    }

    public void NotNow()
    {
        // Time resumes before WaitToLoad starts so its scaled-time wait can finish.
        Time.timeScale = 1f;
        SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
        kickstarterAnim.Play("PauseBtnMoveUp");
		GlobalControl.control.SavePointsAndGameSettings();
		StartCoroutine(WaitToLoad());
		levelManager.blackScreen.Play("BlackScreenFadeIn");
		levelManager.topAnim.Play("InGamBtnTopMoveUp");
		levelManager.bottomAnim.Play("InGamBtnBottomMoveDown");
		levelManager.loadingScreen.SetActive(true);
		levelManager.joystick.GetComponent<Image>().enabled = false;
	}
    
    IEnumerator WaitToLoad()
    {
		// WaitForSeconds uses scaled time, and each caller sets Time.timeScale to 1 first. After 3
		// s, the scene that follows this one in build order is loaded.
		yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}

	public void SaveUI(){
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		// Ends drag customizing on each drag button in the options bar before the positions are
		// read.
		foreach(DragButton item in options.dragButtons)
			item.customizeUI = false;

		// Writing FirPosX also makes Start skip the init capture and apply these positions on
		// later scene loads.
		PlayerPrefs.SetFloat("FirPosX", fireButtonImage.GetComponent<RectTransform>().position.x);
		PlayerPrefs.SetFloat("FirPosY", fireButtonImage.GetComponent<RectTransform>().position.y);

		PlayerPrefs.SetFloat("JoyPosX", joystickButtonImage.GetComponent<RectTransform>().position.x);
		PlayerPrefs.SetFloat("JoyPosY", joystickButtonImage.GetComponent<RectTransform>().position.y);

		PlayerPrefs.SetFloat("ShiPosX", shieldButton.GetComponent<RectTransform>().position.x);
		PlayerPrefs.SetFloat("ShiPosY", shieldButton.GetComponent<RectTransform>().position.y);

		PlayerPrefs.SetFloat("GunPosX", gunButton.GetComponent<RectTransform>().position.x);
		PlayerPrefs.SetFloat("GunPosY", gunButton.GetComponent<RectTransform>().position.y);

		PlayerPrefs.Save();

		Button[] buttonsArray;
		buttonsArray = inGameButtonsBottom.GetComponentsInChildren<Button>();
		
		foreach (Button item in buttonsArray)
			item.enabled = true;

		// Time scale returns to 1 before WaitToDeactivate is started, for the same reason as in
		// ResumeGame.
		Time.timeScale = 1f;
		inGameButtonsTop.SetActive(true);
		inGameButtonsBottom.SetActive(true);
		topAnim.Play("InGamBtnTopMoveDown");
		appeared = false;
        StartCoroutine(WaitToDeactivate());
		if (options != null){
			options.buttonDescription.SetActive(false);
		}
		// Slides the control-customizing panel out of play.
		customizeControlAnim.Play("InGamBtnTopMoveUp");
	}

	public void ResetUI(){
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		// Restores shown controls and the unpinned label, matching the removeControls and
		// pinJoystick values of 0 stored below.
		joystickButtonImage.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
		fireButtonImage.GetComponent<Image>().enabled = true;
		removeControlsButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["hidecontrols"].Replace("\\n", ""+'\n');
		pinJoytstickButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["joystickUnpined"].Replace("\\n", ""+'\n');

		// Uses the init positions captured by Start. PlayerPrefs.GetFloat returns 0 for a missing
		// key.
		fireButtonImage.GetComponent<RectTransform>().position = new Vector3(PlayerPrefs.GetFloat("initFirPosX"),PlayerPrefs.GetFloat("initFirPosY"),0);
		joystickButtonImage.GetComponent<RectTransform>().position = new Vector3(PlayerPrefs.GetFloat("initJoyPosX"),PlayerPrefs.GetFloat("initJoyPosY"),0);
		shieldButton.GetComponent<RectTransform>().position = new Vector3(PlayerPrefs.GetFloat("initShiPosX"),PlayerPrefs.GetFloat("initShiPosY"),0);
		gunButton.GetComponent<RectTransform>().position = new Vector3(PlayerPrefs.GetFloat("initGunPosX"),PlayerPrefs.GetFloat("initGunPosY"),0);

		PlayerPrefs.SetInt("pinJoystick",0);
		PlayerPrefs.SetInt("removeControls",0);
		PlayerPrefs.Save();
	}

	public void RemoveControls(){
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		// Flips removeControls between 0 and 1, applying the same scale, image and label rules
		// Start uses. Any other stored value changes nothing.
		if (PlayerPrefs.GetInt("removeControls") == 0){
			joystickButtonImage.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0,0,0);
			fireButtonImage.GetComponent<Image>().enabled = false;

			removeControlsButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["unhidecontrols"].Replace("\\n", ""+'\n');
			PlayerPrefs.SetInt("removeControls",1);
			PlayerPrefs.Save();
		}else if (PlayerPrefs.GetInt("removeControls") == 1){
			joystickButtonImage.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			fireButtonImage.GetComponent<Image>().enabled = true;
			removeControlsButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["hidecontrols"].Replace("\\n", ""+'\n');
			PlayerPrefs.SetInt("removeControls",0);
			PlayerPrefs.Save();
		}
	}

	public void LockJoystick(){
		SoundManager.instance.RandomizeSfx(new AudioClip[] {buttonSound});
		// Flips pinJoystick between 0 and 1 and relabels the button. Within this class the flag
		// drives nothing but that label.
		if (PlayerPrefs.GetInt("pinJoystick") == 0){
			pinJoytstickButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["joystickPined"].Replace("\\n", ""+'\n');
			PlayerPrefs.SetInt("pinJoystick",1);
			PlayerPrefs.Save();
		}else if (PlayerPrefs.GetInt("pinJoystick") == 1){
			pinJoytstickButton.GetComponentInChildren<Text>().text = Locale.CurrentLanguageStrings["joystickUnpined"].Replace("\\n", ""+'\n');
			PlayerPrefs.SetInt("pinJoystick",0);
			PlayerPrefs.Save();
		}
	}
}
