using UnityEngine;

/// <summary>
/// Holds the player's guns, the children of the AttackController, and keeps one of them in hand.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    // Indexed by each gun's gunNumber.
    public Gun[] guns;
    [HideInInspector]
    public int activeGun;

    void Awake()
    {
        Gun[] found = GetComponentsInChildren<Gun>(true);
        guns = new Gun[found.Length];
        foreach (Gun gun in found)
        {
            guns[gun.gunNumber] = gun;
        }
    }

    void Start()
    {
        // A loaded save keeps the gun it had in hand.
        ActivateGuns(GlobalControl.control.activatedGun);
    }

    /// <summary>
    /// Marks the gun as owned.
    /// </summary>
    public void SetGunActive(int gunNumber)
    {
        GlobalControl.control.gunsAvailable[gunNumber] = true;
    }

    /// <summary>
    /// Puts the gun in hand: only it stays active, and the inventory button shows its sprite.
    /// </summary>
    public void ActivateGuns(int gunNumber)
    {
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].gameObject.SetActive(i == gunNumber);
        }
        activeGun = gunNumber;
        GlobalControl.control.activatedGun = gunNumber;
        guns[gunNumber].initializeGun();
    }

    /// <summary>
    /// The broken gun is no longer owned, and gun 0 goes back in hand.
    /// </summary>
    public void DeactivateBrokenGun(int gunNumber)
    {
        GlobalControl.control.gunsAvailable[gunNumber] = false;
        ActivateGuns(0);
    }
}
