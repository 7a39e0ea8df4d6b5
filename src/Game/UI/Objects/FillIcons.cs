/*
 * Screen-space widget that shows a container's contents as a row of slot icons and follows the
 * container's position on screen every frame. Init caches the slot objects and their icon images
 * and must run before Show. Show binds a container, fills the slots, positions the widget and
 * activates it; Hide deactivates it and unbinds the container, which stops the per-frame tracking.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.UI.Objects;
using UnityEngine.UI;
using Default.Utils;

namespace Game.UI.Objects
{
	public class FillIcons : MonoBehaviour
	{
		[SerializeField] private Transform fieldsParent;
		[SerializeField] private Sprite emptyIcon;

		private GameObject[] fields;
		private Image[] icons;

		private Game.Objects.Container container;

		private bool initialized;

		private RectTransform canvasTransform;
		private RectTransform myTransform;

		private bool hideSlotsWhenEmpty;

		public void Init()
		{
			if (initialized)
				return;
			// There is one slot per child of fieldsParent, and the first child of each slot holds
			// its Image.
			fields = new GameObject[fieldsParent.childCount];
			icons = new Image[fields.Length];
			for (int i = 0; i < fieldsParent.childCount; i++)
			{
				fields[i] = fieldsParent.GetChild(i).gameObject;
				icons[i] = fields[i].transform.GetChild(0).GetComponent<Image>();
			}

			canvasTransform = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
			myTransform = GetComponent<RectTransform>();

			initialized = true;
		}

		public void Show(Game.Objects.Container container, bool hideSlotsWhenEmpty = false)
		{
			this.container = container;
			this.hideSlotsWhenEmpty = hideSlotsWhenEmpty;

			RefreshSlots();
			RefreshPosition();
			gameObject.SetActive(true);
		}

		public void RefreshSlots()
		{
			// A food without a SmallIcon is expanded into its recipe ingredients' icons,
			// recursively, so one food can fill several slots.
			List<Sprite> sprites = new List<Sprite>();
			for (int i = 0; i < container.FoodCount; i++)
				FillFoodSprites(container.Foods[i].FoodInfo, sprites);

			// j walks the slots in order: food icons first, then empty icons up to container.Size,
			// then any remaining slots are hidden. Example: Size 3 with one icon gives one full
			// slot and two empty ones.
			int j = 0;

			for (int i = 0; i < sprites.Count; i++)
			{
				icons[j].sprite = sprites[i];
				fields[j].SetActive(true);
				j++;
			}
			// When the container is empty and hideSlotsWhenEmpty is set, the empty icons are
			// skipped and every slot ends up hidden.
			if (sprites.Count > 0 || !hideSlotsWhenEmpty)
			{
				for (int i = sprites.Count; i < container.Size; i++)
				{
					icons[j].sprite = emptyIcon;
					fields[j].SetActive(true);
					j++;
				}
			}
			while (j < fields.Length)
				fields[j++].SetActive(false);
		}

		public void RefreshPosition()
		{
			myTransform.anchoredPosition = GetScreenPosition(container.transform.position);
		}

		private void Update()
		{
			if (container != null)
				RefreshPosition();
		}

		public Vector2 GetScreenPosition(Vector3 position)
		{
			Vector3 screenPoint = Camera.main.WorldToScreenPoint(position);

			// A point behind the camera has negative z, so the widget is moved off-screen to
			// (-100, -100).
			if (screenPoint.z < 0)
				return -100 * Vector2.one;

			// Dividing by the canvas scale turns screen pixels into canvas units for
			// anchoredPosition.
			float width = screenPoint.x / canvasTransform.localScale.x;
			float height = screenPoint.y / canvasTransform.localScale.y;
			return new Vector2(width, height);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
			this.container = null;
		}

		private void FillFoodSprites(Data.FoodInfo food, List<Sprite> list)
		{
			// A null food, such as an ingredient name that GetFood doesn't resolve, adds nothing
			// and ends that branch of the recursion.
			if (food == null || list == null)
				return;
			if (food.SmallIcon != null)
			{
				list.Add(food.SmallIcon);
				return;
			}
			if (food.Recipe != null && food.Recipe.Ingredients != null)
			{
				for (int j = 0; j < food.Recipe.Ingredients.Length; j++)
				{
					FillFoodSprites(Data.FoodList.GetFood(food.Recipe.Ingredients[j].Name), list);
				}
			}
		}
	}
}
