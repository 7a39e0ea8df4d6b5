using UnityEngine;
using System.Collections.Generic;

using Game.UI.Objects;
using Dordevel;

namespace Game.Objects {
	/// <summary>
	/// Holds up to size foods and combines them by recipe. A Types.None container is a temporary
	/// holder that CheckEmpty destroys once it is empty.
	/// </summary>
	public class Container : MonoBehaviour {
		/// <summary>
		/// Raised with true from Awake and with false from OnDestroy, so listeners can track live
		/// containers.
		/// </summary>
		public static readonly Default.Utils.Event<Container, bool> OnInstanced = new Default.Utils.Event<Container, bool>();
		
		public enum Types {
			None,
			Plate,
			Saucepan,
			Fryingpan
		}

		[SerializeField]
		private Types type = Types.None;
		[SerializeField]
		private int size = 1;
		[SerializeField]
		private bool hideFood = false;
		[SerializeField]
		private Transform foodPlace = null;
		[SerializeField]
		private Data.FoodInfo.RecipeInfo.ActionType targetAction = Data.FoodInfo.RecipeInfo.ActionType.None;
		[SerializeField]
		private bool hideSlotsWhenEmpty = false;
		[SerializeField]
		private GameObject useEffect = null;
		[SerializeField]
		private GameObject smokeEffect = null;

		private List<Food> foods = new List<Food>();

		private FillIcons fillIcons;

		private float fireTimer = 0;

		private int used;

		public Types Type { get { return type; } }
		public int FoodCount { get { return foods.Count; } }
		public List<Food> Foods { get { return foods; } }
		public int Size { get { return size; } }
		public float FireTimer { get { return fireTimer; } }

		/// <summary>
		/// This is the mean progress of all foods, so one finished item beside one raw item gives
		/// 0.5. An empty container reports 0.
		/// </summary>
		public float Progress {
			get {
				if (foods.Count == 0)
					return 0;
				float progress = 0;
				for (int i = 0; i < foods.Count; i++) {
					progress += foods[i].Progress;
				}
				return progress / foods.Count;
			}
		}

		public static Container CreateEmpty() {
			GameObject emptyContainer = new GameObject("EmptyContainer");
			return emptyContainer.AddComponent<Container>();
		}

		/// <summary>
		/// Returns null for a null foodInfo. Otherwise it returns a Types.None holder with one
		/// food, which is destroyed again once it empties.
		/// </summary>
		public static Container CreateEmpty(Data.FoodInfo foodInfo) {
			if (foodInfo == null)
				return null;
			Container container = CreateEmpty();
			Food food = Food.Create(foodInfo);
			container.Put(food);
			return container;
		}

		public static Container CreateEmpty(string foodName) {
			return CreateEmpty(Data.FoodList.GetFood(foodName));
		}

		/// <summary>
		/// Only typed containers (plate, pans) get fill icons, and a bare holder never does.
		/// RefreshIcons and CheckEmpty both tolerate a null fillIcons.
		/// </summary>
		private void Awake() {
			if (type != Types.None) {
				fillIcons = FillIconsController.Get();
				fillIcons.Show(this, hideSlotsWhenEmpty);
			}
			OnInstanced.Invoke(this, true);
		}

		public bool Contain(Data.FoodName foodName) {
			for (int i = 0; i < foods.Count; i++) {
				if (foods[i].FoodInfo.Name.Equals(foodName)) {
					return true;
				}
			}
			return false;
		}

