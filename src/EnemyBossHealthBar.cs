/*
 * Shows a boss's health as a UI fill bar and a current/max text while the AttackController reports
 * the boss nearby, and plays the out-animations once the boss's Enemy is dead and no longer
 * reported around. Start reads the max health once. Update then rescales the current health to the
 * 0–1 fill each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyBossHealthBar : MonoBehaviour
{
    private float fillAmount;

    [SerializeField]
    private Image filler;

    private Boss boss;

    private float MaxValue;

    public Text bossHealthText;

    private AttackController attackController;

    private Animator bossHealthAnim;

    public Animator pointsAnim;

    public float Value
    {
        set
        {
            // Rescales health into the image fill range. For example, 300 of a 1200 max gives
            // 0.25.
            fillAmount = Map(value, 0, MaxValue, 0, 1);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        boss = FindObjectOfType<Boss>();
        bossHealthAnim = GetComponent<Animator>();
        attackController = FindObjectOfType<AttackController>();
        if (boss != null)
        {
            
            MaxValue = boss.bossMaxHealth;
            bossHealthText.text = boss.GetComponentInParent<Enemy>().healthPoints + "/" + MaxValue;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Health and death state come from the Enemy component on the boss or its parents, not
        // from Boss itself.
        if (boss != null && boss.GetComponentInParent<Enemy>().isDead == false && attackController.isBossAround == true)
        {
            pointsAnim.Play("PointIn");
            bossHealthAnim.Play("BossHealthBarIn");
            HandleBar();
            Value = boss.GetComponentInParent<Enemy>().healthPoints;
            bossHealthText.text = boss.GetComponentInParent<Enemy>().healthPoints + "/" + MaxValue;
        }
        else if (boss != null && boss.GetComponentInParent<Enemy>().isDead == true && attackController.isBossAround == false)
        {
            pointsAnim.Play("PointOut");
            bossHealthAnim.Play("BossHealthBarOut");
        }
       
    }

    private void HandleBar ()
    {
        // Writes only on change, so an unchanged value leaves the Image untouched.
        if (fillAmount != filler.fillAmount)
        {
            filler.fillAmount = fillAmount;
        }
    }

    private float Map (float value, float inMin, float inMax, float outMin, float outMax)
    {
        return (value - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
    }
}
