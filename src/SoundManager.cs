/*
 * A singleton that plays sound effects on dedicated AudioSources, with one source per role. There
 * is a general source, two for the player, four for enemies and one for the companion. Awake keeps
 * the first instance in the static field and destroys any later duplicate GameObject. Each
 * Randomize method picks one of the given clips at random and a pitch between lowPitchRange and
 * highPitchRange. It then replaces and restarts the clip on its own source, cutting off whatever
 * that source was playing. Separate sources let sounds of different roles overlap.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; callers go through it, e.g.
    /// SoundManager.instance.RandomizeSfx(clip).
    /// </summary>
    public static SoundManager instance = null;

    public AudioSource efxSource;
    public AudioSource playerEfxSource2;
    public AudioSource enemyEfxSource;
    public AudioSource enemyEfxSource2;
    public AudioSource enemyEfxSource3;
    public AudioSource enemyEfxSource4;

    public AudioSource playerEfxSource;
    public AudioSource menuMusicSource;
    public AudioSource companionEfxSource;

    public AudioClip[] battleMusic;

    public AudioClip ambientSound;
    public AudioClip menuMusicTrack;

    /// <summary>
    /// Bounds for the random pitch multiplier, where 1 is normal pitch, so the defaults vary pitch
    /// by up to 20% either way.
    /// </summary>
    public float lowPitchRange = 0.8f;
    public float highPitchRange = 1.2f;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Destroys the whole duplicate GameObject, including its AudioSources and any other
            // components on it.
            Destroy(gameObject);
        }

    }

    //RandomizeSfx chooses randomly between various audio clips and slightly changes their pitch.
    public void RandomizeSfx(params AudioClip[] clips)
    {
        // The integer Range excludes the upper bound, so indices run from 0 to Length - 1; with no
        // clips the index is 0 and the array lookup throws.
        int randomIndex = Random.Range(0, clips.Length);
        // The float Range includes both ends; with the defaults the pitch falls between 0.8 and
        // 1.2.
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        efxSource.pitch = randomPitch;
        // Assigning a new clip and calling Play restarts this source, so a rapid second call cuts
        // off the first sound.
        efxSource.clip = clips[randomIndex];
        efxSource.Play();
    }

    /// <summary>
    /// The same steps as RandomizeSfx; only the target AudioSource differs, and the same holds for
    /// each method below.
    /// </summary>
    public void RandomizePlayerSfx(params AudioClip[] clips)
    {
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        playerEfxSource.pitch = randomPitch;
        playerEfxSource.clip = clips[randomIndex];
        playerEfxSource.Play();
    }

    public void RandomizePlayerSfx2(params AudioClip[] clips)
    {
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        playerEfxSource2.pitch = randomPitch;
        playerEfxSource2.clip = clips[randomIndex];
        playerEfxSource2.Play();
    }

    /// <summary>
    /// Four separate enemy sources let up to four enemy sounds play at once without cutting each
    /// other off.
    /// </summary>
    public void RandomizeEnemySfx(params AudioClip[] clips)
    {
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        enemyEfxSource.pitch = randomPitch;
        enemyEfxSource.clip = clips[randomIndex];
        enemyEfxSource.Play();
    }

    public void RandomizeEnemySfx2(params AudioClip[] clips)
    {
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        enemyEfxSource2.pitch = randomPitch;
        enemyEfxSource2.clip = clips[randomIndex];
        enemyEfxSource2.Play();
    }

    public void RandomizeEnemySfx3(params AudioClip[] clips)
    {
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        enemyEfxSource3.pitch = randomPitch;
        enemyEfxSource3.clip = clips[randomIndex];
        enemyEfxSource3.Play();
    }

    public void RandomizeEnemySfx4(params AudioClip[] clips)
    {
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        enemyEfxSource4.pitch = randomPitch;
        enemyEfxSource4.clip = clips[randomIndex];
        enemyEfxSource4.Play();
    }

    /// <summary>
    /// The companion has its own source, so its sounds never interrupt player or enemy effects.
    /// </summary>
    public void RandomizeCompanionSfx(params AudioClip[] clips)
    {
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        companionEfxSource.pitch = randomPitch;
        companionEfxSource.clip = clips[randomIndex];
        companionEfxSource.Play();
    }
}
