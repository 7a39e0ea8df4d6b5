/*
 * One entry in the recipe book list. Show numbers the entry as index + 1, sets the localized food
 * name and icon, and tints it with lockColor and shows a star count when the player's total stars
 * are below the recipe's StarsNeeded. Click reports the stored index back through the callback
 * given to Show.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Hangar.RecipeBook
{
    public class RecipeRow : MonoBehaviour
    {
        [SerializeField]
        private GameObject star = null;
        [SerializeField]
        private Text starValue = null;
        [SerializeField]
        private Image foodIcon = null;
        [SerializeField]
        private Text foodName = null;
        [SerializeField]
        private Color lockColor = Color.white;

        private int index;
        private Action<int> onClick = null;

        public void Show(int index, RecipeList.RecipeInfo recipeInfo, Action<int> onClick)
        {
            this.index = index;
            this.onClick = onClick;

            foodName.text = index + 1 + ". " + Dordevel.Localizator.s(recipeInfo.Food.Name);
            foodIcon.sprite = recipeInfo.FoodIcon;

            // Example: 5 stars against StarsNeeded 6 shows the star badge with "6" and the lock
            // tint; at 6 stars the recipe shows unlocked.
            if (PlayerInfo.LevelProgress.Stars >= recipeInfo.StarsNeeded)
            {
                star.SetActive(false);

                foodIcon.color = Color.white;
                foodName.color = Color.white;
            }
            else
            {
                star.SetActive(true);
                starValue.text = recipeInfo.StarsNeeded.ToString();

                foodIcon.color = lockColor;
                foodName.color = lockColor;
            }
        }

        public void Click()
        {
            if (onClick != null)
                onClick(index);
        }
    }
}
