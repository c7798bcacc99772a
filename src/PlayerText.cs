/*
 * Shows the player character's floating speech text: it picks a localized line, shows it on the
 * attached mesh for a fixed time, and runs a scripted ending. Update keeps one timer that hides
 * the text after 7 seconds, or 11 while a scripted line is showing. It also picks which repeating
 * phrase schedule runs, based on whether an enemy is around and on the player's health. Every
 * speaking method goes through speakOnEvent, which resets that timer and shows a line from the
 * array it is given. Trigger contacts start weapon and scripted lines. A flag on the player
 * controller starts a chain of coroutines that speaks a four-part monologue, fades out, resets
 * saved data and loads the credits scene.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Localization;
/// <summary>
/// Expects to sit on an object with a MeshRenderer and a TextMesh, below a PlayerController in the
/// hierarchy. Start and the speaking methods fetch these with no null checks, so if one is absent
/// the first use fails.
/// </summary>
public class PlayerText : MonoBehaviour
{
    private int phraseNumber;
    /// <summary>
    /// Public for the inspector, but Start overwrites it with the AttackController found under the
    /// player, so a value assigned in the editor does not survive. Its IsEnemyAround chooses
    /// between the casual and battle schedules in Update, and the casual and battle phrase methods
    /// check it too.
    /// </summary>
    public AttackController attackController;
    /// <summary>
    /// casualPhrase and battlePhrase record which InvokeRepeating schedule is active, so Update
    /// does not rebuild it every frame. gunPhrase marks a weapon line on screen and, like
    /// scriptPhrase, holds off any schedule change until the timeout in Update clears it.
    /// </summary>
    bool battlePhrase, casualPhrase, gunPhrase;
    /// <summary>
    /// Set when a scripted trigger line or the final monologue is showing. While it is true the
    /// text stays up for 11 seconds instead of 7, every optional phrase method returns without
    /// speaking, the gun line is suppressed, and Update leaves the current schedule alone. Update
    /// clears it when the timer runs out.
    /// </summary>
    [HideInInspector]
    public bool scriptPhrase;
    /// <summary>
    /// Start replaces any inspector value with this object's own MeshRenderer. Turning the renderer
    /// on and off is how the text is shown and hidden.
    /// </summary>
    public MeshRenderer textComponent;
    /// <summary>
    /// Supplies isDead, speechSound and the finalMonolog start request used throughout this class.
    /// </summary>
    PlayerController player;
    /// <summary>
    /// Seconds since the last speakOnEvent call. It keeps growing while no text is shown, so after
    /// a line expires the hide step in Update runs again every frame, writing the same values
    /// again.
    /// </summary>
    private float time;
	/// <summary>
	/// Progress value that Start resets to 0 and some scripted triggers advance. It is public so
	/// other components can read it; nothing in this class reads it back.
	/// </summary>
	[HideInInspector]
	public int dialog = 0;

    /// <summary>
    /// Display time in seconds. Update recomputes it every frame from scriptPhrase, so the value
    /// set in Start is overwritten on the first Update.
    /// </summary>
    private int phraseDuration;

    /// <summary>
    /// Used only by the final monologue, for its HUD animators, joystick and black screen.
    /// </summary>
    LevelManager levelManager;

	/// <summary>
	/// Sound played by FinalMonologPT6 through SoundManager.RandomizeSfx, three seconds before the
	/// credits scene loads.
	/// </summary>
	public AudioClip finalShot;

	/// <summary>
	/// Cleared whenever a line starts and set once the timer passes the duration. It is public
	/// state for other components; nothing here reads it.
	/// </summary>
	public bool playerFinishedTalking;

    public string myString;

    /// <summary>
    /// Set when the final monologue starts. It forces Update into its first branch even when
    /// enemies are around, so the battle schedule cannot start again, and GeneratePhrase and
    /// GenerateBattlePhrase refuse to speak while it is true.
    /// </summary>
    public bool final = false;

    /// <summary>
    /// Hides the text until the first line and caches the components the rest of the class uses.
    /// The order matters: player must be found before attackController, which is looked up under
    /// it.
    /// </summary>
    void Start()
    {
        textComponent = gameObject.GetComponent<MeshRenderer>();
        textComponent.enabled = false;
        // GetComponentInParent checks this object itself before its parents, so the
        // PlayerController may sit on the same object.
        player = GetComponentInParent<PlayerController>();
        // FindObjectOfType scans the loaded scene once. Only the final monologue uses the result.
        levelManager = FindObjectOfType<LevelManager>();

        // Searches all of the player's children, so the AttackController may live on any child.
        // This replaces the serialized value.
        attackController = player.GetComponentInChildren<AttackController>();

        dialog = 0;
        phraseDuration = 7;
    }
    /// <summary>
    /// Each frame runs three separate steps: expire the current line, choose or keep the phrase
    /// schedule, and start the final monologue once. The schedule step uses the flags as latches,
    /// so InvokeRepeating is called only when the state changes, not every frame.
    /// </summary>
    void Update()
    {
        // Adds real frame time. Because speakOnEvent resets time to 0, this measures how long the
        // current line has been visible.
        time += Time.deltaTime;

        // Recomputed each frame rather than set once, so clearing scriptPhrase below drops the
        // duration back to 7 on the next frame.
        if (scriptPhrase)
        {
            phraseDuration = 11;
        }
        else
        {
            phraseDuration = 7;
        }

        // Example: a scripted line starts at time 0 with a duration of 11. At time 11 the text
        // hides and scriptPhrase is cleared, so optional lines and schedule changes can resume. A
        // casual line hides at 7 instead. Hiding also ends a gun line by clearing gunPhrase.
        if (time >= phraseDuration)
        {
			playerFinishedTalking = true;
            textComponent.enabled = false;
			scriptPhrase = false;
			gunPhrase = false;
        }
        // This branch also runs during the final sequence whether or not enemies are around, so
        // the battle branch below can never start once final is true.
        if (!attackController.IsEnemyAround || final)
        {
            // Rebuilds the schedule only when no casual schedule is active and no scripted or gun
            // line is up. casualPhrase then latches, so this runs once per change of state. The
            // battle branch and the final monologue reset it, and that reset is what makes the
            // schedule get rebuilt.
            if (!casualPhrase && !scriptPhrase && !gunPhrase)
            {
                // With no arguments, CancelInvoke stops every pending Invoke on this component,
                // including a running battle schedule, before the new one is added. This keeps at
                // most one repeating phrase schedule alive at a time.
                CancelInvoke();
                // Health is read only when the schedule is built. If health drops below 50 while
                // casualPhrase stays true, the calm schedule keeps running until the flag is
                // reset, for example when an enemy appears and then leaves.
                if (GlobalControl.control.healthPoints >= 50)
                {
                    // The first call comes after 9 seconds, then repeats at a fixed interval
                    // chosen once here. Random.Range with int arguments excludes the upper bound,
                    // so the interval is a whole number from 45 to 64 seconds. The target method
                    // is found by its string name at runtime, so renaming GeneratePhrase or
                    // TalkWhenUnhealthy without updating the string stops it being called.
                    InvokeRepeating("GeneratePhrase", 9, Random.Range(45, 65));
                }
                else
                {
                    InvokeRepeating("TalkWhenUnhealthy", 9, Random.Range(45, 65));
                }
                casualPhrase = true;
                // Clearing battlePhrase means the next time an enemy appears, the battle branch
                // builds its schedule again.
                battlePhrase = false;
            }
        }
        else if (attackController.IsEnemyAround && !scriptPhrase && !gunPhrase && !battlePhrase)
        {
            CancelInvoke();
            InvokeRepeating("GenerateBattlePhrase", 3, Random.Range(25, 45));
            // Latches the battle schedule and clears casualPhrase. When the enemy leaves, the
            // casual branch rebuilds its schedule and reads health again.
            battlePhrase = true;
            casualPhrase = false;
        } 

        // finalMonolog is a one-shot request from the player controller. Clearing it right away
        // stops the coroutine chain from being started again on the next frame.
        if(player.finalMonolog == true)
        {
            // Started by name, so the same string would be needed to stop it. The coroutine runs
            // up to its first yield at once, before the two lines below.
            StartCoroutine("FinalMonologPT1");
           
            player.finalMonolog = false;
            final = true;
        }
    }

    /// <summary>
    /// Shared display step for every line. It restarts the timer so Update hides the text after the
    /// current duration, marks speech as in progress, shows the renderer on the PlayerText sorting
    /// layer at order 1, and writes the element returned by the RandomItem extension into the
    /// TextMesh. Callers set color and font style before calling.
    /// </summary>
    public void speakOnEvent(string[] phrases)
    {
        // Resetting time here restarts the countdown. A line spoken while another is visible
        // replaces it and gets a full new duration.
        time = 0f;
        playerFinishedTalking = false;
        textComponent.enabled = true;
        // The sorting values are set again on every call, so any change made elsewhere to this
        // renderer's layer or order is undone by the next line.
        textComponent.sortingLayerName = "PlayerText";
        textComponent.sortingOrder = 1;
        GetComponent<TextMesh>().text = phrases.RandomItem();
    }

    /// <summary>
    /// Called by the battle InvokeRepeating schedule. It checks the conditions again at call time
    /// because the schedule keeps firing until Update cancels it. If the enemy has left, the player
    /// has died or a scripted line is up, that tick is skipped. Each call builds all 64 localized
    /// strings before one is picked.
    /// </summary>
    public void GenerateBattlePhrase()
    {
        // The final check stops battle lines during the ending even if a battle tick is still
        // pending.
        if (!final && attackController.IsEnemyAround && !player.isDead && !scriptPhrase)
        {
            // Sets the tint and normal style first because speakOnEvent keeps whatever style the
            // last caller left on the TextMesh.
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            // Replace turns the two-character sequence backslash then n, as stored in the
            // localized text, into a real newline character. For example, stored text A\nB is
            // shown as A and B on separate lines.
            speakOnEvent(new string[]
            {

            Locale.CurrentLanguageStrings["john_bf_1"].Replace(@"\n", "" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_2"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_3"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_4"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_5"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_6"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_7"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_8"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_9"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_10"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_11"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_12"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_13"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_14"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_15"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_16"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_17"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_18"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_19"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_20"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_21"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_22"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_23"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_24"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_25"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_26"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_27"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_28"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_29"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_30"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_31"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_32"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_33"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_34"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_35"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_36"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_37"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_38"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_39"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_40"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_41"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_42"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_43"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_44"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_45"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_46"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_47"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_48"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_49"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_50"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_51"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_52"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_53"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_54"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_55"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_56"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_57"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_58"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_59"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_60"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_61"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_62"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_63"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_bf_64"].Replace(@"\n","" + '\n'),
      
            });


        }

    }
    /// <summary>
    /// Public entry point for other components. Unlike the scheduled phrases, it ignores enemies
    /// and the final flag and refuses only while the player is dead or a scripted line is up. It
    /// picks from 16 lines.
    /// </summary>
    public void TalkToCompanion()
    {

        if (!player.isDead && !scriptPhrase)
        {
            // Font style and tint are reset here so a previous caller's style does not carry over.
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            speakOnEvent(new string[]
            {
                Locale.CurrentLanguageStrings["john_comp_go_1"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_2"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_3"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_4"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_5"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_6"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_7"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_8"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_9"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_10"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_11"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_12"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_13"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_14"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_15"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_go_16"].Replace(@"\n","" + '\n')

            });
           }
    }

    /// <summary>
    /// Target of the casual schedule when health was below 50 when the schedule was built. It is
    /// public, so it can also be called directly. It checks neither enemies nor final, only death
    /// and scriptPhrase, and picks from 17 lines.
    /// </summary>
    public void TalkWhenUnhealthy()
    {
        if (!player.isDead && !scriptPhrase)
        {
            // Uses a red-heavy tint (255, 71, 71) and changes only the color, so the font style
            // stays as the previous caller left it.
            GetComponent<TextMesh>().color = new Color32(255, 71, 71, 225);
            speakOnEvent(new string[]
            {
                Locale.CurrentLanguageStrings["john_hurt_1"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_2"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_3"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_4"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_5"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_6"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_7"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_8"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_9"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_10"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_11"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_12"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_13"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_14"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_15"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_16"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_hurt_17"].Replace(@"\n","" + '\n') 

            });
        }
    }

    /// <summary>
    /// Same guard and styling as TalkToCompanion, but draws from a separate set of 20 lines.
    /// Enemies and the final flag do not stop it.
    /// </summary>
    public void TalkToDeadCompanion()
    {

        if (!player.isDead && !scriptPhrase)
        {
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            speakOnEvent(new string[]
            {
                Locale.CurrentLanguageStrings["john_comp_dead_1"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_2"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_3"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_4"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_5"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_6"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_7"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_8"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_9"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_10"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_11"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_12"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_13"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_14"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_15"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_16"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_17"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_18"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_19"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_dead_20"].Replace(@"\n","" + '\n')

            });
        }
    }

    /// <summary>
    /// Unlike the other optional phrases, it also plays the player's speech sound and uses the
    /// brighter green tint shared with scripted lines. Like TalkWhenUnhealthy, it does not touch
    /// the font style. It picks from 9 lines.
    /// </summary>
    public void DeadCompanion()
    {
        if (!player.isDead && !scriptPhrase)
        {
            // The sound is requested only when the guard passes, and before the text appears.
            // RandomizePlayerSfx receives the player's speechSound clip.
            SoundManager.instance.RandomizePlayerSfx(player.speechSound);
            GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
            speakOnEvent(new string[]
            {
                Locale.CurrentLanguageStrings["john_comp_died_1"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_died_2"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_died_3"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_died_4"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_died_5"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_died_6"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_died_7"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_died_8"].Replace(@"\n","" + '\n'),
                Locale.CurrentLanguageStrings["john_comp_died_9"].Replace(@"\n","" + '\n')

            });
        }
    }

    /// <summary>
    /// Response line for other components, picked from 14 entries. It shares the death and
    /// scriptPhrase guard, so during a scripted line the response is dropped, not queued for later.
    /// </summary>
    public void AlreadyHealthy()
    {
        if (!player.isDead && !scriptPhrase)
        {
        GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
        GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
        speakOnEvent(new string[]
{

            Locale.CurrentLanguageStrings["john_healed_1"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_2"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_3"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_4"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_5"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_6"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_7"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_8"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_9"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_10"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_11"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_12"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_13"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_healed_14"].Replace(@"\n","" + '\n')
});
        }
	}

    /// <summary>
    /// Same pattern as AlreadyHealthy with its own set of 13 lines. It is also dropped during
    /// scripted lines and after death.
    /// </summary>
    public void AlreadyWithShield()
    {
        if (!player.isDead && !scriptPhrase)
        {
        GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
        GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
        speakOnEvent(new string[]
    {
            Locale.CurrentLanguageStrings["john_has_shield_1"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_2"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_3"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_4"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_5"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_6"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_7"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_8"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_9"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_10"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_11"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_12"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_has_shield_13"].Replace(@"\n","" + '\n')
    });
        }
    }

    /// <summary>
    /// The array holds a single entry, so this response always shows the same localized line.
    /// </summary>
    public void AlreadyFixedGun()
    {
        if (!player.isDead && !scriptPhrase)
        {
        GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
        GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
        speakOnEvent(new string[]
	{
           Locale.CurrentLanguageStrings["john_gun_fixed_1"].Replace(@"\n","" + '\n')
	});
        }
	}

    /// <summary>
    /// Same pattern as the other response methods, picking from 11 lines.
    /// </summary>
    public void AlreadyHaveThisGun()
    {
        if (!player.isDead && !scriptPhrase)
        {
        GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
        GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
        speakOnEvent(new string[]
	{
            Locale.CurrentLanguageStrings["john_hasgun_1"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_hasgun_2"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_hasgun_3"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_hasgun_4"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_hasgun_5"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_hasgun_6"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_hasgun_7"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_hasgun_8"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_hasgun_9"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_hasgun_10"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_hasgun_11"].Replace(@"\n","" + '\n')
    });
        }
	}


	/// <summary>
	/// Target of the casual schedule when health was at least 50. It checks the guard again because
	/// the schedule can still fire after the situation changes. With final set, an enemy present,
	/// the player dead or a scripted line showing, that tick is skipped and the next one comes
	/// after the same interval. It picks from 54 lines.
	/// </summary>
	public void GeneratePhrase()
    {
        if (!final && !attackController.IsEnemyAround && !player.isDead && !scriptPhrase)
        {
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            speakOnEvent(new string[]
	{
            Locale.CurrentLanguageStrings["john_rd_1"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_2"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_3"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_4"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_5"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_6"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_7"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_8"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_9"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_10"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_11"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_12"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_13"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_14"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_15"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_16"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_17"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_18"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_19"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_20"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_21"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_22"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_23"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_24"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_25"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_26"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_27"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_28"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_29"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_30"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_31"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_32"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_33"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_34"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_35"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_36"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_37"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_38"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_39"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_40"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_41"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_42"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_43"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_44"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_45"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_46"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_47"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_48"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_49"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_50"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_51"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_52"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_53"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_rd_54"].Replace(@"\n","" + '\n')
       });
		}
	}
	/// <summary>
	/// Handles two tags on contact: a Gun object starts a weapon line, and a ScriptTrigger object
	/// starts a one-time scripted line. The two tag tests are separate ifs, but a collider has only
	/// one tag, so at most one branch runs per contact.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		// Skipped while a scripted line is up, so a gun line never replaces scripted text. There
		// is no isDead check on this path.
		if (other.tag == ("Gun") && !scriptPhrase)
		{
			GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
			GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
			// Set before speakOnEvent so the flag is in place when Update next runs. It clears
			// only when the display timer expires, not when the player leaves the trigger, and
			// until then Update makes no schedule change. The line is picked from 23 entries.
			gunPhrase = true;
            speakOnEvent(new string[]
            { Locale.CurrentLanguageStrings["john_gf_1"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_2"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_3"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_4"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_5"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_6"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_7"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_8"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_9"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_10"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_11"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_12"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_13"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_14"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_15"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_16"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_17"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_18"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_19"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_20"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_21"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_22"].Replace(@"\n","" + '\n'),
            Locale.CurrentLanguageStrings["john_gf_23"].Replace(@"\n","" + '\n')
	});
		}
        // Has no scriptPhrase check. A new scripted trigger replaces whatever is showing,
        // including another scripted line, and restarts the 11-second timer.
        if (other.tag == ("ScriptTrigger"))
         {
            // Every scripted contact plays the speech sound and sets the green tint before the
            // number is read, including numbers that have no matching line below.
            SoundManager.instance.RandomizePlayerSfx(player.speechSound);
            GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
            // Deactivating the trigger object also disables its collider, so it cannot fire this
            // handler again while inactive. The ScriptTrigger component can still be read from the
            // inactive object afterwards.
            other.gameObject.SetActive(false);
            // Set before speaking so the line gets the 11-second duration and the optional phrase
            // methods stay quiet while it shows. If scriptTriggerNumber matches none of the
            // branches below, the trigger is still hidden and this flag still set, but no new text
            // appears and the timer is not reset, so Update clears the flag once the timer is past
            // 11 seconds.
            scriptPhrase = true;

            // Each number maps to the localized key with the same suffix. The object must carry a
            // ScriptTrigger component, because it is fetched without a null check. The checks are
            // independent ifs, and no branch changes the number, so their order has no effect.
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 1)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_1"].Replace(@"\n","" + '\n')
            });
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 2)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_2"].Replace(@"\n","" + '\n')
            });
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 3)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_3"].Replace(@"\n","" + '\n')
            });
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 4)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_4"].Replace(@"\n","" + '\n')
            });
             }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 5)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_5"].Replace(@"\n","" + '\n')
            });
             }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 6)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_6"].Replace(@"\n","" + '\n')
            });
                 }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 7)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_7"].Replace(@"\n","" + '\n')
            });
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 8)
            {
            	speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_8"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 9)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_9"].Replace(@"\n","" + '\n')
            });
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 10)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_10"].Replace(@"\n","" + '\n')
            });
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 11)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_11"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 12)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_12"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 13)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_13"].Replace(@"\n","" + '\n')
			});
                       }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 14)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_14"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 15)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_15"].Replace(@"\n","" + '\n')
			});
            }
            // Number 30 appears between 15 and 16. Order has no effect because only the matching
            // branch runs.
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 30)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_30"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 16)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_16"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 18)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_18"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 20)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_20"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 21)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_21"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 22)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_22"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 23)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_23"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 24)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_24"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 25)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_25"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 26)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_26"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 27)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_27"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 28)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_28"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 29)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_29"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 31)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_31"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 32)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_32"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 33)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_33"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 34)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_34"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 36)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_36"].Replace(@"\n","" + '\n')
			});
                // Some scripted lines also advance dialog, from 1 at trigger 36 up to 16 at
                // trigger 103. Other triggers leave it unchanged.
                dialog = 1;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 37)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_37"].Replace(@"\n","" + '\n')
			});
                dialog = 2;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 38)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_38"].Replace(@"\n","" + '\n')
			});
                dialog = 3;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 39)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_39"].Replace(@"\n","" + '\n')
			});
                dialog = 4;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 40)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_40"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 41)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_41"].Replace(@"\n","" + '\n')
			});
                dialog = 5;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 42)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_42"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 43)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_43"].Replace(@"\n","" + '\n')
			});
                dialog = 6;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 44)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_44"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 45)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_45"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 46)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_46"].Replace(@"\n","" + '\n')
			});
                dialog = 7;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 47)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_47"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 48)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_48"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 49)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_49"].Replace(@"\n","" + '\n')
			});
                dialog = 8;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 50)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_50"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 51)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_51"].Replace(@"\n","" + '\n')
			});
                dialog = 9;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 52)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_52"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 53)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_53"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 54)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_54"].Replace(@"\n","" + '\n')
			});
                dialog = 10;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 55)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_55"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 56)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_56"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 57)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_57"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 58)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_58"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 59)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_59"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 60)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_60"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 61)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_61"].Replace(@"\n","" + '\n')
			});
                dialog = 11;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 62)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_62"].Replace(@"\n","" + '\n')
			});
                dialog = 12;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 63)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_63"].Replace(@"\n","" + '\n')
			});
                dialog = 13;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 64)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_64"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 65)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_65"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 66)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_66"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 67)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_67"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 68)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_68"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 69)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_69"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 70)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_70"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 71)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_71"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 72)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_72"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 73)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_73"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 74)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_74"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 75)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_75"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 76)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_76"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 77)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_77"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 78)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_78"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 79)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_79"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 80)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_80"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 81)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_81"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 82)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_82"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 83)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_83"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 84)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_84"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 85)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_85"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 86)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_86"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 87)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_87"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 88)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_88"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 89)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_89"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 90)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_90"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 91)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_91"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 92)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_92"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 93)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_93"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 94)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_94"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 95)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_95"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 96)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_96"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 97)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_97"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 98)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_98"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 99)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_99"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 100)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_100"].Replace(@"\n","" + '\n')
			});
                // Trigger 100 sets dialog to 14, and trigger 106 below sets the same value.
                dialog = 14;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 101)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_101"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 102)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_102"].Replace(@"\n","" + '\n')
			});
                dialog = 15;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 103)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_103"].Replace(@"\n","" + '\n')
			});
                dialog = 16;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 104)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_104"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 105)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_105"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 106)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_106"].Replace(@"\n","" + '\n')
			});
                // Same value as trigger 100, so reaching either trigger leaves dialog at 14.
                dialog = 14;
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 107)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_107"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 108)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_108"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 109)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_109"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 110)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_110"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 113)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_113"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 114)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_114"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 115)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_115"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 116)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_116"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 117)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_117"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 118)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_118"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 119)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_119"].Replace(@"\n","" + '\n')
			});
            }
            // The only trigger with an effect beyond text: it locks the linked gate before the
            // line is shown.
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 111)
            {
                // doorToLock is optional. When it is set, the referenced object must have a Gates
                // component.
                if (other.GetComponent<ScriptTrigger>().doorToLock != null)
                {
                    other.GetComponent<ScriptTrigger>().doorToLock.GetComponent<Gates>().gateLocked = true;
                }
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_111"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 112)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_112"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 120)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_120"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 121)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_121"].Replace(@"\n","" + '\n')
			});
            }
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 122)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_122"].Replace(@"\n","" + '\n')
			});
            }
            // Numbers with no branch in this list, such as 17, 19 and 35, take the no-match path
            // described at the scriptPhrase assignment above.
            if (other.GetComponent<ScriptTrigger>().scriptTriggerNumber == 140)
            {
                speakOnEvent(new string[] {
                    Locale.CurrentLanguageStrings["john_sc_140"].Replace(@"\n","" + '\n')
			});
            }

        }
	}

	/// <summary>
	/// First link in a timed chain; each part waits, then starts the next part by name. Timed from
	/// here: the four lines appear at 8, 20, 32 and 44 seconds, the fade starts at 58, the shot
	/// plays at 62 and the credits load at 65. Before waiting, it shuts down the game: flags stop
	/// the schedules and optional lines, both HUD animators play their exit clips, the bottom
	/// buttons stop responding, and the player body is frozen.
	/// </summary>
	IEnumerator FinalMonologPT1()
	{
        // Clearing casualPhrase and battlePhrase makes Update rebuild a schedule. Because final
        // stays true, the casual branch is the only one it can reach from now on.
        scriptPhrase = true;
        casualPhrase = false;
        battlePhrase = false;
        final = true;
        // These clip names must exist on the level manager's top and bottom animators.
        levelManager.topAnim.Play("InGamBtnTopMoveUp");
        levelManager.bottomAnim.Play("InGamBtnBottomMoveDown");
        var buttonsBottom = levelManager.bottomAnim.gameObject.GetComponentsInChildren<Button>();
        // Disabling the Button components stops them responding to input but leaves them visible
        // for the move-down animation.
        foreach (var b in buttonsBottom)
        {
            b.enabled = false;
        }
        // The first assignment replaces any existing constraints with a position freeze, and the
        // second ORs in rotation, leaving the body fully frozen. Swapping the two lines would drop
        // the position freeze.
        player.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        player.gameObject.GetComponent<Rigidbody2D>().constraints |= RigidbodyConstraints2D.FreezeRotation;
        // The joystick image is hidden only after this 8-second wait, not together with the other
        // HUD changes above.
        yield return new WaitForSeconds(8f);
        levelManager.joystick.GetComponent<Image>().enabled = false;
        SoundManager.instance.RandomizePlayerSfx(player.speechSound);
        GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
        speakOnEvent(new string[] { Locale.CurrentLanguageStrings["john_sc_fin_1"].Replace(@"\n","" + '\n') });// Final monolog pt1
        // PT2 starts right after the line is shown and sets scriptPhrase at once, before its own
        // wait. So this line gets the 11-second duration even if Update cleared the flag during
        // the 8-second wait.
        StartCoroutine("FinalMonologPT2");
    }
    /// <summary>
    /// Parts 2 to 4 share one shape: mark a scripted line, wait 12 seconds, speak, start the next
    /// part. With an 11-second display, each line hides one second before the next appears. For
    /// example, the first line shows at 8 seconds and hides at 19, which clears scriptPhrase; the
    /// second appears at 20 and PT3 sets the flag again.
    /// </summary>
    IEnumerator FinalMonologPT2()
    {
        scriptPhrase = true;
        casualPhrase = false;
        battlePhrase = false;
        yield return new WaitForSeconds(12f);
        SoundManager.instance.RandomizePlayerSfx(player.speechSound);
        GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
        speakOnEvent(new string[] { Locale.CurrentLanguageStrings["john_sc_fin_2"].Replace(@"\n","" + '\n') });// Final monolog pt2
        StartCoroutine("FinalMonologPT3");
    }
    IEnumerator FinalMonologPT3()
    {
        scriptPhrase = true;
        casualPhrase = false;
        battlePhrase = false;
        yield return new WaitForSeconds(12f);
        SoundManager.instance.RandomizePlayerSfx(player.speechSound);
        GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
        speakOnEvent(new string[] { Locale.CurrentLanguageStrings["john_sc_fin_3"].Replace(@"\n","" + '\n') });// Final monolog pt3
        StartCoroutine("FinalMonologPT4");
    }
    /// <summary>
    /// Last spoken part. PT5 does not set scriptPhrase, so the fourth line is shown with the flag
    /// as Update left it. Update cleared it 11 seconds into the third line, so the fourth line gets
    /// the 7-second duration and hides at 51 seconds.
    /// </summary>
    IEnumerator FinalMonologPT4()
    {
        scriptPhrase = true;
        casualPhrase = false;
        battlePhrase = false;
        yield return new WaitForSeconds(12f);
        SoundManager.instance.RandomizePlayerSfx(player.speechSound);
        GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
        speakOnEvent(new string[] { Locale.CurrentLanguageStrings["john_sc_fin_4"].Replace(@"\n","" + '\n') });// Final monolog pt4
        StartCoroutine("FinalMonologPT5");
    }
    /// <summary>
    /// Waits 14 seconds after the fourth line, then starts the fade through the level manager's
    /// blackScreen animator. The display timer has already hidden the text by then.
    /// </summary>
    IEnumerator FinalMonologPT5()
    {
        yield return new WaitForSeconds(14f);
        // The fade clip name must exist on the blackScreen animator.
        levelManager.blackScreen.Play("BlackScreenFadeIn");
        StartCoroutine("FinalMonologPT6");
    }
    /// <summary>
    /// Plays finalShot 4 seconds into the fade, through RandomizeSfx rather than the player speech
    /// method used for spoken lines.
    /// </summary>
    IEnumerator FinalMonologPT6()
    {
        yield return new WaitForSeconds(4f);
        SoundManager.instance.RandomizeSfx(finalShot);
        StartCoroutine("FinalMonologPT7");
    }
    /// <summary>
    /// Runs 3 seconds after the shot. It clears saved progress through GlobalControl, then loads
    /// the Credits scene by name, so that scene must be included in the build. The reset comes
    /// first so saved state is already cleared when the scene changes.
    /// </summary>
    IEnumerator FinalMonologPT7()
    {
        yield return new WaitForSeconds(3f);
        GlobalControl.control.ResetSaved();
        SceneManager.LoadScene("Credits");  
    }
}
