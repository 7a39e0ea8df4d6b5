/*
 * Shows a tutorial speech panel through a single shared Chief: the static Show and Hide methods
 * reach it, and the first Show finds or creates it. Show sets the text, the mood sprite and the
 * lock icon, and starts a real-time countdown that hides the panel. Hiding runs a one-shot
 * callback. A later Show stops the pending countdown and replaces the callback. Skip cuts the
 * countdown short only when the current message allowed skipping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tutorial
{
    public class Chief : MonoBehaviour
    {
        public enum Mood { Silent, Normal, Roar }

        [System.Serializable]
        public class MoodSprite
        {
            public Mood Mood;
            public Sprite Sprite;
        }

        [SerializeField]
        private Image head;
        [SerializeField]
        private Text messageText;
        [SerializeField]
        private Image lockImage;
        [SerializeField]
        private MoodSprite[] moodSprites;
        [SerializeField]
        private GameObject messageField;

        /// <summary>
        /// Set on the first Show and reused afterwards, so every static call targets one panel.
        /// </summary>
        private static Chief instance;
        /// <summary>
        /// Built once from moodSprites; a duplicate Mood in the inspector makes Add throw.
        /// </summary>
        private Dictionary<Mood, Sprite> moodlist;
        private Coroutine hideCoroutine;
        private bool skip;
        private System.Action onHide;

        private static void Generate()
        {
            if (instance != null) return;

            // A Chief already in the scene is used before the Resources prefab is loaded.
            instance = FindObjectOfType<Chief>();
            if (instance == null)
            {
                instance = Instantiate(Resources.Load<Chief>("UI/Chief"));
            }
            instance.Init();
        }

        private void Init()
        {
            if (moodlist == null)
            {
                moodlist = new Dictionary<Mood, Sprite>();
                for (int i = 0; i < moodSprites.Length; i++)
                {
                    moodlist.Add(moodSprites[i].Mood, moodSprites[i].Sprite);
                }
            }
        }

        /// <summary>
        /// Creates the panel if needed. A hideTime of zero or less leaves the message up until Hide
        /// or Skip is called.
        /// </summary>
        public static void Show(string message, float hideTime = 4, Mood mood = Mood.Normal, bool locked = false, bool skip = false, System.Action onHide = null)
        {
            Generate();

            instance.ShowMessage(message, hideTime, mood, locked, skip, onHide);
        }

        /// <summary>
        /// Does nothing if no message has ever been shown.
        /// </summary>
        public static void Hide()
        {
            if (instance != null)
            {
                instance.HideMessage();
            }
        }

        private void ShowMessage(string message, float hideTime, Mood mood, bool locked, bool skip, System.Action onHide)
        {
            gameObject.SetActive(true);
            // An empty message only hides the panel; the earlier countdown, skip flag and callback
            // stay as they were.
            if (string.IsNullOrEmpty(message))
            {
                messageField.SetActive(false);
                lockImage.gameObject.SetActive(false);
                return;
            }
            else
            {
                messageField.SetActive(true);
                messageText.text = message;
                // Throws if the mood has no sprite in moodSprites.
                head.sprite = moodlist[mood];
                lockImage.gameObject.SetActive(locked);
            }

            this.skip = skip;
            this.onHide = onHide;

            // Stopping the old countdown keeps an earlier timer from hiding this new message.
            if (hideCoroutine != null)
            {
                StopCoroutine(hideCoroutine);
            }

            if (hideTime > 0)
            {
                hideCoroutine = StartCoroutine(HideWithDelay(hideTime));
            }
        }

        private IEnumerator HideWithDelay(float delay)
        {
            // Real-time waiting keeps the countdown running while Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(delay);

            HideMessage();
        }

        private void HideMessage()
        {
            messageField.SetActive(false);

            // onHide is cleared before it runs, so a later Hide or Skip does not call it again.
            if (onHide != null)
            {
                System.Action hidden = onHide;
                onHide = null;
                hidden.Invoke();
            }
        }

        /// <summary>
        /// Ignored unless the message on screen was shown with skip set to true.
        /// </summary>
        public void Skip()
        {
            if (skip)
            {
                if (hideCoroutine != null)
                {
                    StopCoroutine(hideCoroutine);
                }
                HideMessage();
            }
        }
    }
}
