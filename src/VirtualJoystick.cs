using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick: the touch's offset from the stick's centre, divided by radius, gives a direction
/// of length at most 1.
/// </summary>
public class VirtualJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float radius = 100f;
    public Vector2 direction;

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = (eventData.position - (Vector2)transform.position) / radius;
        direction = (offset.magnitude > 1) ? offset.normalized : offset;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ResetJoystick();
    }

    public void ResetJoystick()
    {
        direction = Vector2.zero;
    }
}
