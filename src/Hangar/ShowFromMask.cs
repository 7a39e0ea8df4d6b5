/*
 * A screen transition that animates a cut-out image between hideSize and zero over showTime
 * seconds, using one shared instance found in the scene or created from Resources. Show picks a
 * random sprite, starts the image at hideSize and shrinks it to zero, then calls onEnd. Hide grows
 * the image from zero to hideSize, calls onEnd, then deactivates the object. Timing uses unscaled
 * time, so the transition still runs while the time scale is 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hangar
{
    public class ShowFromMask : MonoBehaviour
    {
        [SerializeField] Image cutImage;
        [SerializeField] Sprite[] cutSprites;
        [SerializeField] Vector2 hideSize;
        [SerializeField] float showTime;
        static ShowFromMask instance;

        System.Action onEnd;
        
        Coroutine animation;

        public static void Show(Action onEnd)
        {
            Init();
            instance.ShowField(true, onEnd);
        }

        public static void Hide(System.Action onEnd = null)
        {
            Init();
            instance.ShowField(false, onEnd);
        }
        
        static void Init()
        {
            if (instance != null)
            {
                return;
            }
            instance = FindObjectOfType<ShowFromMask>();
            if (instance == null)
            {
                instance = Instantiate(Resources.Load<ShowFromMask>("UI/ShowFromMask"));
                DontDestroyOnLoad(instance);
            }
        }

        /// <summary>
        /// Clearing the static reference lets the next Show or Hide find or create a fresh
        /// instance.
        /// </summary>
        void OnDestroy()
        {
            instance = null;
        }

        public void ShowField(bool show, Action onEnd)
        {
            // The completion lambdas read this field when they finish, so only the latest caller's
            // callback runs. An animation stopped below never reaches its callback.
            this.onEnd = onEnd;
            if (animation != null)
            {
                StopCoroutine(animation);
            }

            if (show)
            {
                cutImage.sprite = cutSprites[UnityEngine.Random.Range(0, cutSprites.Length)];
            }
            
            cutImage.rectTransform.sizeDelta = show ? hideSize : Vector2.zero;
            
            gameObject.SetActive(true);

            if (show)
            {
                animation = StartCoroutine(SizeDelta(Vector2.zero, () =>
                {
                    if (this.onEnd != null)
                    {
                        this.onEnd();
                    }
                }));
            }
            else
            {
                animation = StartCoroutine(SizeDelta(hideSize, () =>
                {
                    if (this.onEnd != null)
                    {
                        this.onEnd();
                    }
                    gameObject.SetActive(false);
                }));
            }
        }

        IEnumerator SizeDelta(Vector2 size, System.Action onAnimationEnd)
        {
            // Speed is hideSize per showTime seconds, signed toward the target by the difference
            // in x. With hideSize (2000, 2000) and a showTime of 0.5, the size changes by 4000
            // units per second.
            var speed = hideSize / showTime * Mathf.Sign(size.x - cutImage.rectTransform.sizeDelta.x);
            while (true)
            {
                cutImage.rectTransform.sizeDelta += speed * Time.unscaledDeltaTime;
                // Only x is compared with the target. The loop ends on the frame where x reaches
                // or passes the target in the direction of travel.
                if (speed.x > 0 && cutImage.rectTransform.sizeDelta.x >= size.x
                    || speed.x < 0 && cutImage.rectTransform.sizeDelta.x <= size.x)
                {
                    break;
                }

                yield return null;
            }

            // Snaps both axes to the exact target, because the last step usually overshoots.
            cutImage.rectTransform.sizeDelta = size;
            if (onAnimationEnd != null)
            {
                onAnimationEnd();
            }
        }
    }
}
