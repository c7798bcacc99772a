/*
 * An empty component whose type marks the UI object that Gun.initializeGun looks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunIventoryImage : MonoBehaviour 
{    
}
