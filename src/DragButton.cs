/*
 * Moves this object to the pointer's screen position during a drag, only while customizeUI is
 * true; Options is cached at Start.
 */
using RDG;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragButton : MonoBehaviour, IDragHandler {

    Options options;

    public bool customizeUI = false;

    private void Start() {
        options = FindObjectOfType<Options>();
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (customizeUI) {
            this.transform.position = eventData.position;
        }
    }
}
