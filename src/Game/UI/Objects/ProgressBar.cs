/*
 * Keeps a fill bar over a Module on a canvas. Show binds the module and sets the fill and the
 * position. Update then copies module.Progress into the fill every frame until Hide clears the
 * module. Position is set only in Show and in explicit RefreshPosition calls, not per frame. Init
 * must come before Show to cache the transforms.
 */
using Game.Objects;
using Game.UI.Orders;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace Game.UI.Objects
{
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField]
        private Image fill;
        [SerializeField]
        private Image readyIcon;

        private Module module;

        private bool initialized;
        private RectTransform canvasTransform;
        private RectTransform myTransform;

        private bool isActive;
        public bool IsActive
        {
            get { return isActive; }
        }

        private bool readyShowed;

        public void Init()
        {
            if (initialized)
                return;

            canvasTransform = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
            myTransform = GetComponent<RectTransform>();
            initialized = true;
        }

        public void Show(Module module)
        {
            this.module = module;

            RefreshProgress();
            RefreshPosition();

            gameObject.SetActive(true);
            isActive = true;
        }

        public void RefreshProgress()
        {
            // The Image clamps fillAmount to 0..1, so a Progress outside that range shows as empty
            // or full.
            fill.fillAmount = module.Progress;
        }

        public void RefreshPosition()
        {
            // The container's position is used when one is set; otherwise the bar tracks the
            // module itself.
            Vector3 position = module.ContainerPosition == null ? module.transform.position : module.ContainerPosition.transform.position;
            myTransform.anchoredPosition = GetScreenPosition(position);
        }

        private void Update()
        {
            if (module != null)
                RefreshProgress();
        }

        public Vector2 GetScreenPosition(Vector3 position)
        {
            Vector3 screenResult = Camera.main.WorldToScreenPoint(position);
            // Behind the camera (negative z), the bar is parked at (-100, -100), off screen.
            if (screenResult.z < 0)
                return -100 * Vector2.one;


            float width = screenResult.x / canvasTransform.localScale.x;
            float height = screenResult.y / canvasTransform.localScale.y;


            return new Vector2(width, height);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            module = null;
            isActive = false;
        }

        private void ShowReady()
        {

        }

    }
}
