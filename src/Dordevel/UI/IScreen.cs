using System;

namespace Dordevel.UI
{
    /// <summary>
    /// The public surface of a screen (see AbstractScreen).
    /// </summary>
    public interface IScreen
    {
        void Return();

        void Hide();

        void Hide(Action onHideCallback);
    }
}
