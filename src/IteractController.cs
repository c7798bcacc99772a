/*
 * Runs every interactable object in the level from one component, with the inspector-chosen
 * IteractObject value selecting its behaviour. Start caches scene references (player, attack
 * controller, inventory, level manager, fire button) and replaces objectName with a localized
 * label for most kinds. Each frame Update compares the player's distance with detectPlayerRadius:
 * inside it, ActivateArrow spawns a labelled marker, swaps the fire button to its interact sprite
 * and blocks shooting; outside it, the marker is removed and shooting is allowed again. When the
 * Iteract or Fire button is pressed while the marker exists, the branch for this kind applies its
 * effect and calls DeactivateArrow, then ShootingWithDelay. The flags arrowCreated, hasBeenUsed
 * and iteractionObjectIsActive together decide when a marker may appear and how often an effect
 * may fire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class IteractController : MonoBehaviour
{

    /// <summary>
    /// Kinds of interactable; the chosen value picks the label key in Start, the proximity rule
    /// that creates the marker in Update, and the press branch that runs.
    /// </summary>
    public enum IteractObject
    {


        locker, computer, gun, gate, gateUnlocker, box, firstAidKit, companion, weaponryComputer, healthExtender, powerShield, speedIncreaser, xpPack, firePower, captainLog, companionDeadBody,
        easterEgg, recoveryCapsule, recoveryConsole, bed, solarMachine, robotBay, securityConsole, hal9000, container, gunRepair

    };

    /// <summary>
    /// Read every frame, so changing it at runtime switches the object to another kind's rules on
    /// the next Update.
    /// </summary>
    public IteractObject iteractObject;

    /// <summary>
    /// For the gun kind, an index into GlobalControl.control.gunsAvailable that is also passed to
    /// the inventory when the gun is picked up.
    /// </summary>
    [SerializeField] private int whichGun;
    /// <summary>
    /// Prefab spawned when a locker or box is opened; when it is unassigned the object is still
    /// marked used but nothing appears.
    /// </summary>
    [SerializeField] private GameObject objectInLocker;
    /// <summary>
    /// Prefab for the marker; ActivateArrow expects a child MeshRenderer and a child TextMesh on it
    /// for the label.
    /// </summary>
    [SerializeField] private GameObject arrowVFX;
    /// <summary>
    /// The live marker instance, destroyed by DeactivateArrow 0.1 s after that is called.
    /// </summary>
    private GameObject arrowClone;

    private Animator anim;
    /// <summary>
    /// Set after use; lockers, boxes and the console kinds only get a marker while it is false, so
    /// they can be used once. Guns, gates, companions and pickups do not check it.
    /// </summary>
    private bool hasBeenUsed = false;  //for use with locker and computer
    /// <summary>
    /// Reset to false by ActivateArrow and set to true once an effect has run, so each press branch
    /// fires its main effect at most once per marker appearance.
    /// </summary>
    private bool iteractionObjectIsActive;

    /// <summary>
    /// Label shown on the marker. Start overwrites it for most kinds, so the inspector value is
    /// only seen for gun objects without a Gun component, companion, companionDeadBody and
    /// easterEgg.
    /// </summary>
    [SerializeField]
    public string objectName;
    private FireButtonImage fireButtonImage;
    /// <summary>
    /// True from ActivateArrow until the player leaves the radius. DeactivateArrow does not clear
    /// it, so after a use no new marker appears until the player walks out and back in, and press
    /// branches that test it still pass.
    /// </summary>
    private bool arrowCreated;
    /// <summary>
    /// World-unit distance from the player at which the marker appears; Start forces it to 3 for
    /// gates.
    /// </summary>
    public float detectPlayerRadius;                 //player distance which iteract controller detect when activate write
    private PlayerController player;
    private InventoryManager inventoryManager;
    /// <summary>
    /// True while a marker is shown and cleared by DeactivateArrow; ShootingWithDelay reads it to
    /// decide whether to re-enable shooting.
    /// </summary>
    private bool arrowActive = false;
    private Gates gates;
    /// <summary>
    /// For gateUnlocker and hal9000, every Gates object whose gateNumber equals this value is
    /// unlocked.
    /// </summary>
    [SerializeField] private int gateToOpen;
    private AttackController attackController;
    private LevelManager levelManager;
    /// <summary>
    /// Heal amount for a first aid kit; the result is capped at maxHealthPoints.
    /// </summary>
    [SerializeField] private int healthPointsToAdd;

    private Companion companion;
    private PlayerText playerText;
    /// <summary>
    /// Index into GlobalControl.control.companionsAvailable; the companion is only added to the
    /// party when that entry is false.
    /// </summary>
    public int whichComp;
    /// <summary>
    /// Added to both maximum and current health by a health extender.
    /// </summary>
    [SerializeField] private int healthPointsToExtend;
    public AudioClip boxOpenSound;

    public AudioClip computerSound;
    public AudioClip weaponryComputerSound;
    public AudioClip gunPickUpSound;

    /// <summary>
    /// Optional object shown on use by the console, unlocker, weaponry, captain and companion
    /// branches; null is skipped.
    /// </summary>
    public GameObject objectToActivate;
    /// <summary>
    /// Optional object hidden on use by the same branches; null is skipped.
    /// </summary>
    public GameObject objectToDeactivate;
    /// <summary>
    /// Prefab spawned as a child of a gateUnlocker in Start; the unlocker branch hides it once
    /// used.
    /// </summary>
    public GameObject computerMapMarker;

    /// <summary>
    /// Set when timeLeft has dropped below zero and cleared after each pickup attempt.
    /// </summary>
    bool canPickUp;
    /// <summary>
    /// Pickup countdown shared by every pickup branch. Each press subtracts Time.frameCount, the
    /// number of frames since startup. For example, a press at frame 50 leaves 70 - 50 = 20 and
    /// nothing happens; a press at frame 60 leaves 20 - 60 = -40, so the pickup proceeds. Because
    /// timeLeft stays negative afterwards, every later press qualifies.
    /// </summary>
    float timeLeft;

    // Use this for initialization
    void Start()
    {
        // Start value of the pickup countdown that the pickup branches in Update draw down.
        timeLeft = 70f;
        canPickUp = false;
        anim = GetComponent<Animator>();
        // Start assumes a FireButtonImage, a PlayerController and a LevelManager exist in the
        // scene; the next lines dereference what FindObjectOfType returns.
        fireButtonImage = FindObjectOfType<FireButtonImage>();
        // Every instance resets the shared fire button to the attack sprite, so no interact sprite
        // remains from a previous scene state.
        fireButtonImage.GetComponent<Image>().sprite = fireButtonImage.attackImage;
        player = FindObjectOfType<PlayerController>();
        attackController = player.GetComponentInChildren<AttackController>();
        // The InventoryManager is taken from the same object as the player's AttackController.
        inventoryManager = attackController.GetComponent<InventoryManager>();
        // May be null on non-gate objects; only the gate branches read it.
        gates = GetComponent<Gates>();
        levelManager = FindObjectOfType<LevelManager>();
        // May be null on non-companion objects; only the companion press branch reads it.
        companion = GetComponent<Companion>();
        playerText = player.GetComponentInChildren<PlayerText>();

        // Each kind looks up its key in the current language table and turns literal backslash-n
        // sequences into real newlines, so a label can span several lines on the marker.
        if (iteractObject == IteractObject.xpPack)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["xppack"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.container)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["container"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.captainLog)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["captainconsole"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.securityConsole)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["securityconsole"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.hal9000)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["hal9000"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.robotBay)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["robotbay"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.solarMachine)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["solarbattery"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.recoveryConsole)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["recoveryconsole"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.bed)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["bed"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.weaponryComputer)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["weaponryconsole"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.speedIncreaser)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["speedincreaser"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.gunRepair)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["gunrepair"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.healthExtender)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["healthextender"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.powerShield)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["powershield"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.firstAidKit)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["firstaidkit"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.firePower)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["firepower"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.box)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["box"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.locker)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["locker"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.recoveryCapsule)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["recoveryCapsule"].Replace("\\n", "" + '\n');
        }

        if (iteractObject == IteractObject.gate)
        {
            // A gate's label is the localized door word, a space and the gate number, for example
            // that word followed by " 4". Its radius is forced to 3, overriding the inspector.
            objectName = Localization.Locale.CurrentLanguageStrings["door"].Replace("\\n", "" + '\n') + " " + gameObject.GetComponent<Gates>().gateNumber.ToString();
            detectPlayerRadius = 3;
        }

        if (iteractObject == IteractObject.computer)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["computer"].Replace("\\n", "" + '\n');
            //set text properties
            gameObject.GetComponentInChildren<TextMesh>().fontSize = 45;
            gameObject.GetComponentInChildren<TextMesh>().fontStyle = FontStyle.Normal;
        }

        if (iteractObject == IteractObject.gateUnlocker)
        {
            // A gateUnlocker reuses the computer label.
            objectName = Localization.Locale.CurrentLanguageStrings["computer"].Replace("\\n", "" + '\n');
            //set text properties
            gameObject.GetComponentInChildren<TextMesh>().fontSize = 45;
            gameObject.GetComponentInChildren<TextMesh>().fontStyle = FontStyle.Normal;

            //map marker
            var spawn = Instantiate(computerMapMarker, transform.position, transform.rotation);
            spawn.SetActive(true);
            spawn.transform.parent = gameObject.transform;
            spawn.transform.localScale = new Vector2(20, 20);

        }
    }

    void Update()
    {

        // Proximity check: inside the radius a marker may be created, otherwise the else branch
        // below removes it.
        if (Vector3.Distance(player.transform.position, transform.position) <= detectPlayerRadius)       // detect player
        {

            // Every kind except companion waits until no enemy is around before showing a marker.
            if (!attackController.IsEnemyAround)             // no enemy around
            {
                // Pickups skip hasBeenUsed because after a successful use they disable this
                // component, so Update stops running for them.
                if (iteractObject == IteractObject.xpPack || iteractObject == IteractObject.firePower || iteractObject == IteractObject.speedIncreaser
                    || iteractObject == IteractObject.gunRepair || iteractObject == IteractObject.powerShield || iteractObject == IteractObject.firstAidKit || iteractObject == IteractObject.healthExtender)
                {
                    if (!arrowCreated)
                    {
                        ActivateArrow();
                    }
                }

                if (iteractObject == IteractObject.companionDeadBody)
                 {
                    if (!arrowCreated)
                    {
                        ActivateArrow();
                    }
                }


                // Lockers only offer a marker until they have been opened once.
                if (iteractObject == IteractObject.locker)
                {
                    if (!arrowCreated && !hasBeenUsed)      //not clickin with unactive arrow
                    {
                        ActivateArrow();
                    }
                }


                // Console-like kinds are one-shot: after hasBeenUsed is set they never show a
                // marker again.
                if (iteractObject == IteractObject.computer || iteractObject == IteractObject.weaponryComputer || iteractObject == IteractObject.captainLog || iteractObject == IteractObject.gateUnlocker
                     || iteractObject == IteractObject.hal9000|| iteractObject == IteractObject.container || iteractObject == IteractObject.solarMachine
                     || iteractObject == IteractObject.securityConsole || iteractObject == IteractObject.robotBay || iteractObject == IteractObject.bed ||  iteractObject == IteractObject.recoveryConsole || iteractObject == IteractObject.easterEgg
                    || iteractObject == IteractObject.recoveryCapsule)
                {
                    if (!arrowCreated && !hasBeenUsed)       //not clickin with unactive arrow
                    {
                        ActivateArrow();
                    }

                }

                if (iteractObject == IteractObject.box)
                {
                    if (!arrowCreated && !hasBeenUsed)       //not clickin with unactive arrow
                    {
                        ActivateArrow();
                    }
                }

                // A gun also raises the description panel; DeactivateArrow lowers it again.
                if (iteractObject == IteractObject.gun)
                {
                    if (!arrowCreated)
                    {
                        ActivateArrow();
                        levelManager.gunDescriptionPanelAnim.Play("GunDescriptionPanelUp");
                    }
                }

                // Only locked gates get a marker; once a gateUnlocker clears gateLocked, the gate
                // offers nothing.
                if (iteractObject == IteractObject.gate)
                {
                    if (!arrowCreated)
                    {
                        if (gates.gateLocked)
                        {
                            ActivateArrow();
                        }
                    }
                }

            }

            // Companions are checked outside the enemy test, so their marker appears even during
            // combat.
            if (iteractObject == IteractObject.companion)     //iteract with companion)
            {
                if (!arrowCreated)
                {
                    ActivateArrow();
                }
            }

        }
        else if (Vector3.Distance(player.transform.position, transform.position) > detectPlayerRadius)
        {

            // Leaving the radius removes the marker, clears arrowCreated so that re-entering can
            // create a new one, and restores shooting at once instead of after the
            // ShootingWithDelay wait.
            if (arrowCreated)                     //not clickin with active arrow
            {
                DeactivateArrow();
                arrowCreated = false;
                player.canShoot = true;
            }
        }

        // Press handling runs every frame whatever the distance, but each branch requires
        // arrowCreated, which only holds while the player is inside the radius.
        if (Input.GetButtonDown("Iteract") || CrossPlatformInputManager.GetButtonDown("Fire"))      //iteract key (for testing E)
        {

            // The phrase restarts on every press while the player is in range, but the marker
            // teardown and the shooting delay happen only on the first.
            if (iteractObject == IteractObject.easterEgg)
            {
                if (arrowCreated)
                {
                    StartCoroutine(GeneratePhrase());
                    hasBeenUsed = true;    //for locker you can iteract only once
                    if (!iteractionObjectIsActive)
                    {
                        DeactivateArrow();
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                }
            }

            // One-shot consoles: they hide the player's own text so the object's phrase is not
            // overlapped, toggle the optional objects and play the computer sound.
            if (iteractObject == IteractObject.computer || iteractObject == IteractObject.container || iteractObject == IteractObject.solarMachine 
                || iteractObject == IteractObject.securityConsole || iteractObject == IteractObject.recoveryConsole || iteractObject == IteractObject.robotBay ||
                iteractObject == IteractObject.bed || iteractObject == IteractObject.recoveryCapsule)
            {
                if (arrowCreated)
                {
                    if (!iteractionObjectIsActive)
                    {
                        StartCoroutine(GeneratePhrase());
                        playerText.textComponent.enabled = false;
                        if (objectToActivate != null)
                        {
                            objectToActivate.SetActive(true);
                        }
                       
                        if (objectToDeactivate != null)
                        {
                            objectToDeactivate.SetActive(false);
                        }                       
                        hasBeenUsed = true;                          
                        SoundManager.instance.RandomizeSfx(computerSound);
                        DeactivateArrow(); 
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                }
            }
            // The player-text hiding, the object toggles, the map marker hiding and the sound
            // happen on each press while in range; the gate unlocking below runs only once per
            // marker appearance.
            if (iteractObject == IteractObject.gateUnlocker || iteractObject == IteractObject.hal9000)
            {
                if (arrowCreated)
                {
                    playerText.textComponent.enabled = false;
                    if (objectToActivate != null)
                    {
                        objectToActivate.SetActive(true);
                    }

                    if (objectToDeactivate != null)
                    {
                        objectToDeactivate.SetActive(false);
                    }

                    hasBeenUsed = true;
                    if (GetComponentInChildren<ComputerMapMarker>() != null)
                    {
                        GetComponentInChildren<ComputerMapMarker>().gameObject.SetActive(false);
                    }
                    
                    SoundManager.instance.RandomizeSfx(computerSound);
                    if (!iteractionObjectIsActive)
                    {

                        // Scans every Gates object in the scene; all gates that share the number
                        // are unlocked and each gets its own marker child, and when none match
                        // nothing is unlocked.
                        Gates[] findGates = FindObjectsOfType<Gates>();

                        foreach (var gate in findGates)
                        {
                            if (gate.gateNumber == gateToOpen)
                            {
                                gate.gateLocked = false;
                                var gateMarker = Instantiate(gate.gateMarker, gate.transform.position, transform.rotation);
                                gateMarker.transform.parent = gate.transform;
                                gateMarker.SetActive(true);
                            }
                        }

                        StartCoroutine(GeneratePhrase());
                        DeactivateArrow();
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                }
            }
            // Sets the global weaponryOn flag in GlobalControl.control as well as toggling the
            // optional objects.
            if (iteractObject == IteractObject.weaponryComputer)
            {
                if (arrowCreated && !iteractionObjectIsActive)
                {
                    StartCoroutine(GeneratePhrase());
                    playerText.textComponent.enabled = false;
                    SoundManager.instance.RandomizeSfx(weaponryComputerSound);
                    DeactivateArrow();
                    iteractionObjectIsActive = true;
                    ShootingWithDelay();
                    GlobalControl.control.weaponryOn = true;
                    if (objectToActivate != null)
                    {
                        objectToActivate.SetActive(true);
                    }

                    if (objectToDeactivate != null)
                    {
                        objectToDeactivate.SetActive(false);
                    }

                    hasBeenUsed = true;

                }

            }
            if (iteractObject == IteractObject.captainLog)
            {
                if (arrowCreated && !iteractionObjectIsActive)
                {
                    SoundManager.instance.RandomizeSfx(weaponryComputerSound);
                    // The animation is optional; objects without an Animator still show the phrase
                    // and set player.finalMonolog.
                    if (gameObject.GetComponent<Animator>() != null)
                    {
                        gameObject.GetComponent<Animator>().Play("CaptainsLogAnim");
                    }
                    StartCoroutine(GeneratePhrase());
                    playerText.textComponent.enabled = false;
                    DeactivateArrow();
                    iteractionObjectIsActive = true;
                    ShootingWithDelay();
                    player.finalMonolog = true;
                    hasBeenUsed = true;

                }
            }
            // Each press while in range sets the open flag and replays the open sound; the
            // contained item spawns only on the first press, because iteractionObjectIsActive is
            // then set.
            if (iteractObject == IteractObject.locker && arrowCreated)
            {
                DeactivateArrow();
                if (anim != null)
                {
                    anim.SetBool("isOpened", true);
                }

                hasBeenUsed = true;       //for locker you can iteract only once
                SoundManager.instance.RandomizeSfx(boxOpenSound);
                if (!iteractionObjectIsActive && objectInLocker)
                {
                    // The item is rotated 90 degrees about z, scaled to 0.8 and placed on the
                    // WorldObjects sorting layer at order 2; the prefab needs a SpriteRenderer.
                    var activatedObject =
                        Instantiate(objectInLocker, transform.position,
                            Quaternion.Euler(0, 0, 90));
                    activatedObject.transform.localScale = new Vector3(0.8f, 0.8f,0.8f);
                    activatedObject.GetComponent<SpriteRenderer>().sortingLayerName = "WorldObjects";
                    activatedObject.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    iteractionObjectIsActive = true;
                }


            }
            if (iteractObject == IteractObject.gun && arrowCreated)
            {
                // Same countdown as the other pickups: pickup waits until the accumulated frame
                // counts push timeLeft below zero.
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }
                if (canPickUp)
                {
                    // An unowned gun is added to the inventory; an owned one only produces a
                    // message, and that gun object stays in the level.
                    if (!GlobalControl.control.gunsAvailable[gameObject.GetComponent<IteractController>().whichGun])
                    {
                        if (!iteractionObjectIsActive)
                        {
                            SoundManager.instance.RandomizeSfx(gunPickUpSound);
                            levelManager.gunInventoryButton.GetComponent<Animator>().Play("UI_UpdateAnimation");
                            DeactivateArrow();
                            inventoryManager.SetGunActive(whichGun);
                            inventoryManager.ActivateGuns(whichGun);
                            // Hiding the sprite and disabling this component stop further
                            // interaction before the root object is destroyed 0.7 s later. The 0.6
                            // s WaitToShoot started by ShootingWithDelay ends before that destroy,
                            // which would stop the coroutine and leave shooting blocked.
                            GetComponent<SpriteRenderer>().enabled = false;
                            GetComponent<IteractController>().enabled = false;
                            Destroy(transform.root.gameObject, 0.7f);
                            iteractionObjectIsActive = true;
                            ShootingWithDelay();
                        }

                    }
                    else
                    {
                        DeactivateArrow();
                        playerText.AlreadyHaveThisGun();
                    }

                    canPickUp = false;
                }
            }


            // A locked gate only plays its locked sound and phrase; unlocking happens through a
            // gateUnlocker or hal9000.
            if (iteractObject == IteractObject.gate && arrowCreated)
            {

                playerText.textComponent.enabled = false;
                if (!iteractionObjectIsActive)
                {
                    SoundManager.instance.RandomizeSfx(gameObject.GetComponent<Gates>().locked);
                    StartCoroutine(GeneratePhrase());
                    DeactivateArrow();
                    iteractionObjectIsActive = true;
                    ShootingWithDelay();
                }
            }

            // Talking marks the companion readyToGo and disables this component, so a companion
            // can be recruited through it only once.
            if (iteractObject == IteractObject.companion && arrowCreated)
            {
                playerText.textComponent.enabled = false;
                if (!iteractionObjectIsActive)
                {
                    SoundManager.instance.RandomizeSfx(player.companionCall);
                    DeactivateArrow();
                    iteractionObjectIsActive = true;
                    companion.readyToGo = true;
                    // Adds the companion to the party only when its companionsAvailable entry is
                    // false.
                    if (!GlobalControl.control.companionsAvailable[whichComp])   //get new companion to party
                    {
                        levelManager.SetCompanion(whichComp);
                    }

                    gameObject.GetComponent<IteractController>().enabled = false; 
                    ShootingWithDelay();
                    playerText.TalkToCompanion();

                    if (objectToActivate != null)
                    {
                        objectToActivate.SetActive(true);
                    }

                    if (objectToDeactivate != null)
                    {
                        objectToDeactivate.SetActive(false);
                    }

                }

            }

            // The component stays enabled here, so walking out and back in lets the player talk to
            // the body again.
            if (iteractObject == IteractObject.companionDeadBody && arrowCreated)
            {
                playerText.textComponent.enabled = false;
                if (!iteractionObjectIsActive)
                {
                    DeactivateArrow();
                    iteractionObjectIsActive = true;
                    ShootingWithDelay();
                    playerText.TalkToDeadCompanion();
                }
            }
            if (iteractObject == IteractObject.firstAidKit && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }
                if (canPickUp)
                {

                    // At full health the kit is not used up: the marker goes and a message
                    // appears, but the object stays.
                    if (GlobalControl.control.healthPoints < GlobalControl.control.maxHealthPoints)
                    {
                        SoundManager.instance.RandomizeSfx(player.healSound);
                        if (!iteractionObjectIsActive)
                        {
                            DeactivateArrow();
                            if (GlobalControl.control.healthPoints < GlobalControl.control.maxHealthPoints)
                            {
                                // Worked example with max 100 and add 25: from 70 the gap of 30
                                // exceeds 25, so health becomes 95 and the text shows +25. From 85
                                // the gap is 15, so the else branch shows +15 and sets health to
                                // 100. A gap exactly equal to the amount also takes the else
                                // branch.
                                if (GlobalControl.control.maxHealthPoints - GlobalControl.control.healthPoints > healthPointsToAdd)
                                {
                                    GlobalControl.control.healthPoints += healthPointsToAdd;
                                    var text = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                                    text.GetComponentInChildren<TextMesh>().text = "+" + healthPointsToAdd.ToString();
                                    levelManager.healthBar.GetComponent<Animator>().Play("HealthBarHealthAnim");
                                }
                                else
                                {
                                    var text = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                                    text.GetComponentInChildren<TextMesh>().text = "+" + (GlobalControl.control.maxHealthPoints - GlobalControl.control.healthPoints).ToString();
                                    GlobalControl.control.healthPoints = GlobalControl.control.maxHealthPoints;
                                }

                            }
                            GetComponent<SpriteRenderer>().enabled = false;
                            GetComponent<IteractController>().enabled = false;
                            Destroy(transform.root.gameObject, 0.7f);
                            iteractionObjectIsActive = true;
                            ShootingWithDelay();
                        }


                    }
                    else
                    {
                        DeactivateArrow();
                        playerText.AlreadyHealthy();
                    }

                    canPickUp = false;

                }
            }

            if (iteractObject == IteractObject.healthExtender && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }

                if (canPickUp)
                {
                    SoundManager.instance.RandomizeSfx(player.healSound);
                    if (!iteractionObjectIsActive)
                    {
                        DeactivateArrow();
                        // Raises both maximum and current health by the same amount, for example
                        // max 100 and current 60 with 20 become 120 and 80.
                        GlobalControl.control.maxHealthPoints += healthPointsToExtend;
                        GlobalControl.control.healthPoints += healthPointsToExtend;
                        var text = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                        text.GetComponentInChildren<TextMesh>().text = "+" + healthPointsToExtend.ToString();
                        levelManager.healthBar.GetComponent<Animator>().Play("HealthBarHealthAnim");
                        GetComponent<SpriteRenderer>().enabled = false;
                        GetComponent<IteractController>().enabled = false;
                        Destroy(transform.root.gameObject, 0.7f);
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                    canPickUp = false;

                }
            }

            if (iteractObject == IteractObject.gunRepair && arrowCreated)        
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }

                if (canPickUp)
                {
                    SoundManager.instance.RandomizeSfx(gunPickUpSound);
                    if (!iteractionObjectIsActive)
                    {
                        DeactivateArrow();
                        // Searches the scene for an InventoryManager again and repairs whichever
                        // gun is active; the local whichGun hides the field of the same name.
                        inventoryManager = FindObjectOfType<InventoryManager>();
                        var whichGun = inventoryManager.activeGun;
                        var gun = inventoryManager.guns[whichGun].gameObject.GetComponent<Gun>();
                        // Only a worn gun is repaired and the kit consumed; with depreciation
                        // already at 0 the kit stays and a message is shown.
                        if (gun.gunDepreciation > 0)
                        {
                            gun.gunDepreciation = 0;

                            Instantiate(player.gunFixedVFX, player.transform.position, player.transform.rotation);

                            GetComponent<SpriteRenderer>().enabled = false;
                            GetComponent<IteractController>().enabled = false;
                            Destroy(transform.root.gameObject, 0.7f);
                            iteractionObjectIsActive = true;
                            ShootingWithDelay();
                        }
                        else
                        {
                            DeactivateArrow();
                            playerText.AlreadyFixedGun();
                        }
                    }
                    canPickUp = false;

                }
            }


            if (iteractObject == IteractObject.powerShield && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }

                if (canPickUp)
                {
                    // A shield pickup is only taken while the shield button is off; otherwise a
                    // message is shown and the pickup stays.
                    if (GlobalControl.control.shieldButtonOn == false)
                    {
                        SoundManager.instance.RandomizeSfx(player.pickUpSound);
                        if (!iteractionObjectIsActive)
                        {
                            DeactivateArrow();
                            levelManager.shield.GetComponent<Animator>().Play("UI_UpdateAnimation");
                            GlobalControl.control.shieldButtonOn = true;
                            GetComponent<SpriteRenderer>().enabled = false;
                            GetComponent<IteractController>().enabled = false;
                            Destroy(transform.root.gameObject, 0.7f);
                            iteractionObjectIsActive = true;
                            ShootingWithDelay();
                        }
                    }
                    else
                    {
                        DeactivateArrow();
                        playerText.AlreadyWithShield();
                    }
                    canPickUp = false;

                }
            }

            if (iteractObject == IteractObject.xpPack && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }

                if (canPickUp)
                {
                    SoundManager.instance.RandomizeSfx(player.pickUpSound);
                    if (!iteractionObjectIsActive)
                    {
                        DeactivateArrow();
                        // Adds a fixed 300 experience points, matching the floating text below.
                        GlobalControl.control.xPoints = GlobalControl.control.xPoints + 300;
                        levelManager.pointsText.GetComponent<Animator>().Play("UIText_UpdateAnimation");
                        var text = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                        text.GetComponentInChildren<TextMesh>().text = "XP +300";
                        GetComponent<SpriteRenderer>().enabled = false;
                        GetComponent<IteractController>().enabled = false;
                        Destroy(transform.root.gameObject, 0.7f);
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                    canPickUp = false;

                }
            }

            if (iteractObject == IteractObject.firePower && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }

                if (canPickUp)
                {
                    SoundManager.instance.RandomizeSfx(player.pickUpSound);
                    if (!iteractionObjectIsActive)
                    {
                        DeactivateArrow();
                        // Divides the fire interval of the first Gun under the player by 1.5, for
                        // example 0.3 s to 0.2 s; repeated pickups compound.
                        player.GetComponentInChildren<Gun>().timeBetweenShots /= 1.5f;
                        var text = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                        text.GetComponentInChildren<TextMesh>().text = Localization.Locale.CurrentLanguageStrings["firerate"].Replace("\\n", "" + '\n');
                        GetComponent<SpriteRenderer>().enabled = false;
                        GetComponent<IteractController>().enabled = false;
                        Destroy(transform.root.gameObject, 0.7f);
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                    canPickUp = false;

                }
            }

            if (iteractObject == IteractObject.speedIncreaser && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }

                if (canPickUp)
                {
                    SoundManager.instance.RandomizeSfx(player.pickUpSound);
                    if (!iteractionObjectIsActive)
                    {
                        DeactivateArrow();
                        // Adds 0.22 to the global move speed, for example 3.0 to 3.22; repeated
                        // pickups add up.
                        GlobalControl.control.moveSpeed += 0.22f;
                        var text = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                        text.GetComponentInChildren<TextMesh>().text = Localization.Locale.CurrentLanguageStrings["speedinc"].Replace("\\n", "" + '\n');
                        GetComponent<SpriteRenderer>().enabled = false;
                        GetComponent<IteractController>().enabled = false;
                        Destroy(transform.root.gameObject, 0.7f);
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                    canPickUp = false;

                }
            }


            // Same behaviour as the locker, except that the item spawns unrotated.
            if (iteractObject == IteractObject.box && arrowCreated)
            {
                DeactivateArrow();
                if (anim != null)
                {
                    anim.SetBool("isOpened", true);
                }

                hasBeenUsed = true;       //for box you can iteract only once                   
                SoundManager.instance.RandomizeSfx(boxOpenSound);
                if (!iteractionObjectIsActive && objectInLocker)
                {
                    var activatedObject = Instantiate(objectInLocker, transform.position, Quaternion.identity);
                    activatedObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    activatedObject.GetComponent<SpriteRenderer>().sortingLayerName = "WorldObjects";
                    activatedObject.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    iteractionObjectIsActive = true;
                }
            }

        }
    }

    public void ActivateArrow()
    {
        // Shooting is blocked while the marker is up so that the shared Fire button acts as
        // interact.
        player.canShoot = false;
        fireButtonImage.GetComponent<Image>().sprite = fireButtonImage.iteractImage;
        fireButtonImage.GetComponent<Animator>().Play("UI_UpdateAnimation");
        // The marker is drawn on the PlayerText sorting layer at order 2 so that it stays above
        // world sprites.
        arrowClone = Instantiate(arrowVFX, transform.position, Quaternion.identity);  //for target to actuate
        arrowClone.GetComponentInChildren<MeshRenderer>().sortingLayerName = "PlayerText";
        arrowClone.GetComponentInChildren<MeshRenderer>().sortingOrder = 2;
        // Objects with a Gun component show the gun name, others show objectName. Either label is
        // left blank while the player's own text is visible, so the two never overlap.
        if (gameObject.GetComponent<Gun>())
        {
            if (playerText.textComponent.enabled)
            {
                arrowClone.GetComponentInChildren<TextMesh>().text = null; //for escaping gun name appearance after companion
            }
            else
            {
                arrowClone.GetComponentInChildren<TextMesh>().text = gameObject.GetComponent<Gun>().gunName;
            }
        }
        else
        {
            if (playerText.textComponent.enabled)
            {
                arrowClone.GetComponentInChildren<TextMesh>().text = null; //for escaping gun name appearance after companion
            }
            else
            {
                arrowClone.GetComponentInChildren<TextMesh>().text = objectName;
            }
        }

        // arrowCreated stops Update from spawning another marker each frame, and resetting
        // iteractionObjectIsActive re-arms the press branches for this appearance.
        arrowCreated = true; //in update
        arrowActive = true;
        iteractionObjectIsActive = false;  //activate look
    }

    /// <summary>
    /// Does not touch arrowCreated or player.canShoot; Update and ShootingWithDelay handle those.
    /// </summary>
    public void DeactivateArrow()
    {
        fireButtonImage.GetComponent<Image>().sprite = fireButtonImage.attackImage;
        fireButtonImage.GetComponent<Animator>().Play("UI_UpdateAnimation");
        Destroy(arrowClone, 0.1f);
        arrowActive = false;
        if (iteractObject == IteractObject.gun)
        {
            levelManager.gunDescriptionPanelAnim.Play("GunDescriptionPanelDown");
        }
    }
    //animation for phrases after usage
    IEnumerator GeneratePhrase()
    {
        // Shows the first child MeshRenderer above world sprites and hides it again after
        // Random.Range(6, 8) seconds, which with integer arguments is 6 or 7 because the upper
        // bound is excluded.
        GetComponentInChildren<MeshRenderer>().enabled = true;
        GetComponentInChildren<MeshRenderer>().sortingLayerName = "PlayerText";
        GetComponentInChildren<MeshRenderer>().sortingOrder = 2;
        yield return new WaitForSeconds(Random.Range(6, 8));
        GetComponentInChildren<MeshRenderer>().enabled = false;
    }

    //COROUTINE WAIT FOR SHOOT  

    IEnumerator WaitToShoot()
    {
        // A short pause so that the press that triggered the interaction does not also fire a
        // shot.
        yield return new WaitForSeconds(.6f);
        player.canShoot = true;
    }

    private void ShootingWithDelay()
    {
        // If a marker is still shown, shooting stays blocked. Every caller in this class calls
        // DeactivateArrow first, so the usual result is shooting re-enabled after 0.6 s.
        if (arrowActive)
        {
            player.canShoot = false;
        }
        else
        {
            if (!arrowActive)
            {
                StartCoroutine(WaitToShoot());
            }
        }
    }

}
