/*
 * Drives a UI Image's fillAmount from the player's shield health. Each frame, Update sets MaxValue
 * to 200 and passes either the shield's healthPoints or 0. It passes the health only while
 * GlobalControl reports the player invincible. The Value setter maps this onto 0 to 1, and
 * HandleBar copies the result to the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShieldStrengthBar : MonoBehaviour
{

    private PlayerController player;
    private float fillAmount;
    [SerializeField]
    private Image filler;

    private float MaxValue;

    public float Value
    {
        set
        {
            // Linear scaling; e.g. 150 health with MaxValue 200 gives (150 - 0) * 1 / 200 + 0 =
            // 0.75.
            fillAmount = Map(value, 0, MaxValue, 0, 1);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GlobalControl.control.playerInvincibleOn)
        {
            MaxValue = 200;
            Value = player.shield.GetComponent<Shield>().healthPoints;
            HandleBar();
        }
        else
        {
            MaxValue = 200;
            Value = 0;
            HandleBar();
        }
        
        
    }

    private void HandleBar()
    {
        // Writes to the image only when the value has changed, not on every frame.
        if (fillAmount != filler.fillAmount)
        {
            filler.fillAmount = fillAmount;
        }
    }

    private float Map(float value, float inMin, float inMax, float outMin, float outMax)
    {
        return ((value - inMin) * (outMax - outMin) / (inMax - inMin)) + outMin;
    }
}
