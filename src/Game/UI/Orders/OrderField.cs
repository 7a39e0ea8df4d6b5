/*
 * Renders one order card: the dish icon, a time bar that shifts between the bad and good colors,
 * and the recipe flattened into rows of small ingredient icons. Each row is tagged with its action
 * icon. Show expands the recipe, fills or clones IngredientField rows and sizes the card from
 * their widths. It then slides the card to its slot from an x equal to the parent's width.
 * OrdersPanel places the card through Show and MoveToPosition and reads IsActive, OrderInfo and
 * Width.
 */
using Data;
using DG.Tweening;
using Default.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.Orders
{
    public class OrderField : MonoBehaviour
    {
        [SerializeField]
        private List<IngredientField> ingredientFields;

        [SerializeField]
        private Image icon;
        [SerializeField]
        private Image progressFill;
        [SerializeField]
        private float minWidth;
        [SerializeField]
        private float borderWidth;

        [SerializeField]
        private Color goodColor;
        [SerializeField]
        private Color badColor;

        private bool isActive;
        public bool IsActive
        {
            get { return isActive; }
        }

        private GameController.OrderInfo orderInfo;
        public GameController.OrderInfo OrderInfo
        {
            get { return orderInfo; }
        }

        private float width;
        public float Width
        {
            get { return width; }
        }

        private RectTransform myTransform;
        private RectTransform parentTransfrom;
        private Tween showTween;

        public void Show(GameController.OrderInfo orderInfo, float position)
        {
            this.orderInfo = orderInfo;
            isActive = true;

            icon.sprite = orderInfo.Food.Icon;
            RefreshProgress();

            //Get recipe
            List<ValuePair<List<FoodInfo>, Sprite>> ingredients = new List<ValuePair<List<FoodInfo>, Sprite>>();
            ingredients.Add(CreateIngredientsRow(orderInfo.Food.Recipe));

            // Expansion repeats until a whole pass changes nothing. FillIngredient returns false
            // after editing a row, which stops both loops and restarts the scan because the lists
            // just changed.
            bool filled;
            do
            {
                filled = true;
                for (int i = 0; i < ingredients.Count && filled; i++)
                {
                    for (int j = 0; j < ingredients[i].Key.Count && filled; j++)
                    {
                        filled = FillIngredient(ingredients, ingredients[i], ingredients[i].Key[j]);
                    }
                }
            }
            while (!filled);

            //Show recipe
            if (ingredientFields == null)
                ingredientFields = GetComponentsInChildren<IngredientField>().ToList();

            // Width is the sum of the row widths plus a border on each side, raised to minWidth.
            // Rows of 80 and 60 with border 10 give 160, which becomes 200 if minWidth is 200.
            width = 0;
            for (int i = 0; i < ingredients.Count; i++)
            {
                Sprite[] icons = new Sprite[ingredients[i].Key.Count];
                for (int j = 0; j < ingredients[i].Key.Count; j++)
                    icons[j] = ingredients[i].Key[j].SmallIcon;

                IngredientField item = Utils.GetElementOrClone(ingredientFields, i);
                item.Show(icons, ingredients[i].Value);

                width += item.Width;
            }

            // Rows left over from a larger earlier order are hidden.
            for (int i = ingredients.Count; i < ingredientFields.Count; i++)
            {
                ingredientFields[i].Hide();
            }

            width = width + borderWidth * 2;
            if (width < minWidth)
                width = minWidth;

            if (myTransform == null)
                myTransform = GetComponent<RectTransform>();

            myTransform.sizeDelta = new Vector2(width, myTransform.sizeDelta.y);
            gameObject.SetActive(true);
            MoveToPosition(position, true);
        }

        public void MoveToPosition(float position, bool fromBorder)
        {
            if (myTransform == null)
                myTransform = GetComponent<RectTransform>();

            if (fromBorder)
            {
                if (parentTransfrom == null)
                    parentTransfrom = myTransform.parent.GetComponent<RectTransform>();

                myTransform.anchoredPosition = new Vector2(parentTransfrom.rect.width, myTransform.anchoredPosition.y);

            }

            // Killing the running tween keeps an earlier slide from fighting the new target.
            if (showTween != null)
                showTween.Kill();

            showTween = myTransform.DOAnchorPosX(position, 1f);
        }

        /// <summary>
        /// Ingredients that have a small icon or no recipe are left as they are. An ingredient
        /// whose action is neither None nor Cut moves to a new row built from its own recipe, under
        /// that action's icon. An ingredient with action None or Cut is replaced in its row by its
        /// recipe's ingredients. For example, a Cut food without a small icon is swapped for the
        /// foods it is cut from.
        /// </summary>
        private bool FillIngredient(List<ValuePair<List<FoodInfo>, Sprite>> ingredients, ValuePair<List<FoodInfo>, Sprite> row, FoodInfo food)
        {
            if (food.SmallIcon != null || food.Recipe == null)
                return true;

            if (food.Recipe.Action != FoodInfo.RecipeInfo.ActionType.None && food.Recipe.Action != FoodInfo.RecipeInfo.ActionType.Cut)
            {
                row.Key.Remove(food);
                ingredients.Add(CreateIngredientsRow(food.Recipe));
                return false;
            }

            row.Key.Remove(food);
            for (int k = 0; k < food.Recipe.Ingredients.Length; k++)
            {
                row.Key.Add(FoodList.GetFood(food.Recipe.Ingredients[k]));
            }
            return false;
        }

        private ValuePair<List<FoodInfo>, Sprite> CreateIngredientsRow(FoodInfo.RecipeInfo recipe)
        {
            ValuePair<List<FoodInfo>, Sprite> result = new ValuePair<List<FoodInfo>, Sprite>();
            result.Key = new List<FoodInfo>();
            result.Value = FoodList.GetActionIcon(recipe.Action);

            for (int k = 0; k < recipe.Ingredients.Length; k++)
            {
                result.Key.Add(FoodList.GetFood(recipe.Ingredients[k]));
            }

            return result;
        }

        private void Hide()
        {
            isActive = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// success is not read; both outcomes hide the card at once.
        /// </summary>
        public void Hide(bool success)
        {
            Hide();
        }

        public void InstantHide()
        {
            isActive = false;
            gameObject.SetActive(false);
        }


        /// <summary>
        /// Time 15 of OrderTime 60 gives 0.25: a quarter-full bar colored a quarter of the way from
        /// badColor to goodColor. Negative values are held at 0.
        /// </summary>
        private void RefreshProgress()
        {
            float fill = orderInfo.Time / orderInfo.OrderTime;
            if (fill < 0)
                fill = 0;

            progressFill.color = Color.Lerp(badColor, goodColor, fill);
            progressFill.fillAmount = fill;
        }

        private void Update()
        {
            RefreshProgress();
        }

    }
}
