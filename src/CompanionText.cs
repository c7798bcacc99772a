/*
 * Shows a companion's speech line as a text mesh when the shared PlayerText component reports that
 * the player finished talking and holds a dialog number belonging to this companion. Update adds
 * up elapsed time and hides the text after textDuration seconds. It also keeps the Target found
 * from the Companion upward enabled only while a scripted phrase is showing. Each match loads a
 * localized string, displays it through WaitTillSpeak and resets playerText.dialog to 0 so the
 * phrase fires once. Start must run first to cache the renderer, PlayerText, Companion and Target.
 */
using Localization;
using UnityEngine;

public class CompanionText : MonoBehaviour
{
    public enum CompanionName { Arbine, Rich, Spencer }
    public CompanionName companionName;
    public MeshRenderer textComponent;
    public bool compScriptPhrase;

    PlayerText playerText;
    private float time;
    /// <summary>
    /// Seconds a phrase stays visible, compared against time, which speakOnEvent resets to 0.
    /// </summary>
    private int textDuration = 10;
    private Companion companion;
    private Target target;

    private float waitTime;

    void Start()
    {
        // Replaces any renderer assigned in the inspector; the text stays hidden until a phrase is
        // spoken.
        textComponent = gameObject.GetComponent<MeshRenderer>();
        textComponent.enabled = false;
        playerText = GameObject.FindObjectOfType<PlayerText>();
        companion = gameObject.GetComponentInParent<Companion>();
        // Requires a Companion on this object or an ancestor, since Target is searched from the
        // Companion's object upward.
        target = companion.GetComponentInParent<Target>();
    }
    void Update()
    {
        time += Time.deltaTime;
        // Time keeps growing after expiry, so the text is re-hidden every frame until speakOnEvent
        // zeroes it; a phrase shown at time 0 hides in the first frame where accumulated time
        // reaches 10.
        if (time >= textDuration)
        {
            textComponent.enabled = false;
            compScriptPhrase = false;
        }
        // Target's enabled state is rewritten every frame, so changes made to it elsewhere last
        // only until the next Update.
        if (compScriptPhrase)
        {
            target.enabled = true;
        }
        else
        {
            target.enabled = false;
        }
        if (playerText != null)
        {
            // Dialog numbers 1 to 10 belong to Arbine, 11 to 13 to Rich and 14 to 16 to Spencer;
            // other numbers are left for another companion to consume. While compScriptPhrase is
            // true, no new phrase starts and dialog is not reset, so the number waits until the
            // current text expires.
            if (playerText.playerFinishedTalking == true)
            {

                if (companionName == CompanionName.Arbine)
                {
                    if (playerText.dialog == 1 && compScriptPhrase != true)
                    {
                        // Localized strings store line breaks as a backslash followed by n, which
                        // Replace turns into real newlines before display.
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_1"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 2 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_2"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 3 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_3"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 4 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_4"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 5 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_5"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 6 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_6"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 7 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_7"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 8 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_8"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 9 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_9"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 10 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_10"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                }

                else if (companionName == CompanionName.Rich)
                {
                    if (playerText.dialog == 11 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_11"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 12 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_12"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 13 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_13"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                }
                else if (companionName == CompanionName.Spencer)
                {
                    if (playerText.dialog == 14 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_14"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 15 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_15"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 16 && compScriptPhrase != true)
                    {
                        WaitTillSpeak(Locale.CurrentLanguageStrings["comp_f_16"].Replace("\\n", "" + '\n'));
                        playerText.dialog = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restarts the display timer, plays the speech sound of the PlayerController above playerText,
    /// and shows the text on the PlayerText sorting layer. Unlike WaitTillSpeak it leaves
    /// compScriptPhrase unchanged, so it neither enables Target nor blocks dialog triggers.
    /// </summary>
    public void speakOnEvent(string words)
    {
        time = 0;
        SoundManager.instance.RandomizePlayerSfx(playerText.GetComponentInParent<PlayerController>().speechSound);
        textComponent.enabled = true;
        textComponent.sortingLayerName = "PlayerText";
        textComponent.sortingOrder = 1;
        GetComponent<TextMesh>().text = words;
    }

    /// <summary>
    /// Applies the same renderer setup as speakOnEvent without changing the text, sound or timer.
    /// </summary>
    void TextCompSetup()
    {
        textComponent.enabled = true;
        textComponent.sortingLayerName = "PlayerText";
        textComponent.sortingOrder = 1;
    }

    /// <summary>
    /// Marks the phrase as scripted so Update enables Target and holds back further dialog until
    /// textDuration passes.
    /// </summary>
    public void WaitTillSpeak(string words)
    {
        speakOnEvent(words);
        compScriptPhrase = true;
    }

}
