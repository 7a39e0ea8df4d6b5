/*
 * Base behaviour for UI screens. Show, hide and return requests go to an IElementAnimator on the
 * same object, or, when there is none, the GameObject is activated and deactivated directly. Init
 * records the scene name and initializes the animator, and can hide the screen instantly;
 * GetSceneName returns null until Init runs. Show notifies ScreenController before showing, and
 * OnBackPressed delegates to ScreenController.GoBack. A hide callback is handed to the animator,
 * or runs immediately when there is no animator or the object is destroyed.
 */
using System;
using UnityEngine;

namespace Dordevel.UI
{
    public abstract class AbstractScreen : MonoBehaviour, IScreen
    {
        [Header("Ждать завершения анимации Hide перед показом нового окна")]
        public bool ShowNextAfterAnimation;

        [Header("При возврате на это окно по кнопке Back открывать его без анимации")]
        public bool InstantShowAtReturn;

        // сбрасывает окно в начальное состояние при init (например, alpha=0 при анимации Alpha)
        [Header("Сбрасывать окно в начальное состояние при init (например, alpha=0 при анимации Alpha)")]
        public bool HideScreenAtInit = true;

        private string _sceneName;
        /// <summary>
        /// GetAnimator caches this lazily. While no IElementAnimator component exists it stays
        /// null, so GetComponent is called again on each later call.
        /// </summary>
        private IElementAnimator _animator;

        protected AbstractScreen()
        {
        }

        private IElementAnimator GetAnimator()
        {
            if (_animator != null)
            {
                return _animator;
            }

            _animator = GetComponent<IElementAnimator>();
            return _animator;
        }

        public virtual void Init()
        {
            _sceneName = gameObject.scene.name;
            if (GetAnimator() != null)
            {
                GetAnimator().Init(ShowNextAfterAnimation);
            }

            if (HideScreenAtInit)
            {
                InstantHide();
            }
        }

        public virtual void Show(object[] args = null)
        {
            // Unity's destroyed-object equality makes transform compare null after destruction, so
            // calls on a destroyed screen do nothing.
            if (transform == null)
            {
                return;
            }

            ScreenController.OnScreenShown(this);
            if (GetAnimator() != null)
            {
                GetAnimator().Show();
            }
            else
            {
                InstantShow();
            }
        }

        public virtual void Return()
        {
            if (transform == null)
            {
                return;
            }

            // InstantShow does not call ScreenController.OnScreenShown, unlike Show.
            if (InstantShowAtReturn)
            {
                InstantShow();
            }
            else
            {
                Show();
            }
        }

        public void Hide()
        {
            Hide(null);
        }

        public virtual void Hide(Action onHideCallback)
        {
            if (transform == null)
            {
                // The callback still runs on a destroyed screen, so code waiting for the hide to
                // finish continues.
                if (onHideCallback != null)
                {
                    onHideCallback();
                }

                return;
            }

            if (GetAnimator() != null)
            {
                GetAnimator().Hide(onHideCallback);
            }
            else
            {
                InstantHide();
                if (onHideCallback != null)
                {
                    onHideCallback();
                }
            }
        }

        public virtual void InstantShow()
        {
            if (transform == null)
            {
                return;
            }

            // The object is activated before the animator's instant show, because InstantHide
            // deactivates the object when there is no animator.
            gameObject.SetActive(true);
            if (GetAnimator() != null)
            {
                GetAnimator().InstantShow();
            }
        }

        public virtual void InstantHide()
        {
            if (transform == null)
            {
                return;
            }

            // With an animator the GameObject is not deactivated here; hiding is left to the
            // animator.
            if (GetAnimator() != null)
            {
                GetAnimator().InstantHide();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public string GetSceneName()
        {
            return _sceneName;
        }

        public virtual void OnBackPressed()
        {
            ScreenController.GoBack();
        }

        public virtual bool IsPopup()
        {
            return false;
        }

        public virtual bool IsPanel()
        {
            return false;
        }
    }
}
