/*
 * Holds the recipe list authored in the Inspector, plus a static instance used for lookups.
 * Refresh removes recipes whose food appears in no level's orders. It gives each remaining recipe
 * the first level index that orders it and the stars that level needs, then sorts the list by that
 * level. The static GetRecipes overloads return the whole list, the recipes for one level index,
 * or the recipes matching a level's orders; all of them return null when no instance is
 * registered.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Hangar.RecipeBook
{
    public class RecipeList : MonoBehaviour
    {
        [System.Serializable]
        public class RecipeInfo
        {
            public Data.FoodName Food;
            public int StarsNeeded;
            public Sprite RecipeSprite;
            public Sprite FoodIcon;

            /// <summary>
            /// Index of the first level, in GetAllLevels order, whose orders include this food.
            /// </summary>
            public int OnLevel;
        }

        /// <summary>
        /// Set in Init, which runs from Awake and again from RecipeBook.Init, and cleared in
        /// OnDestroy.
        /// </summary>
        private static RecipeList instance;

        public List<RecipeInfo> Recipes;

        public void Init()
        {
            instance = this;

            Refresh();
        }

        public void Refresh()
        {
            List<Data.LevelInfo> levelInfos = Data.LevelInfoList.GetAllLevels();

            for (int recipeIndex = 0; recipeIndex < Recipes.Count; recipeIndex++)
            {
                bool find = false;
                // The !find condition stops the level scan after the first match; the break only
                // leaves the orders loop.
                for (int levelIndex = 0; levelIndex < levelInfos.Count && !find; levelIndex++)
                {
                    for (int orderIndex = 0; orderIndex < levelInfos[levelIndex].Orders.Length; orderIndex++)
                    {
                        if (levelInfos[levelIndex].Orders[orderIndex].Food.Name == Recipes[recipeIndex].Food.Name)
                        {
                            // Same rule as LevelButton: a food first ordered on level 3 needs (3 -
                            // 1) * 2 = 4 stars.
                            if (levelIndex < 2)
                                Recipes[recipeIndex].StarsNeeded = 0;
                            else
                                Recipes[recipeIndex].StarsNeeded = (levelIndex - 1) * 2;
                            Recipes[recipeIndex].OnLevel = levelIndex;

                            find = true;
                            break;
                        }
                    }
                }

                if (!find)
                {
                    // Decrementing the index re-examines the element that has shifted into this
                    // slot.
                    Recipes.RemoveAt(recipeIndex);
                    recipeIndex--;
                }
            }
            // OrderBy is stable, so recipes on the same level keep their authored order; the
            // result is assigned as a new list.
            Recipes = Recipes.OrderBy(info => info.OnLevel).ToList();
        }

        public static List<RecipeInfo> GetRecipes()
        {
            if (instance != null)
            {
                return instance.Recipes;
            }

            return null;
        }

        public static List<RecipeInfo> GetRecipes(int level)
        {
            if (instance != null)
            {
                List<RecipeInfo> recipeInfos = new List<RecipeInfo>();
                // The loop runs backwards, so matches come out in reverse list order.
                for (int i = instance.Recipes.Count - 1; i >= 0; i--)
                {
                    if (instance.Recipes[i].OnLevel == level)
                        recipeInfos.Add(instance.Recipes[i]);
                }
                return recipeInfos;
            }

            return null;
        }

        public static List<RecipeInfo> GetRecipes(Data.LevelInfo levelInfo)
        {
            if (instance != null)
            {
                List<RecipeInfo> recipeInfos = new List<RecipeInfo>();
                // A recipe is added once per matching order, so a food ordered twice in a level
                // appears twice and is more likely to be picked by Map.StartLevel's random choice.
                for (int i = 0; i < levelInfo.Orders.Length; i++)
                {
                    for (int j = instance.Recipes.Count - 1; j >= 0; j--)
                    {
                        if (instance.Recipes[j].Food.Name == levelInfo.Orders[i].Food.Name)
                            recipeInfos.Add(instance.Recipes[j]);
                    }
                }
                
                return recipeInfos;
            }

            return null;
        }

        private void Awake()
        {
            Init();
        }

        private void OnDestroy()
        {
            instance = null;
        }

    }
}
