using System.Collections.Generic;

namespace Dordevel.UI
{
    /// <summary>
    /// Remembers the screens in the order they were last shown, so Back can return to the one
    /// before the top.
    /// </summary>
    public static class ScreenController
    {
        private static readonly List<IScreen> shown = new List<IScreen>();

        /// <summary>
        /// Records screen as the top one (AbstractScreen.Show calls it).
        /// </summary>
        public static void OnScreenShown(IScreen screen)
        {
            shown.Remove(screen);
            shown.Add(screen);
        }

        /// <summary>
        /// Hides the top screen, then returns to the one shown before it, if any.
        /// </summary>
        public static void GoBack()
        {
            if (shown.Count == 0)
            {
                return;
            }

            IScreen top = shown[shown.Count - 1];
            shown.RemoveAt(shown.Count - 1);
            if (shown.Count > 0)
            {
                top.Hide(shown[shown.Count - 1].Return);
            }
            else
            {
                top.Hide();
            }
        }
    }
}
