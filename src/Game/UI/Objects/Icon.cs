/*
 * Shows a sprite on a canvas over a world position, fades it in, can hold it and fade it out, then
 * deactivates it and runs a callback. Show builds one DOTween sequence, and its completion hands
 * off to Hide. Hide's fade then ends in OnHide. Each of these steps kills the running sequence
 * first, so only one animation drives the image alpha. Init must run before Show or
 * RefreshPosition because both use the cached transforms.
 */
using Game.Objects;
using Game.UI.Orders;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace Game.UI.Objects
{
    public class Icon : MonoBehaviour
    {
        [SerializeField]
        private Image icon;

        private Action onHide;
        private bool initialized;
        private RectTransform canvasTransform;
        private RectTransform myTransform;

        private bool isActive;
        public bool IsActive
        {
            get { return isActive; }
        }

        private Sequence sequence;

        public void Init()
        {
            if (initialized)
                return;

            canvasTransform = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
            myTransform = GetComponent<RectTransform>();

            initialized = true;
        }

        /// <summary>
        /// Example: showTime 0.3, hideDelay 2 and hideTime 0.5 fade in over 0.3 s, wait 2 s, fade
        /// out over 0.5 s, then deactivate. With hideDelay and hideTime both 0, the icon stays
        /// until Hide is called.
        /// </summary>
        public void Show(Sprite sprite, Vector3 position, float showTime = 0, float hideDelay = 0, float hideTime = 0, Action onHide = null)
        {
            if (sequence != null)
                sequence.Kill();

            icon.sprite = sprite;
            this.onHide = onHide;
            RefreshPosition(position);

            isActive = true;

            // Alpha starts at 0, so the fade-in begins from transparent even if an earlier run
            // stopped mid-fade.
            Color color = icon.color;
            color.a = 0;
            icon.color = color;
            gameObject.SetActive(true);

            //animation show
            sequence = DOTween.Sequence();

            if (showTime <= 0)
            {
                color.a = 1;
                icon.color = color;
            }
            else
                sequence.Append(icon.DOFade(1f, showTime));

            if (hideDelay > 0)
                sequence.AppendInterval(hideDelay);

            if (hideDelay > 0 || hideTime > 0)
                sequence.onComplete = () => Hide(hideTime);
        }

        public void Hide(float hideTime = 0)
        {
            if (sequence != null)
                sequence.Kill();

            if (hideTime <= 0)
            {
                OnHide();
                return;
            }

            sequence = DOTween.Sequence();
            sequence.Append(icon.DOFade(0, hideTime));
            sequence.onComplete = OnHide;
        }

        /// <summary>
        /// Also reached directly from Hide(0); the callback runs after the object is deactivated.
        /// </summary>
        private void OnHide()
        {
            if (sequence != null)
                sequence.Kill();

            isActive = false;
            gameObject.SetActive(false);

            if (onHide != null)
                onHide();
        }

        public void RefreshPosition(Vector3 position)
        {
            myTransform.anchoredPosition = GetScreenPosition(position);
        }

        private Vector2 GetScreenPosition(Vector3 position)
        {
            Vector3 screenResult = Camera.main.WorldToScreenPoint(position);
            // A negative z means the point is behind the camera, and (-100, -100) parks the icon
            // off screen.
            if (screenResult.z < 0)
                return -100 * Vector2.one;

            // Screen pixels are divided by the canvas scale to get canvas units: at scale 0.5, a
            // point at 960 pixels becomes 1920.
            float width = screenResult.x / canvasTransform.localScale.x;
            float height = screenResult.y / canvasTransform.localScale.y;

            return new Vector2(width, height);
        }
    }
}
