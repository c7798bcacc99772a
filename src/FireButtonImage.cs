/*
 * Holds the interact and attack sprites for a fire button.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireButtonImage : MonoBehaviour
{
    public Sprite iteractImage;
    public Sprite attackImage;


}
