/*
 * On every enable, selects firstButton in the EventSystem found by the object name "EventSystem".
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectButton : MonoBehaviour
{
    public GameObject firstButton;

    private void OnEnable()
    {
        // set selection
        GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(firstButton, null);
    }
}
