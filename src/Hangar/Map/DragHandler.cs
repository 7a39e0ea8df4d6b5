/*
 * Relays the EventSystem's begin-drag, drag and end-drag callbacks on this object to three events
 * wired in the Inspector, passing the PointerEventData through unchanged. DraggedBackground has
 * matching DragStart, Drag(PointerEventData) and DragEnd handlers that can receive them.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hangar.Map
{
    public class DragHandler : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// A concrete serializable subclass lets the generic UnityEvent&lt;PointerEventData&gt; be
        /// serialized and edited in the Inspector.
        /// </summary>
        [Serializable]
        public class DragEvent : UnityEvent<PointerEventData>
        {
            public DragEvent()
            {

            }
        }

        [SerializeField]
        private DragEvent onDrag = null;
        [SerializeField]
        private DragEvent onDragBegin = null;
        [SerializeField]
        private DragEvent onDragEnd = null;

        public void OnDrag(PointerEventData eventData)
        {
            onDrag.Invoke(eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            onDragBegin.Invoke(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            onDragEnd.Invoke(eventData);
        }
    }
}
