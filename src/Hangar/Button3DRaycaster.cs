/*
 * Turns UI pointer clicks into 3D button presses by casting a ray from the main camera through the
 * click position and calling Click on a Button3D on the hit object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hangar
{
    public class Button3DRaycaster : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(eventData.position);
            // Only the nearest collider within 100 units counts, and the Button3D must be on the
            // hit transform itself, not on a parent.
            if (Physics.Raycast(ray, out hit, 100))
            {
                Button3D button = hit.transform.GetComponent<Button3D>();
                if (button != null)
                    button.Click();
            }
        }
    }
}
