/*
 * Sets up the in-game HUD. For the orders panel, score field, time field and settings button, it
 * reuses an instance already in the scene or instantiates the prefab at the matching "UI/"
 * Resources path. The first three receive the GameController through Init; the settings button is
 * only made to exist.
 */
using UnityEngine;

using Game.UI;
using Game.UI.Orders;

namespace Game.UI
{
    public class UIController : MonoBehaviour
    {
        private GameController gameController;

        public void Init(GameController gameController)
        {
            this.gameController = gameController;

            // FindObjectOfType only returns active objects, so an inactive copy in the scene leads
            // to a second instance being instantiated.
            OrdersPanel ordersPanel = FindObjectOfType<OrdersPanel>();
            if (ordersPanel == null)
            {
                ordersPanel = Instantiate<OrdersPanel>(Resources.Load<OrdersPanel>("UI/OrdersPanel"));
            }
            ordersPanel.Init(gameController);

            ScoreField scoreField = FindObjectOfType<ScoreField>();
            if (scoreField == null)
            {
                scoreField = Instantiate<ScoreField>(Resources.Load<ScoreField>("UI/ScoreField"));
            }
            scoreField.Init(gameController);

            TimeField timeField = FindObjectOfType<TimeField>();
            if (timeField == null)
            {
                timeField = Instantiate<TimeField>(Resources.Load<TimeField>("UI/TimeField"));
            }
            timeField.Init(gameController);

            SettingsButton settingsButton = FindObjectOfType<SettingsButton>();
            if (settingsButton == null)
            {
                settingsButton = Instantiate<SettingsButton>(Resources.Load<SettingsButton>("UI/SettingsButton"));
            }
        }
    }
}
