/*
 * Data-only component holding an inspector-set trigger number and a door object.
 */
using UnityEngine;

public class ScriptTrigger : MonoBehaviour
{
    public int scriptTriggerNumber;
    public GameObject doorToLock;
}
