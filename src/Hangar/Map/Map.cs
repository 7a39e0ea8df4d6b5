/*
 * Level-select map in the hangar. Init hides the map and, while the static lastLevelID is still
 * unset, sets it to the highest level ID with recorded progress. Because the field is static, its
 * value survives scene loads, and StartLevel updates it. Refresh activates the map, redraws every
 * LevelButton with StartLevel as the click callback and, on the first refresh only, scrolls the
 * background to the last level's button. StartLevel records the level in LoadParams and opens the
 * loading screen with a random recipe picture and loading note.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Hangar.RecipeBook;

namespace Hangar.Map
{
    public class Map : MonoBehaviour
    {
        /// <summary>
        /// -1 means no level is known yet; Init only scans progress while the value is -1.
        /// </summary>
        private static int lastLevelID = -1;

        [SerializeField]
        private Text starsTotal = null;

        [SerializeField]
        private DraggedBackground draggedBackground = null;

        /// <summary>
        /// Init collects inactive buttons as well, because it has just deactivated the map.
        /// </summary>
        private LevelButton[] levelButtons = null;

        private bool firstShow = true;

        public void Show()
        {
            // Refresh runs inside the callback passed to ShowFromMask.Show, and the mask is hidden
            // again straight after.
            ShowFromMask.Show(
                () => 
                {
                    Refresh();
                    ShowFromMask.Hide();
                });
        }

        public void Init()
        {
            gameObject.SetActive(false);

            if (lastLevelID == -1)
            {
                if (levelButtons == null || levelButtons.Length == 0)
                {
                    levelButtons = GetComponentsInChildren<LevelButton>(true);
                }

                for (int i = 0; i < levelButtons.Length; i++)
                {
                    // Example: buttons 0–5 with progress recorded on 0, 1 and 2 set lastLevelID to
                    // 2. With no progress at all it stays -1, and Refresh finds no button to
                    // scroll to.
                    if (levelButtons[i].LevelID > lastLevelID && PlayerInfo.LevelProgress.GetLevel(levelButtons[i].LevelID) != null)
                    {
                        lastLevelID = levelButtons[i].LevelID;
                    }
                }
            }
        }

        public void Refresh()
        {
            gameObject.SetActive(true);

            if (levelButtons == null || levelButtons.Length == 0)
            {
                // The map was activated just above, so the child buttons are found without
                // includeInactive.
                levelButtons = GetComponentsInChildren<LevelButton>();
            }

            for (int i = 0; i < levelButtons.Length; i++)
            {
                levelButtons[i].Show(StartLevel);
            }

            starsTotal.text = PlayerInfo.LevelProgress.Stars.ToString();

            // Scrolls only once per Map instance, so later refreshes keep the player's scroll
            // position.
            if (firstShow)
            {
                for (int i = 0; i < levelButtons.Length; i++)
                {
                    if (lastLevelID == levelButtons[i].LevelID)
                    {
                        draggedBackground.SetPosition(levelButtons[i].GetComponent<RectTransform>().anchoredPosition.x);
                        break;
                    }
                }

                firstShow = false;
            }
        }

        public void StartLevel(int levelID)
        {
            // Stored before loading, so the next hangar visit's first Refresh centres the map on
            // this level.
            lastLevelID = levelID;

            Game.LoadParams.LevelID = levelID;

            Data.LevelInfo levelInfo = Data.LevelInfoList.GetLevel(levelID);
            List<RecipeList.RecipeInfo> recipeInfos = RecipeList.GetRecipes(levelID);
            
            // When no recipe is assigned to this level index, falls back to recipes whose food
            // appears in the level's orders.
            if (recipeInfos == null || recipeInfos.Count == 0)
                recipeInfos = RecipeList.GetRecipes(levelInfo);

            if (recipeInfos != null && recipeInfos.Count > 0)
            {
                // The int overload of Random.Range excludes the maximum, so the index is always
                // valid; likewise the note suffix runs from 0 to 3.
                int index = UnityEngine.Random.Range(0, recipeInfos.Count);

                ShowFromMask.Show(
                    () => {
                        string title = Dordevel.Localizator.s(recipeInfos[index].Food.Name);
                        string note = Dordevel.Localizator.s("loading_note" + UnityEngine.Random.Range(0, 4));
                        Default.LoadLevel.Show(levelInfo.SceneName, recipeInfos[index].RecipeSprite, title, note);
                        ShowFromMask.Hide();
                    });
            }
            else
            {
                ShowFromMask.Show(
                    () => {
                        // Without recipes, the loading screen gets no picture and empty texts.
                        Default.LoadLevel.Show(levelInfo.SceneName, null, string.Empty, string.Empty);
                        ShowFromMask.Hide();
                    });
            }
        }

        public void Hide()
        {
            ShowFromMask.Show(
                () => 
                {
                    gameObject.SetActive(false);
                    ShowFromMask.Hide();
                });
        }

        public void Unlock()
        {
        }
    }
}
