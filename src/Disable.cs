/*
 * Deactivates this component's GameObject whenever something calls DisableBar.
 */
using UnityEngine;

public class Disable : MonoBehaviour {
    public void DisableBar() {
        gameObject.SetActive(false);
    }
}
