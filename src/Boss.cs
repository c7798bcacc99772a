using UnityEngine;

/// <summary>
/// Marks an enemy as a boss. bossMaxHealth is the full scale of the boss health bar.
/// </summary>
public class Boss : MonoBehaviour
{
    public int bossMaxHealth;
}
