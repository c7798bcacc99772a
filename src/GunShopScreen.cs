using UnityEngine;

/// <summary>
/// The gun shop bar. PauseScreen refuses the pause and heal keys while it is showed.
/// </summary>
public class GunShopScreen : MonoBehaviour
{
    public bool gunShopBarShowed;
}
