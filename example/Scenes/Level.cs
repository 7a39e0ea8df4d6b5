using UnityEngine;
using UnityEngine.UI;
using Game.Objects;
using static Start.Build;

namespace Start
{
	public static partial class Scenes
	{
		/// <summary>
		/// The kitchen of the levels Level0, Level1 and Level2: food places for every raw food,
		/// boards, cookers with two saucepans and a frying pan, plates, trash, tray and counters
		/// around the floor; one cook in Level0, two in the others; the level's tutorial.
		/// Seen from above: food places along the top, boards, plates, tray and trash along the
		/// bottom, cookers on the left, counters on the right.
		/// </summary>
		public static void Level(int level)
		{
			GameObject camera = Root("Camera", 0, 10, 0);
			camera.AddComponent<Camera>().orthographicSize = 6;

			GameObject controllerObject = Root("GameController");
			var controller = controllerObject.AddComponent<Game.GameController>();

			GameObject kitchen = Root("Kitchen");
			string[][] foods =
			{
				new[] { "LettucePlace", "Салат" },
				new[] { "TomatoPlace", "Помидор" },
				new[] { "OnionPlace", "Лук" },
				new[] { "BunPlace", "Булка для бургера" },
				new[] { "PattyPlace", "Котлета" },
			};
			for (int i = 0; i < foods.Length; i++)
			{
				GameObject place = Station(kitchen, foods[i][0], -2.4f + 1.2f * i, 4, 0, -1);
				place.AddComponent<Animator>();
				// Shows the food's small icon (FoodModule sets it at Start).
				Child(place, "Icon", 0, 1, 0).AddComponent<SpriteRenderer>();
				AddModule<FoodModule>(place, Module.Types.FoodPlace, ("foodName", (Data.FoodName)foods[i][1]));
			}

			AddModule<BoardModule>(Station(kitchen, "Board1", -2.4f, -4, 0, 1), Module.Types.Board);
			AddModule<BoardModule>(Station(kitchen, "Board2", -1.2f, -4, 0, 1), Module.Types.Board);

			GameObject plates = Station(kitchen, "Plates", 0, -4, 0, 1);
			AddModule<PlatesModule>(plates, Module.Types.PlatesPlace, ("platesMaxCount", 3));
			for (int i = 0; i < 3; i++)
				Pan(plates, "Plate", Container.Types.Plate, 1, Data.FoodInfo.RecipeInfo.ActionType.None);

			AddModule<TrayModule>(Station(kitchen, "Tray", 1.2f, -4, 0, 1), Module.Types.Tray);
			AddModule<TrashModule>(Station(kitchen, "Trash", 2.4f, -4, 0, 1), Module.Types.Trash);

			// Soup takes three cut onions; a patty fries alone.
			Cooker(kitchen, "Cooker1", 1.5f, "Saucepan", Container.Types.Saucepan, 3, Data.FoodInfo.RecipeInfo.ActionType.Boil);
			Cooker(kitchen, "Cooker2", 0, "Saucepan", Container.Types.Saucepan, 3, Data.FoodInfo.RecipeInfo.ActionType.Boil);
			Cooker(kitchen, "Cooker3", -1.5f, "Fryingpan", Container.Types.Fryingpan, 1, Data.FoodInfo.RecipeInfo.ActionType.Fry);

			for (int i = 0; i < 3; i++)
				AddModule<Module>(Station(kitchen, "Counter" + (i + 1), 3, 1.5f - 1.5f * i, -1, 0), Module.Types.None);

			// The first cook is the player's; in duo mode the second one is the bot.
			int cooks = level == 0 ? 1 : 2;
			for (int i = 0; i < cooks; i++)
				Root("Player" + (i + 1), -0.6f + 1.2f * i, 0, 0.5f - i).AddComponent<Game.Player.PlayerObject>();

			GameObject selector = Root("SelectorCircle");
			selector.AddComponent<SpriteRenderer>().sprite = Sprite("UI/Sprites/SelectorCircle");

			GameObject ui = Canvas("LevelUI");
			ui.AddComponent<Game.UI.UIController>();
			// Shown by its Init; the button switches to the next cook.
			Button switchButton = Button(ui, "PlayerSwitcher", null, 420, -850, "UI/Sprites/Switch");
			var switcher = Add<Game.UI.PlayerSwitcher>(switchButton.gameObject, ("selectorCircle", selector.transform));
			switchButton.onClick.AddListener(switcher.Switch);
			switchButton.gameObject.SetActive(false);

			Set(controller, "gameOver", GameOverUi(ui));
			Set(controller, "playerSwitcher", switcher);

			if (level == 0)
				Tutorial<Game.Tutorial.TutorialLevel0>();
			else if (level == 1)
				Tutorial<Game.Tutorial.TutorialLevel1>();

			Activate();
		}

