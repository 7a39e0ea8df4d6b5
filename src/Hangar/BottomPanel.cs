/*
 * Button handlers for the hangar's bottom bar. Each logs a named Amplitude analytics event, then
 * opens its panel (recipe book, mode switcher, map or settings window) and plays the shared click
 * sound. Skins only logs its event. The Settings event also carries a Scene property set to
 * Hangar.
 */
using System.Collections.Generic;

using UnityEngine;

using Hangar.RecipeBook;
using Hangar.Map;

using Game;

namespace Hangar
{
    public class BottomPanel : MonoBehaviour
    {
        [SerializeField]
        private Map.Map map = null;
        [SerializeField]
        private RecipeBook.RecipeBook recipeBook = null;
        [SerializeField]
        private ModeSwitcher modeSwitcher = null;

        public void Skins()
        {
            Amplitude.Instance.logEvent("SkinsClicked");
        }

        public void CookingClass()
        {
            Amplitude.Instance.logEvent("RecipesClicked");

            recipeBook.Show();
            Dordevel.SoundManager.PlayClick();
        }

        public void Mode()
        {
            Amplitude.Instance.logEvent("ModeClicked");

            modeSwitcher.Show();
            Dordevel.SoundManager.PlayClick();
        }

        public void Map()
        {
            Amplitude.Instance.logEvent("MapsClicked");

            map.Show();
            Dordevel.SoundManager.PlayClick();
        }

        public void Settings()
        {
            Amplitude.Instance.logEvent("SettingsClicked", new Dictionary<string, object>()
            {
                { "Scene", "Hangar" }
            });

            SettingsWindow.Show();
            Dordevel.SoundManager.PlayClick();
        }
    }
}