		public int Count(Data.FoodName foodName) {
			int count = 0;
			for (int i = 0; i < foods.Count; i++) {
				if (foods[i].FoodInfo.Name.Equals(foodName)) {
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Список ингредиентов в контейнере является подсписком из другого списка или равен ему
		/// (В контейнере нет других ингредиентов)
		/// </summary>
		public bool IsSubsetOf(IList<Data.FoodName> foodNames) {
			for (int i = 0; i < foods.Count; i++) {
				Data.FoodName name = foods[i].FoodInfo.Name;
				bool found = false;
				for (int j = 0; j < foodNames.Count; j++) {
					if (name.Equals(foodNames[j])) {
						found = true;
						break;
					}
				}
				if (!found)
					return false;
			}
			return true;
		}
 
		/// <summary>
		/// Merges this container with another in either direction. If one side is empty, finished
		/// cooked food is turned into its result and moved across. If both hold food, the code
		/// first tries a combine using this side's action, then the other side's, then a
		/// cook-then-combine into the second container.
		/// </summary>
		public void Interact(Container container) {
			if (foods.Count == 0 && container.foods.Count == 0)
				return;
			if (foods.Count == 0) {
				// Если эта тара пустая
				if (container.targetAction != Data.FoodInfo.RecipeInfo.ActionType.None) {
					// Если в том контейнере нужно что-то действием сделать
					if (container.Progress >= 1) {
						// И та тара завершила об ужарку
						Data.FoodInfo combine = Data.FoodCombiner.Combine(container.foods, container.targetAction);
						// The cooked result must also be usable by this side's action, so it is
						// not dropped into a pan that can't process it.
						if (combine != null && ActionFoodAvailable(combine, targetAction)) {
							// И код не нулевой
							// И еду можно будет ужарить в этом контейнере

							// Уничтожаем содержимое второго контейнера
							container.Clear();
							// Добавляем готовое блюдо
							this.Put(Food.Create(combine));

							// Обновляем иконки наполнения
							RefreshIcons();
							container.RefreshIcons();
							// Если оно пустое и хранилище - уничтожаем контейнер
							CheckEmpty(container);
						}
					}
				}
				else {
					// No more foods than this size are taken. A plate only accepts ingredients that
					// already form a no-action recipe; other containers take any transfer that
					// ExchangeFood allows.
					if (container.foods.Count <= size && (type != Types.Plate || Data.FoodCombiner.CanCombine(container.foods, Data.FoodInfo.RecipeInfo.ActionType.None))) // Если это не тарелка или книда можно скомбинировать
						ExchangeFood(container, this);
				}
				return;
			}
			// Если вторая тара пустая
			if (container.foods.Count == 0) {
				if (targetAction != Data.FoodInfo.RecipeInfo.ActionType.None) {
					// Если в этом контейнере нужно что-то действием сделать
					if (Progress >= 1) {
						// И та тара завершила об ужарку
						Data.FoodInfo combine = Data.FoodCombiner.Combine(foods, targetAction);
						if (combine != null && ActionFoodAvailable(combine, container.targetAction)) {
							// И код не нулевой
							// И еду можно будет ужарить в этом контейнере

							// Уничтожаем содержимое этого контейнера
							Clear();
							// Добавляем готовое блюдо
							container.Put(Food.Create(combine));

							// Обновляем иконки наполнения
							RefreshIcons();
							container.RefreshIcons();
							// Если оно пустое и хранилище - уничтожаем контейнер
							CheckEmpty(this);
						}
					}
				}
				else {
					// Если еду нельзя доджарить
					if (foods.Count <= container.size) { // И это безопасный способ перекинуть ингредиенты
						if (container.type != Types.Plate || Data.FoodCombiner.CanCombine(foods, Data.FoodInfo.RecipeInfo.ActionType.None)) // Если это не тарелка или книда можно скомбинировать
							ExchangeFood(this, container);
					}
				}
				return;
			}
			// Если в обеих таре есть еда
			if (Data.FoodCombiner.CanCombine(foods, container.foods, targetAction)) {
				// Если из этой еды можно сделать что-то другое этим способом(другой ингридиент целевой)
				if (targetAction == Data.FoodInfo.RecipeInfo.ActionType.None) { // Если надо использовать не действие, а комбинирование
					Data.FoodInfo combine = Data.FoodCombiner.Combine(foods, container.foods, targetAction); // Пытаемся скомбинировать эту еду
					if (combine != null) { // Если получилось
						Clear(); // Уничтожаем эту еду
						container.Clear(); // И еду из второй тары
						// When the other side is a plate, the finished dish goes onto the plate.
						// Otherwise it stays in this container.
						if(container.type == Types.Plate) {
							container.Put(Food.Create(combine));
						}
						else {
							this.Put(Food.Create(combine)); // Кидаем новый продукт
						}
						// Обновляем иконки наполнения
						RefreshIcons();
						container.RefreshIcons();
						// Если оно наполнено и хранилище - уничтожаем
						CheckEmpty(this);
						CheckEmpty(container);

					}
				}
				// This runs after the combine branch. If the combine failed and this side has an
				// action, the foods are merged raw so they can be cooked later.
				if (targetAction != Data.FoodInfo.RecipeInfo.ActionType.None) { // Если кидаем что-то в раздатчик(которое может необязательно действием комбинироваться)
					ExchangeFood(container, this); // Перекидываем продукты из второй в первую тару
				}
			}
			else if (Data.FoodCombiner.CanCombine(foods, container.foods, container.targetAction)) {
				// Если из этой еды можно сделать что-то другое этим способом(другой ингридиент целевой)
				if (container.targetAction == Data.FoodInfo.RecipeInfo.ActionType.None) { // Если надо использовать не действие, а комбинирование
					Data.FoodInfo combine = Data.FoodCombiner.Combine(foods, container.foods, container.targetAction); // Пытаемся скомбинировать эту еду
					if (combine != null) { // Если получилось
						Clear(); // Уничтожаем эту еду
						container.Clear(); // И еду из второй тары
						if(type == Types.Plate) {
							Put(Food.Create(combine));
						}
						else {
							container.Put(Food.Create(combine)); // Кидаем новый продукт тут
						}
						// Обновляем иконки наполнения
						RefreshIcons();
						container.RefreshIcons();
						// Если оно наполнено и хранилище - уничтожаем
						CheckEmpty(this);
						CheckEmpty(container);
					}
				}
				if (container.targetAction != Data.FoodInfo.RecipeInfo.ActionType.None) { // Если кидаем что-то в раздатчик(которое может необязательно действием комбинироваться)
					ExchangeFood(this, container); // Перекидываем продукты из первой во вторую тару
				}
			}
			else { // Если нельзя ничего сделать так как было выше
				if (targetAction != Data.FoodInfo.RecipeInfo.ActionType.None) { // Если тара будет использоваться для получения теплового действия
					if (Progress >= 1) { // И полностью выполнила свою работу (обжарить курицу)

						// A bare holder (Types.None) only takes the cooked result when it holds
						// the burger bun.
						if (container.type != Types.None || container.Contain("Булка для бургера")) { // если это не раздатчик или на тарелочке булка для котлеты
							Data.FoodInfo combine = Data.FoodCombiner.Combine(foods, targetAction);	// Пытаемся получить целевой ингредиент в первой таре
							if (combine != null) {
								if (Data.FoodCombiner.CanCombine(container.foods, combine, container.targetAction)) {
									Data.FoodInfo thirdCombine = Data.FoodCombiner.Combine(container.foods, combine, container.targetAction); // Он доджаривается\комбинируется с тем, что во второй таре
									if (thirdCombine != null) {
										Clear(); // Убираем 1 тару
										container.Clear(); // Убираем 2 тару
										container.Put(Food.Create(thirdCombine)); // И его добавляем во вторую

										// Обновляем иконки заполнения
										RefreshIcons();
										container.RefreshIcons();
										// Если 1 пустой и хранилище - а=он уничтожается
										CheckEmpty(this);
									}
									else if (container.targetAction != Data.FoodInfo.RecipeInfo.ActionType.None) {  // Если простое комбинирование не получается и нужно получить другой целевой ингредиент
										Clear(); // Убираем еду из первой тары
										container.Put(Food.Create(combine)); // Добавляем во вторую

										// Обновляем иконки заполнения
										RefreshIcons();
										container.RefreshIcons();
										// Если 1 пустой и хранилище - а=он уничтожается
										CheckEmpty(this);
									}
								}
							}
							return;
						}
					}
				}
				// This mirrors the block above with the roles swapped, and it is reached only when
				// that block did not return.
				if (container.targetAction != Data.FoodInfo.RecipeInfo.ActionType.None) { // То же, только туда-сюда
					if (container.Progress >= 1) {
						if (type != Types.None || Contain("Булка для бургера")) {
							Data.FoodInfo combine = Data.FoodCombiner.Combine(container.foods, container.targetAction);
							if (combine != null) {
								if (Data.FoodCombiner.CanCombine(foods, combine, targetAction)) {
									Data.FoodInfo thirdCombine = Data.FoodCombiner.Combine(foods, combine, targetAction);
									if (thirdCombine != null) {
										Clear();
										container.Clear();
										Put(Food.Create(thirdCombine));

										RefreshIcons();
										container.RefreshIcons();
										CheckEmpty(container);
									} 
									else if (targetAction != Data.FoodInfo.RecipeInfo.ActionType.None) {
										container.Clear();
										Put(Food.Create(combine));

										RefreshIcons();
										container.RefreshIcons();
										CheckEmpty(container);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Destroys the food objects as well as clearing the list. Null entries are skipped.
		/// </summary>
		public void Clear() {
			for (int i = 0; i < foods.Count; i++) {
				if (foods[i] != null)
					GameObject.Destroy(foods[i].gameObject);
			}
			foods.Clear();
		}

		/// <summary>
		/// Splits delta evenly among the unfinished foods, so 0.6 with three raw items gives 0.2
		/// each. When everything is done, fireTimer grows instead and is reset by any cooking step.
		/// Returns true once all foods are finished.
		/// </summary>
		public bool Use(float delta, Data.FoodInfo.RecipeInfo.ActionType action) {
			if (foods.Count == 0)
				return false;

			int count = foods.Count;
			for (int i = 0; i < foods.Count; i++) {
				if (foods[i].Progress >= 1)
					count--;
			}

			// With count 0 this divides by zero, but dt is only used when count > 0.
			float dt = delta / count;
			if (count > 0) {
				fireTimer = 0;
				for (int i = 0; i < foods.Count; i++) {
					if (foods[i].Progress < 1) {
						if (foods[i].Use(dt, action))
							count--;
					}
				}
			}
			else {
				fireTimer += delta;
			}
			// Each call adds one, and Update takes one away per frame, which keeps the use effect
			// visible while cooking continues.
			used++;
			if (count <= 0)
				return true;
			return false;
		}

		public bool Put(Food food) {
			// A food is rejected when the container is full, or when it can't combine with the
			// foods already inside under this container's action.
			if (foods.Count >= size || (foods.Count > 0 && !Data.FoodCombiner.CanCombine(foods, food, targetAction)))
				return false;
			foods.Add(food);
			food.transform.SetParent(transform);
			food.transform.localPosition = foodPlace == null ? Vector3.zero : foodPlace.localPosition;
			food.gameObject.SetActive(!hideFood);
			RefreshIcons();
			return true;
		}

		public void RefreshIcons() {
			if (fillIcons != null)
				fillIcons.RefreshSlots();
		}

		/// <summary>
		/// Moves all foods or none. The move is refused if any food can't be processed by the
		/// target's action or is coal. Capacity is not checked.
		/// </summary>
		private static void ExchangeFood(Container from, Container to) {
			for (int i = 0; i < from.foods.Count; i++) {
				if (!ActionFoodAvailable(from.foods[i].FoodInfo, to.targetAction) || from.foods[i].FoodInfo == Data.FoodList.Coal) { // Если еда из первой тары не используется действиями во второй или является углём
					return; // Не перекидываем
				}
			}
			while (from.foods.Count > 0) {
				Food food = from.foods[0];
				to.foods.Add(food);
				food.transform.SetParent(to.transform);
				food.transform.localPosition = to.foodPlace == null ? Vector3.zero : to.foodPlace.localPosition;
				food.gameObject.SetActive(!to.hideFood);
				from.foods.RemoveAt(0);
			}

			from.RefreshIcons();
			to.RefreshIcons();
			CheckEmpty(from);
		}

		// Используется ли продукт действием из рецептов
		private static bool ActionFoodAvailable(Data.FoodInfo foodInfo, Data.FoodInfo.RecipeInfo.ActionType action) {
			if (action == Data.FoodInfo.RecipeInfo.ActionType.None) // все доступные вещи для блюд без таймеров
				return true;
			int foodTimersCount = foodInfo == null || foodInfo.Timers == null ? 0 : foodInfo.Timers.Length;
			for (int i = 0; i < foodTimersCount; i++) {
				if (foodInfo.Timers[i].Action == action) // есть ли запрашиваемый таймер у такого продукта(можно ли его дожарить/дообработать запрашиваемым действием)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Only Types.None holders are destroyed, and only once they are empty. Their icons are
		/// returned to the pool first.
		/// </summary>
		public static void CheckEmpty(Container container) {
			if (container.type == Types.None) {
				if (container.foods.Count == 0) {
					if (container.fillIcons != null) {
						FillIconsController.Return(container.fillIcons);
					}
					GameObject.Destroy(container.gameObject);
				}
			}
		}

		private void OnDestroy() {
			OnInstanced.Invoke(this, false);
			Clear();
			if(fillIcons)
				FillIconsController.Return(fillIcons);
		}

		/// <summary>
		/// The smoke effect shows only when the single content is coal.
		/// </summary>
		void Update () {
			if (useEffect != null) {
				if (used > 0 || Progress >= 1) {
					if (!useEffect.activeSelf)
						useEffect.SetActive(true);
					if (used > 0)
						used--;
				}
				else if (useEffect.activeSelf)
					useEffect.SetActive(false);
			}
			if (smokeEffect != null) {
				if (foods.Count == 1 && foods[0].FoodInfo == Data.FoodList.Coal) {
					if (!smokeEffect.activeSelf)
						smokeEffect.SetActive(true);
				}
				else if (smokeEffect.activeSelf)
					smokeEffect.SetActive(false);
			}
		}
	}
}
