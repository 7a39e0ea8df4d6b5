/*
 * Implements IElementAnimator with DOTween. Init records the graphics and their alphas once, then
 * Show, Hide and the Instant methods share one tween and one current fade level, which they apply
 * through SetAlpha.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    /// <summary>
    /// Fades the alpha of every Graphic under this object, on unscaled time so it also runs while
    /// the game is paused. Shows by activating and fading in; hides by fading out, then
    /// deactivating. Each Graphic fades between 0 and the alpha it had at Init.
    /// </summary>
    public class AlphaAnimator : MonoBehaviour, IElementAnimator
    {
        [SerializeField] private float duration = 0.25f;

        private Graphic[] graphics;
        private float[] alphas;
        /// <summary>
        /// Current fade level from 0 to 1; each fade starts from it, so a Show during a Hide goes
        /// on from where the fade stopped.
        /// </summary>
        private float alpha = 1f;
        private bool waitHideAnimation;
        private bool isActive;
        private Tween tween;

        public bool IsActive
        {
            get { return isActive; }
        }

        public void Init(bool waitHideAnimation)
        {
            this.waitHideAnimation = waitHideAnimation;
            // Inactive children are included, so graphics under hidden objects fade too; Init must
            // run before any show or hide, since SetAlpha reads these arrays.
            graphics = GetComponentsInChildren<Graphic>(true);
            alphas = new float[graphics.Length];
            for (int i = 0; i < graphics.Length; i++)
            {
                alphas[i] = graphics[i].color.a;
            }
        }

        public void Show()
        {
            isActive = true;
            gameObject.SetActive(true);
            Fade(1f);
        }

        public void Hide(Action onHidden)
        {
            isActive = false;
            Fade(0f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                if (waitHideAnimation && onHidden != null)
                {
                    onHidden();
                }
            });
            // Without waitHideAnimation the callback runs now, before the fade ends and the object
            // is deactivated.
            if (!waitHideAnimation && onHidden != null)
            {
                onHidden();
            }
        }

        public void InstantShow()
        {
            isActive = true;
            // Killing first stops a running fade from changing alpha afterwards, or a pending Hide
            // completion from deactivating the object again.
            Kill();
            gameObject.SetActive(true);
            SetAlpha(1f);
        }

        public void InstantHide()
        {
            isActive = false;
            Kill();
            SetAlpha(0f);
            gameObject.SetActive(false);
        }

        private Tween Fade(float to)
        {
            Kill();
            // The fade always takes the full duration, whatever its start: from level 0.5 to 1 it
            // still takes 0.25 seconds.
            tween = DOVirtual.Float(alpha, to, duration, SetAlpha).SetUpdate(true);
            return tween;
        }

        private void Kill()
        {
            if (tween != null)
            {
                tween.Kill();
            }
        }

        private void SetAlpha(float value)
        {
            alpha = value;
            for (int i = 0; i < graphics.Length; i++)
            {
                Color color = graphics[i].color;
                // A graphic that had alpha 0.8 at Init gets 0.4 at fade level 0.5.
                color.a = alphas[i] * value;
                graphics[i].color = color;
            }
        }

        private void OnDestroy()
        {
            Kill();
        }
    }
}
