/*
 * Moves the camera toward the active Target objects on each physics step, and changes how fast it
 * follows from the AttackController flags, which it also updates for the companion. Start caches
 * the AttackController, every Target and the Companion, so objects created later are not followed.
 * A screen shake set by ScreenShake is added after the follow step and decays over time.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
    // The speed with which the camera will be following.
    public float smoothing = 12f;

    [SerializeField]
    private Target[] targets;
    public Vector3 targetPos;
    private int i;
    private AttackController attackController;
    /// <summary>
    /// Shake amplitude lost per second; ScreenShake(0.7) lasts 0.5 s.
    /// </summary>
    private float screenShakeDecay = 1.4f;
    private Vector3 screenShakeActive;
    private float screenShakeAmount;
    private Companion companion;
    private Target companionTarget;

    void Start() {
        attackController = FindObjectOfType<AttackController>();
        targets = FindObjectsOfType<Target>();
        companion = FindObjectOfType<Companion>();
        if (companion != null) {
            companionTarget = companion.GetComponent<Target>();
        }
    }

    void FixedUpdate() {
        // Each active target pulls the camera in array order, so with several active targets the
        // camera settles between them.
        for (i = 0; i < targets.Length; i++){
            if (targets[i].isTarget == true && targets[i].enabled== true){
                targetPos = new Vector3(targets[i].transform.position.x, 
                                        targets[i].transform.position.y, 
                                        transform.position.z);
                // Moves a share of smoothing × deltaTime of the gap each step: at 12 with a 0.02 s
                // step, 24% of the remaining distance.
                transform.position = Vector3.Lerp(transform.position, targetPos, smoothing * Time.deltaTime);
            }
        }
        // Writes the companion flag into AttackController, which is read just below and may also
        // be read elsewhere.
        if (companion != null && companionTarget != null && companionTarget.enabled == true) {
            attackController.IsCompanionAround = true;
        } else {
            attackController.IsCompanionAround = false;
        }
        // The camera follows more slowly with an enemy nearby (2) or a companion (5); otherwise it
        // speeds up again.
        if (attackController.IsEnemyAround == true) {
            smoothing = 2;
        } else if (attackController.IsCompanionAround == true) {
            smoothing = 5;
        } else {
            if (attackController.IsEnemyAround == false) {
                if (smoothing <= 12) {
                    // Climbs 8 per second until it passes 12, so going from 2 back to full speed
                    // takes about 1.25 s; the last step can go slightly over 12.
                    smoothing += 8 * Time.deltaTime;
                }
            }else if(attackController.IsCompanionAround == false) {
                if (smoothing <= 12) {
                    smoothing += 8 * Time.deltaTime;
                }
            }
        }
        //screen shake
        if (screenShakeAmount > 0) {
            // A random offset of up to the current amount on x and y, shrinking by
            // screenShakeDecay per second.
            screenShakeActive = new Vector3(Random.Range(-screenShakeAmount, screenShakeAmount), Random.Range(-screenShakeAmount, screenShakeAmount), 0);
            screenShakeAmount -= Time.deltaTime * screenShakeDecay;
        } else {
            screenShakeActive = Vector3.zero;
        }
        // The offset is added after the follow step, so the next Lerp pulls the camera back.
        transform.position += screenShakeActive;
    }

    public void ScreenShake(float toShake) {
        // Replaces any shake already running rather than adding to it.
        screenShakeAmount = toShake;
    }
}
