/*
 * Button handler that logs a "SettingsClicked" analytics event for the level scene, toggles the
 * settings window and plays a click.
 */
using System.Collections.Generic;
using UnityEngine;
using Hangar;
using Dordevel;

namespace Game.UI
{
    public class SettingsButton : MonoBehaviour
    {
        public void Settings()
        {
            Amplitude.Instance.logEvent("SettingsClicked", new Dictionary<string, object>() { { "Scene", "Level" } });
            SettingsWindow.ShowHide();
            SoundManager.PlayClick();
        }
    }
}
