using System;

namespace Dordevel
{
    /// <summary>
    /// Shows and hides a UI element with an animation.
    /// </summary>
    public interface IElementAnimator
    {
        /// <summary>
        /// True from Show or InstantShow until Hide or InstantHide.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// With waitHideAnimation, Hide calls back when its animation ends; otherwise at once.
        /// </summary>
        void Init(bool waitHideAnimation);

        void Show();

        void Hide(Action onHidden);

        void InstantShow();

        void InstantHide();
    }
}
