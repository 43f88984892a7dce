using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The shop's horizontal list of weapon displays. A drag moves the content; when it ends, the list
/// settles on the nearest item.
/// </summary>
public class Scroller : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform content;
    public float itemWidth = 100f;
    int currentItem;
    float startX;

    public void OnBeginDrag(PointerEventData eventData)
    {
        startX = content.localPosition.x;
    }

    public void OnDrag(PointerEventData eventData)
    {
        content.localPosition = new Vector3(startX + eventData.position.x - eventData.pressPosition.x, 0, 0);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        currentItem = Mathf.Clamp(Mathf.RoundToInt(-content.localPosition.x / itemWidth), 0, content.childCount - 1);
        content.localPosition = new Vector3(-currentItem * itemWidth, 0, 0);
    }

    public int GetCurrentItem()
    {
        return currentItem;
    }
}
