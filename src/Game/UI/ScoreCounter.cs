/*
 * Displays an integer in the attached Text and animates it from the last shown number to a new
 * target with a DOTween float tween. InstantSet jumps straight to the target. Each call kills the
 * running tween first, so only one tween writes the text at a time. A new animation starts from
 * whatever value was last shown, even mid-tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI {
    [RequireComponent(typeof(Text))]
    public class ScoreCounter : MonoBehaviour {
        /// <summary>
        /// This property fetches the Text lazily, so it works before any Set call.
        /// </summary>
        public RectTransform rectTransform {
            get {
                if (text == null) {
                    text = GetComponent<Text>();
                }

                return text.rectTransform;
            }
        }

        private Text text;
        /// <summary>
        /// This is the last displayed number, not the target, and it is the start point for the
        /// next tween.
        /// </summary>
        private int  value;

        /// <summary>
        /// This value is passed as the tween's duration in seconds, so a larger value makes the
        /// count slower.
        /// </summary>
        [SerializeField] private float speed = 1f;

        private Tween animator;

        public void Set(int value) {
            if (text == null) {
                text = GetComponent<Text>();
            }

            if (animator != null) {
                // Killing the tween leaves value at its intermediate number, so the next animation
                // continues smoothly from there.
                animator.Kill();
            }

            animator = DOVirtual.Float(this.value, value, speed, f => {
                // The cast truncates, so 41.7 shows as 41.
                ShowValue((int)f);
            });
        }

        /// <summary>
        /// Same as Set, but the duration is given per call instead of taken from the field.
        /// </summary>
        public void Set(int value, float speed) {
            if (text == null) {
                text = GetComponent<Text>();
            }

            if (animator != null) {
                animator.Kill();
            }

            animator = DOVirtual.Float(this.value, value, speed, f => {
                ShowValue((int)f);
            });
        }

        public void InstantSet(int value) {
            if (text == null) {
                text = GetComponent<Text>();
            }

            if (animator != null) {
                animator.Kill();
            }
            
            ShowValue(value);
        }

        private void ShowValue(int value) {
            this.value = value;
            text.text  = value.ToString();
        }
        
        private void ShowValue(float value) {
            this.value = (int)value;
            text.text  = value.ToString();
        }
    }
}
