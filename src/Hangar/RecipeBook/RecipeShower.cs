/*
 * Single-recipe page that moves through the list it was given. Show stores the index and the list,
 * activates the page and draws it, and Next and Prev step within the list's bounds and redraw.
 * Refresh shows the recipe picture and the numbered, localized title. When the player's stars are
 * below StarsNeeded, it enables the lock mask and fill and shows how many stars are needed.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace Hangar.RecipeBook
{
    public class RecipeShower : MonoBehaviour
    {
        [SerializeField]
        private Text title = null;
        [SerializeField]
        private Image icon = null;
        [SerializeField]
        private Mask lockMask = null;
        [SerializeField]
        private Image lockFill = null;
        [SerializeField]
        private Color locked = Color.white;
        [SerializeField]
        private Color unlocked = Color.white;
        [SerializeField]
        private GameObject earnStar = null;
        [SerializeField]
        private Text earnStarsValue = null;

        private int index;
        private List<RecipeList.RecipeInfo> recipeInfos;

        public void Show(int index, List<RecipeList.RecipeInfo> recipeInfos)
        {
            this.index = index;
            this.recipeInfos = recipeInfos;

            gameObject.SetActive(true);
            
            Refresh();
        }

        public void Refresh()
        {
            // Numbering matches RecipeRow, so the page for row n shows the same "n." prefix.
            title.text = index + 1 + ". " + Dordevel.Localizator.s(recipeInfos[index].Food.Name);
            icon.sprite = recipeInfos[index].RecipeSprite;
            
            if (PlayerInfo.LevelProgress.Stars >= recipeInfos[index].StarsNeeded)
            {
                lockMask.enabled = false;
                lockFill.gameObject.SetActive(false);
                title.color = unlocked;

                earnStar.SetActive(false);
            }
            else
            {
                lockMask.enabled = true;
                lockFill.gameObject.SetActive(true);
                title.color = locked;

                earnStar.SetActive(true);
                earnStarsValue.text = recipeInfos[index].StarsNeeded.ToString();
            }
        }

        public void Next()
        {
            // At the last index Next does nothing, and the list doesn't wrap; with 7 recipes the
            // index stops at 6.
            if (index >= recipeInfos.Count - 1)
            {
                return;
            }

            index++;

            Refresh();
        }

        public void Prev()
        {
            // Likewise, Prev stops at index 0.
            if (index <= 0)
            {
                return;
            }

            index--;

            Refresh();
        }
    }
}
