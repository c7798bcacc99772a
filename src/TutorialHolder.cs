/*
 * Ends or steps through the tutorial overlay that Tutorial shows. finishTutorial reverses every
 * change StartTutorial made, and pauseAnimation and resumeAnimation freeze or continue the
 * overlay's Animator while playing a sound.
 */
using UnityEngine;

public class TutorialHolder : MonoBehaviour
{

    Animator tutorialAnimator;
    public Animator buttonsTop;

    public AudioClip gunShopSound;

    // Start is called before the first frame update
    void Start()
    {
        // The pause and resume methods need this Animator, so they depend on Start having run.
        tutorialAnimator = GetComponent<Animator>();
    }

    public void finishTutorial()
    {
        // Each call looks up Tutorial on this object or a parent, so the holder must sit under it.
        GetComponentInParent<Tutorial>().pauseButton.SetActive(true);
        GetComponentInParent<Tutorial>().shieldButton.SetActive(true);
        GetComponentInParent<Tutorial>().inventoryButton.SetActive(true);
        GetComponentInParent<Tutorial>().fireButton.SetActive(true);
        GetComponentInParent<Tutorial>().joystickButton.SetActive(true);
        GetComponentInParent<Tutorial>().tutorialButtons.SetActive(false);
        buttonsTop.gameObject.SetActive(true);
        buttonsTop.Play("InGamBtnTopMoveDown");

        Time.timeScale = 1;
        GetComponentInParent<Tutorial>().tutorialScreenActive = false;
        // Hiding the overlay ends the tutorial, and Tutorial's played flag keeps it from showing
        // again.
        gameObject.SetActive(false);
    }


    public void pauseAnimation()
    {
        SoundManager.instance.RandomizeSfx(gunShopSound);
        tutorialAnimator.speed = 0;
    }

    public void resumeAnimation()
    {
        SoundManager.instance.RandomizeSfx(gunShopSound);
        tutorialAnimator.speed = 1;
    }
}
