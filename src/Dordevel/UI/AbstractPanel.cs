/*
 * Screen type that reports itself as a panel and not as a popup.
 */
namespace Dordevel.UI
{
    public class AbstractPanel : AbstractScreen
    {
        public override bool IsPopup()
        {
            return false;
        }

        public override bool IsPanel()
        {
            return true;
        }
    }
}
