/*
 * Lets a scene object act as a button: Click fires the UnityEvent wired in the Inspector, and
 * Button3DRaycaster is what calls it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Hangar
{
    public class Button3D : MonoBehaviour
    {
        [SerializeField]
        private UnityEvent onClick = null;

        public void Click()
        {
            if (onClick != null)
                onClick.Invoke();
        }
    }
}
