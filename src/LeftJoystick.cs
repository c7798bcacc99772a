using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen stick. While touched, the finger's offset from the centre, in stick radii and
/// at most 1, is the move direction.
/// </summary>
public class LeftJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    // Screen points from the centre to the stick's edge.
    [SerializeField] private float radius = 100f;
    [HideInInspector]
    public bool touched;
    private Vector3 inputDirection;

    public void OnPointerDown(PointerEventData eventData)
    {
        touched = true;
        // Unpinned (0), the stick comes to the finger.
        if (PlayerPrefs.GetInt("pinJoystick") == 0)
        {
            transform.position = eventData.position;
        }
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 offset = (Vector3)eventData.position - transform.position;
        offset.z = 0;
        inputDirection = Vector3.ClampMagnitude(offset / radius, 1f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        touched = false;
        inputDirection = Vector3.zero;
    }

    public Vector3 GetInputDirection()
    {
        return inputDirection;
    }
}
