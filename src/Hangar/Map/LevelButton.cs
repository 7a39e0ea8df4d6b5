/*
 * One level entry on the hangar map. Show fills in the number and works out how many stars unlock
 * the level. It then draws the level as active with its earned stars or as locked with the
 * required count, and stores the callback that Click invokes with the level ID. Click checks the
 * unlock rule again, so a locked level isn't started even if the button is triggered.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Hangar.Map
{
    public class LevelButton : MonoBehaviour
    {
        [SerializeField]
        private int levelID = 0;
        public int LevelID { get { return levelID; } }

        [SerializeField]
        private Button button = null;
        [SerializeField]
        private Image buttonIcon = null;
        [SerializeField]
        private Sprite activeLevel = null;
        [SerializeField]
        private Sprite lockedLevel = null;
        [SerializeField]
        private GameObject lockObject = null;
        [SerializeField]
        private Text lockValue = null;
        [SerializeField]
        private Text levelNum = null;
        [SerializeField]
        private Text levelNumShadow = null;
        [SerializeField]
        private Color activeNumColor = Color.blue;
        [SerializeField]
        private Color inactiveNumColor = Color.cyan;

        private Star[] stars = null;
        private int reqStars = 0;
        private Action<int> levelStart;

        public void Show(Action<int> levelStart)
        {
            this.levelStart = levelStart;

            // Level IDs are zero-based, so the label shows ID + 1.
            levelNumShadow.text = levelNum.text = (levelID + 1).ToString();

            // Levels 0 and 1 are free, and each later level needs two more stars: ID 2 needs 2 and
            // ID 4 needs 6. RecipeList uses the same formula for recipes.
            if (levelID < 2)
                reqStars = 0;
            else
                reqStars = (levelID - 1) * 2;

            if (stars == null || stars.Length == 0)
            {
                // Cached once; without includeInactive, GetComponentsInChildren only finds Star
                // components on active objects.
                stars = GetComponentsInChildren<Star>();
            }

            if (PlayerInfo.LevelProgress.Stars >= reqStars)
            {
                buttonIcon.sprite = activeLevel;
                button.interactable = true;

                // Null when the player has no record for this level; all stars are hidden in that
                // case.
                PlayerInfo.LevelProgress.LevelRow playerLVL = PlayerInfo.LevelProgress.GetLevel(levelID);
                // Star i is shown as earned when the level's star count exceeds i: 2 stars across
                // three slots gives true, true, false.
                for (int i = 0; i < stars.Length; i++)
                {
                    if (playerLVL == null)
                        stars[i].Hide();
                    else
                        stars[i].Show(playerLVL.Stars > i);
                }

                lockObject.SetActive(false);
                levelNum.color = activeNumColor;
            }
            else
            {
                buttonIcon.sprite = lockedLevel;
                button.interactable = false;

                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].Hide();
                }
                
                lockObject.SetActive(true);
                lockValue.text = reqStars.ToString();

                levelNum.color = inactiveNumColor;
            }
        }

        public void Click()
        {
            // reqStars comes from the last Show. Before any Show it is 0, but levelStart is still
            // null then, so nothing happens.
            if (PlayerInfo.LevelProgress.Stars >= reqStars)
            {
                if (levelStart != null)
                {
                    Dordevel.SoundManager.PlayClick();
                    levelStart(levelID);
                }
            }
        }

        public void SetUnlocked()
        {

        }
    }
}