		/// <summary>A station: a counter to tap, its use point where a cook stands (dx, dz from it) and its container position on top.</summary>
		static GameObject Station(GameObject kitchen, string name, float x, float z, float useX, float useZ)
		{
			GameObject station = Child(kitchen, name, x, 0, z);
			Collider(station).center = new Vector3(0, 0.5f, 0);
			Child(station, "UsePoint", useX, 0, useZ);
			Child(station, "ContainerPosition", 0, 1, 0);
			return station;
		}

		static T AddModule<T>(GameObject station, Module.Types type, params (string, object)[] fields) where T : Module
		{
			var module = Add<T>(station,
				("type", type),
				("usePoints", new[] { station.transform.Find("UsePoint") }),
				("containerPosition", station.transform.Find("ContainerPosition")));
			foreach (var (field, value) in fields)
				Set(module, field, value);
			return module;
		}

		static void Cooker(GameObject kitchen, string name, float z, string pan, Container.Types type, int size, Data.FoodInfo.RecipeInfo.ActionType action)
		{
			GameObject cooker = Station(kitchen, name, -3, z, 1, 0);
			AddModule<CookerModule>(cooker, Module.Types.Cooker,
				("boilTime", 1f),
				("ready", Sprite("UI/Sprites/Ready")),
				("warning", Sprite("UI/Sprites/Warning")));
			Pan(cooker, pan, type, size, action);
		}

		/// <summary>A container (plate or pan) placed on a station's container position.</summary>
		static void Pan(GameObject station, string name, Container.Types type, int size, Data.FoodInfo.RecipeInfo.ActionType action)
		{
			GameObject pan = Child(station.transform.Find("ContainerPosition").gameObject, name);
			pan.AddComponent<SpriteRenderer>().sprite = Sprite("Kitchen/" + name);
			var container = Add<Container>(pan, ("type", type), ("size", size), ("targetAction", action));
			if (type == Container.Types.Plate)
				return;
			GameObject useEffect = Child(pan, "Steam", 0, 0.5f, 0);
			useEffect.AddComponent<SpriteRenderer>().sprite = Sprite("Kitchen/Steam");
			useEffect.SetActive(false);
			GameObject smoke = Child(pan, "Smoke", 0, 0.5f, 0);
			smoke.AddComponent<SpriteRenderer>().sprite = Sprite("Kitchen/Smoke");
			smoke.SetActive(false);
			Set(container, "useEffect", useEffect);
			Set(container, "smokeEffect", smoke);
		}

		/// <summary>The end screen: three stars, the counts, Hangar and Restart; a click on it skips the count-up.</summary>
		static Game.UI.GameOver GameOverUi(GameObject ui)
		{
			Button screen = Button(ui, "GameOver", null, 0, 0, "UI/Sprites/GameOver");
			screen.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
			GameObject go = screen.gameObject;
			var gameOver = go.AddComponent<Game.UI.GameOver>();
			screen.onClick.AddListener(gameOver.Click);
			for (int i = 0; i < 3; i++)
			{
				GameObject star = Ui(go, "Star" + i, -250 + 250 * i, 500);
				Add<Game.UI.GameOverStar>(star,
					("star", Image(star, "Icon")),
					("score", Text(star, "Score", "", 0, -120)),
					("emptyStar", Sprite("UI/Sprites/StarEmpty")),
					("fullStar", Sprite("UI/Sprites/StarFull")));
			}
			Set(gameOver, "success", Text(go, "Success", "", -200, 200));
			Set(gameOver, "successValue", Text(go, "SuccessValue", "", 200, 200));
			Set(gameOver, "tipsValue", Text(go, "TipsValue", "", 200, 100));
			Set(gameOver, "failed", Text(go, "Failed", "", -200, 0));
			Set(gameOver, "failedValue", Text(go, "FailedValue", "", 200, 0));
			Set(gameOver, "totalValue", Text(go, "TotalValue", "", 200, -150));
			Button(go, "HangarButton", gameOver.Hangar, -250, -600);
			Button(go, "RestartButton", gameOver.Restart, 250, -600);
			go.SetActive(false);
			return gameOver;
		}

		/// <summary>The tutorial with its world arrow and its screen arrow (for the order card).</summary>
		static void Tutorial<T>() where T : Game.Tutorial.TutorialController
		{
			GameObject tutorial = Root(typeof(T).Name);
			GameObject arrow = Child(tutorial, "Arrow", 0, 1.5f, 0);
			arrow.AddComponent<SpriteRenderer>().sprite = Sprite("UI/Sprites/Arrow");
			Image arrowUI = Image(tutorial, "ArrowUI", "UI/Sprites/ArrowUI");
			Add<T>(tutorial, ("arrow", arrow.transform), ("arrowUI", arrowUI.GetComponent<RectTransform>()));
		}
	}
}
