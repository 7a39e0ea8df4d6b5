/*
 * Recipe book panel. Init prepares the RecipeList and hides the panel. Show switches to the list
 * view behind the ShowFromMask transition, and Refresh fills one RecipeRow per recipe. Clicking a
 * row calls ShowRecipe, which swaps the list for the RecipeShower at that index; ShowList swaps
 * back.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Hangar.RecipeBook
{
    public class RecipeBook : MonoBehaviour
    {
        [SerializeField]
        private RecipeList recipeList = null;

        [SerializeField]
        private Transform rowsParent;
        [SerializeField]
        private GameObject list = null;

        [SerializeField]
        private RecipeShower recipeShower = null;

        private List<RecipeRow> rows;

        public void Init()
        {
            recipeList.Init();

            gameObject.SetActive(false);
        }

        public void Show()
        {
            ShowFromMask.Show(
                () => {
                    recipeShower.gameObject.SetActive(false);
                    list.gameObject.SetActive(true);
                    Refresh();
                    ShowFromMask.Hide();
                });
        }

        public void Refresh()
        {
            gameObject.SetActive(true);

            // Recomputes unlock requirements from the level data before the rows read StarsNeeded.
            recipeList.Refresh();

            // Rows are collected once from rowsParent's active children. Refresh later deactivates
            // surplus rows, so the cache is filled before any row is hidden.
            if (rows == null)
            {
                rows = rowsParent.GetComponentsInChildren<RecipeRow>().ToList();
            }

            int activeIndex = 0;
            for (int i = 0; i < recipeList.Recipes.Count; i++)
            {
                // activeIndex always equals i. The row at that position comes from
                // GetElementOrClone on the rows list, and ShowRecipe is passed in so the row can
                // report its index back.
                Default.Utils.Utils.GetElementOrClone(rows, activeIndex).Show(i, recipeList.Recipes[i], ShowRecipe);
                activeIndex++;
            }

            // Rows beyond the recipe count are hidden; for example, 10 rows with 7 recipes hides
            // rows 7–9.
            while (activeIndex < rows.Count)
            {
                rows[activeIndex++].gameObject.SetActive(false);
            }
        }

        public void ShowRecipe(int index)
        {
            list.SetActive(false);
            recipeShower.Show(index, recipeList.Recipes);
        }

        public void ShowList()
        {
            recipeShower.gameObject.SetActive(false);
            list.SetActive(true);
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
    }
}
