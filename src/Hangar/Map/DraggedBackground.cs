/*
 * Horizontal scroller for a strip of RectTransform children. Drags move it along x, clamped so it
 * can't scroll past either end, and after release it keeps coasting with a decaying velocity.
 * Start waits one frame, measures the strip, applies any position requested earlier and only then
 * sets initialized; Drag ignores input until that point. SetPosition may be called before or after
 * initialization and stores the request differently in each case.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hangar.Map
{
    public class DraggedBackground : MonoBehaviour
    {
        private RectTransform myTransform = null;
        /// <summary>
        /// Negative total width of all children. With a rect width w, x is clamped to the range
        /// [maxX + w, 0].
        /// </summary>
        private float maxX;
        private RectTransform canvasTransform = null;
        private bool dragIsActive;
        private Vector2 lastDrag;
        private bool initialized;
        private Vector2 position = Vector2.zero;
        private bool needStartOffset;

        /// <summary>
        /// Start is a coroutine so it can yield one frame before reading sizes.
        /// </summary>
        private IEnumerator Start()
        {
            if (initialized)
            {
                yield break;
            }

            yield return null;

            myTransform = GetComponent<RectTransform>();
            maxX = 0;
            for (int i = 0; i < myTransform.childCount; i++)
            {
                RectTransform rectTransform = myTransform.GetChild(i).GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    // Example: three children 1000 wide give maxX = -3000; with an 800-wide rect,
                    // the lowest allowed x is -2200.
                    maxX -= rectTransform.sizeDelta.x;
                }
            }

            if (needStartOffset)
            {
                // Applies the same half-width centring as the initialized branch of SetPosition,
                // because myTransform was not yet set when the request was stored.
                position.x += myTransform.rect.width / 2;
                if (position.x > 0)
                {
                    position.x = 0;
                }
                else if (position.x < maxX + myTransform.rect.width)
                {
                    position.x = maxX + myTransform.rect.width;
                }
                needStartOffset = false;
            }
            myTransform.anchoredPosition = position;

            canvasTransform = transform.GetComponentInParent<CanvasScaler>().GetComponent<RectTransform>();

            dragIsActive = false;
            lastDrag = Vector2.zero;

            initialized = true;
        }

        public void Drag(PointerEventData eventData)
        {
            Drag(eventData.delta);
        }

        public void Drag(Vector2 delta)
        {
            if (!initialized)
            {
                return;
            }

            // Dividing by the canvas scale converts the screen-pixel delta into canvas units; only
            // x moves.
            position.x += delta.x / canvasTransform.localScale.x;
            if (position.x > 0)
            {
                position.x = 0;
            }
            else if (position.x < maxX + myTransform.rect.width)
            {
                position.x = maxX + myTransform.rect.width;
            }
            myTransform.anchoredPosition = position;

            // Kept as a velocity for coasting after release.
            lastDrag = delta;
        }

        public void DragEnd(PointerEventData eventData)
        {
            dragIsActive = false;
        }

        public void DragStart(PointerEventData eventData)
        {
            dragIsActive = true;
        }

        void Update()
        {
            if (!dragIsActive)
            {
                // On each frame without a drag, the last delta shrinks by 8% and is reapplied,
                // e.g. 50 → 46 → 42.3, approaching zero. This also runs during Start's wait, but
                // Drag returns early then.
                lastDrag *= 0.92f;
                Drag(lastDrag);
            }
        }

        /// <summary>
        /// Centres the strip on a child's anchored x. Example: x = 1500 in an 800-wide rect gives
        /// -1500 + 400 = -1100, which Drag(Vector2.zero) then clamps. That call also zeroes
        /// lastDrag, which stops any coasting.
        /// </summary>
        public void SetPosition(float anchoredPositionX)
        {
            if (initialized)
            {
                position = new Vector2(-anchoredPositionX + myTransform.rect.width * 0.5f, 0);
                Drag(Vector2.zero);
            }
            else
            {
                // Before Start has finished, the centring offset and clamp are deferred to Start
                // through needStartOffset.
                position = new Vector2(-anchoredPositionX, 0);
                needStartOffset = true;
            }
        }
    }
}
