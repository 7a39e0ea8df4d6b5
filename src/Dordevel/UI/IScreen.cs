using System;

namespace Dordevel.UI
{
    /// <summary>
    /// The public surface of a screen (see AbstractScreen).
    /// </summary>
    public interface IScreen
    {
        void Init();

        void Show(object[] args = null);

        void Return();

        void Hide();

        void Hide(Action onHideCallback);

        void InstantShow();

        void InstantHide();

        string GetSceneName();

        void OnBackPressed();

        bool IsPopup();

        bool IsPanel();
    }
}
