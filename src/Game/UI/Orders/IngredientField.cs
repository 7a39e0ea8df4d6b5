/*
 * Shows one or more food icons in a row, with an optional action icon, and sizes its own
 * RectTransform to fit them. Both Show overloads call Init first, so the icon list and transform
 * are ready before they are used. The multi-icon overload can grow foodFields and foodIcons
 * together, so that index i in one matches index i in the other. Width holds the width from the
 * most recent Show, for callers laying out several fields.
 */
using System.Collections.Generic;
using Default.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.Orders {
    public class IngredientField : MonoBehaviour {
        
        [SerializeField] private List<GameObject> foodFields;
        [SerializeField] private Image            actionIcon;
        [SerializeField] private float            smallHeight;
        [SerializeField] private float            fullHeight;
        [SerializeField] private float            borderWidth;
        [SerializeField] private float            iconWidth;
        
        private RectTransform    myTransform;
        private bool             initialized;
        private List<Image> foodIcons;
        private float        width;

        /// <summary>
        /// This stays 0 until the first Show call.
        /// </summary>
        public float Width => width;

        
        /// <summary>
        /// The initialized flag makes repeat calls do nothing. Each field's first child must carry
        /// an Image, which becomes that field's entry in foodIcons.
        /// </summary>
        public void Init() {
            if (initialized) {
                return;
            }

            if (foodFields.Count < 3) {
                foodFields.GetElementOrClone(2);
            }

            foodIcons = new List<Image>();

            for (int i = 0; i < foodFields.Count; i++) {
                foodIcons.Add(foodFields[i].transform.GetChild(0).GetComponent<Image>());
            }

            myTransform = GetComponent<RectTransform>();
            initialized = true;
        }

        public void Show(Sprite foodIcon, Sprite actionIcon = null) {
            Init();
            foodIcons[0].sprite      = foodIcon;
            // The sprite parameter shadows the field, so this.actionIcon is the Image and
            // actionIcon is the sprite.
            this.actionIcon.sprite = actionIcon;
            this.actionIcon.gameObject.SetActive(actionIcon != null);

            for (int i = 1; i < foodFields.Count; i++) {
                foodFields[i].SetActive(false);
            }

            // This is the one-icon case of the general formula, with one icon between two borders.
            width = iconWidth + borderWidth * 2;

            // When there is no action sprite, the shorter height is used.
            myTransform.sizeDelta = new Vector2(width, actionIcon == null ? smallHeight : fullHeight);
            gameObject.SetActive(true);
        }

        public void Show(Sprite[] foodIcons, Sprite actionIcon = null) {
            Init();
            this.actionIcon.sprite = actionIcon;
            this.actionIcon.gameObject.SetActive(actionIcon != null);

            for (int i = 0; i < foodIcons.Length; i++) {
                Image image;
                
                // Icons already cached are reused. For a larger count, foodFields[i] is read
                // below, so the list must hold index i after GetElementOrClone.
                if (i < this.foodIcons.Count) {
                    image = this.foodIcons[i];
                } else {
                    image = foodFields.GetElementOrClone(i).transform.GetChild(0).GetComponent<Image>();
                    this.foodIcons.Add(image);
                }
                
                image.sprite = foodIcons[i];

                Vector3 position = foodFields[i].transform.localPosition;
                // This reduces to (i - (n-1)/2) * 80, which centres the icons on zero. For
                // example, with n = 3 the x values are -80, 0 and 80.
                position.x                          = (i - foodIcons.Length + 1 + (foodIcons.Length - 1f) / 2) * 80;
                foodFields[i].transform.localPosition = position;
                foodFields[i].gameObject.SetActive(true);
            }

            // Fields left over from an earlier, longer Show are hidden.
            for (int i = foodIcons.Length; i < foodFields.Count; i++) {
                foodFields[i].SetActive(false);
            }

            // This gives n icons and n+1 borders. For example, n = 2 makes 2*iconWidth +
            // 3*borderWidth.
            width = iconWidth * foodIcons.Length + borderWidth * (foodIcons.Length + 1);

            myTransform.sizeDelta = new Vector2(width, actionIcon == null ? smallHeight : fullHeight);
            gameObject.SetActive(true);
        }

        public void Hide() {
            gameObject.SetActive(false);
        }
    }
}
