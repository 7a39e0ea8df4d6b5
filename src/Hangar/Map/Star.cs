/*
 * Shows or hides one star, toggling its whole GameObject and swapping one UI image between a full
 * and an empty sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hangar.Map
{
    public class Star : MonoBehaviour
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Sprite fullSprite;
        [SerializeField]
        private Sprite emptySprite;
        
        public void Show(bool full)
        {
            // Reactivating first lets a star hidden by Hide reappear with the new sprite.
            gameObject.SetActive(true);
            icon.sprite = full ? fullSprite : emptySprite;
        }
        
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
