/*
 * Turns a UI drag into a swipe event. The pointer position is recorded when the drag begins and
 * compared with the position at the end, and a mostly horizontal move fires Right or Left.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Hangar.RecipeBook {
public class Swiper : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public UnityEvent Left;
    public UnityEvent Right;

    Vector2 startDrag;
    public void OnBeginDrag(PointerEventData eventData)
    {
        startDrag = eventData.position;   
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Vector2 swipe = (eventData.position - startDrag);
        // A swipe needs more than 10 units of horizontal travel and a slope under 0.2. A move of
        // (50, 8) passes because 8/50 = 0.16, but (50, 12) does not.
        if(Mathf.Abs(swipe.x) > 10 && Mathf.Abs(swipe.y / swipe.x) < 0.2f)
        {
            if(swipe.x > 0)
            {
                Right.Invoke();
            }
            else
            {
                Left.Invoke();
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
    }
}
}
