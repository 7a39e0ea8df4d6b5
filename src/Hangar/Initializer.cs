/*
 * Hangar scene startup. It initialises data and player info first, because the recipe book and map
 * read level data and progress. It then prepares both panels, opens the map when
 * LoadParams.ShowMap is set, hides the loading screen and starts the hangar music.
 */
using UnityEngine;

using Hangar.RecipeBook;
using Hangar.Map;

namespace Hangar
{
    public class Initializer : MonoBehaviour
    {
        [SerializeField]
        private RecipeBook.RecipeBook recipeBook = null;
        [SerializeField]
        private Map.Map map = null;

        private void Start()
        {
            Data.Initializer.Init();
            PlayerInfo.Initializer.Init();

            recipeBook.Init();
            map.Init();

            if (Game.LoadParams.ShowMap)
                map.Refresh();

            Default.LoadLevel.Hide();
            Dordevel.SoundManager.PlayMusic("music-hangar");
        }

        private void OnDestroy()
        {
            // Kills every DOTween tween when this object is destroyed, so none keep running on
            // destroyed objects after the scene is left.
            DG.Tweening.DOTween.KillAll();
        }
    }
}
