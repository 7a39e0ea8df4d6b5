using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Start.Build;
using Book = Hangar.RecipeBook.RecipeBook;
using MapScreen = Hangar.Map.Map;

namespace Start
{
	public static partial class Scenes
	{
		/// <summary>
		/// The menu scene: the recipe book, the level map, the mode switch, settings, the 3D book
		/// button, a waving cook, the language button, consent, the currency and a localized sign.
		/// </summary>
		public static void Hangar()
		{
			// The Initializer gets its component only near the end, once the recipe book and map
			// it is handed exist.
			GameObject initializerObject = Root("Initializer");
			GameObject camera = Root("Camera", 0, 10, 0);
			camera.AddComponent<Camera>();

			GameObject canvas = Canvas("Canvas");
			// Under everything else: a click on it reaches the 3D object below the pointer.
			Image(canvas, "Button3DRaycaster", null, 0, 0, Screen.width, Screen.height).gameObject.AddComponent<global::Hangar.Button3DRaycaster>();

			// Built after the raycaster image and before the bottom panel. Canvas children draw in
			// creation order, so the panel stays on top of both screens and the raycaster stays
			// beneath everything.
			MapScreen map = MapUi(canvas);
			Book recipeBook = RecipeBookUi(canvas);

			GameObject bottom = Ui(canvas, "BottomPanel", 0, -860, Screen.width, 200);
			var bottomPanel = bottom.AddComponent<global::Hangar.BottomPanel>();
			// The five buttons sit 200 apart, from x -400 to 400, with the mode button in the
			// middle.
			Button(bottom, "SkinsButton", bottomPanel.Skins, -400);
			Button(bottom, "RecipesButton", bottomPanel.CookingClass, -200);
			Button modeButton = Button(bottom, "ModeButton", bottomPanel.Mode, 0);
			Button(bottom, "MapButton", bottomPanel.Map, 200);
			Button(bottom, "SettingsButton", bottomPanel.Settings, 400);

			GameObject modeObject = Ui(canvas, "ModeSwitcher", 0, -700, 400, 100);
			var modeSwitcher = modeObject.AddComponent<global::Hangar.ModeSwitcher>();
			// Each button shows the current mode; a click switches to the other one.
			Button single = Button(modeObject, "SingleButton", () => modeSwitcher.SelectMode((int)Game.LoadParams.ControlMode.DuoWithBot), 0, 0, "UI/Sprites/ModeSingle");
			// The duo button switches to single, so together with the line above each click flips
			// the mode.
			Button duo = Button(modeObject, "DuoButton", () => modeSwitcher.SelectMode((int)Game.LoadParams.ControlMode.Single), 0, 0, "UI/Sprites/ModeDuo");
			// These names are ModeSwitcher's field names; a renamed field has to be renamed here
			// too.
			Set(modeSwitcher, "modeButton", modeButton.gameObject);
			Set(modeSwitcher, "singleButton", single.gameObject);
			Set(modeSwitcher, "duoButton", duo.gameObject);

			// Handed over only after the map, book and switcher are fully built.
			Set(bottomPanel, "map", map);
			Set(bottomPanel, "recipeBook", recipeBook);
			Set(bottomPanel, "modeSwitcher", modeSwitcher);

			GameObject money = Ui(canvas, "MoneyShower", 300, 880, 300, 100);
			// This shower shows the plain Money value.
			Add<PlayerInfo.MoneyShower>(money,
				("icon", Image(money, "Icon", null, -100)),
				("count", Text(money, "Count", "", 50)),
				("type", PlayerInfo.Money.Param.Money));

			Button language = Button(canvas, "LanguageButton", null, -400, 880, "UI/Sprites/Language");
			// The listener is a method of a component added to the same button object.
			language.onClick.AddListener(language.gameObject.AddComponent<Example>().ToggleLanguage);

			Button consent = Button(canvas, "ConsentButton", null, -400, 760, "UI/Sprites/Consent");
			consent.onClick.AddListener(consent.gameObject.AddComponent<ConsentButton>().ShowConsentDialog);

			Text(canvas, "FPSDebug", "", 400, 760).gameObject.AddComponent<Default.Utils.FPSDebug>();

			// The 3D room.
			GameObject bookObject = Root("Book", -1.5f, 0, 1);
			// Gives the raycaster something to hit; without a collider a ray passes through the
			// book.
			Collider(bookObject);
			// Clicking the 3D book does the same as the RecipesButton.
			var onBookClick = new UnityEvent();
			onBookClick.AddListener(bottomPanel.CookingClass);
			Add<global::Hangar.Button3D>(bookObject, ("onClick", onBookClick));

			GameObject cook = Root("Cook", 1, 0, 1);
			cook.AddComponent<Animator>();
			Add<global::Hangar.PlayerAnimator>(cook, ("startMinTime", 1f), ("startMaxTime", 3f), ("nextMinTime", 5f), ("nextMaxTime", 10f));

			GameObject sign = Root("Sign", 0, 0, 3);
			sign.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/Sign");
			// One texture per language; the sign's material is the shared Materials/Sign.
			Add<Dordevel.LocalizeTexture>(sign, ("materials", new List<Dordevel.LocalizeTexture.LocalizedTexture>
			{
				new Dordevel.LocalizeTexture.LocalizedTexture { Language = SystemLanguage.English, Texture = Resources.Load<Texture2D>("Textures/Sign_English") },
				new Dordevel.LocalizeTexture.LocalizedTexture { Language = SystemLanguage.Russian, Texture = Resources.Load<Texture2D>("Textures/Sign_Russian") },
			}));

			Add<global::Hangar.Initializer>(initializerObject, ("recipeBook", recipeBook), ("map", map));

			// Runs last, after every object and field is in place.
			Activate();
		}

		/// <summary>
		/// Builds the recipe book UI: a list of rows, a single-recipe page, and the close, next,
		/// previous and back buttons.
		/// </summary>
		static Book RecipeBookUi(GameObject canvas)
		{
			GameObject bookObject = Ui(canvas, "RecipeBook", 0, 0, Screen.width, Screen.height);
			var book = bookObject.AddComponent<Book>();

			// One entry per dish some level orders, in the order the levels name them.
			var recipes = new List<global::Hangar.RecipeBook.RecipeList.RecipeInfo>();
			var names = new List<string>();
			foreach (Data.LevelInfo level in Data.LevelInfoList.GetAllLevels())
				foreach (var order in level.Orders)
					if (!names.Contains(order.Food.Name))
					{
						names.Add(order.Food.Name);
						recipes.Add(new global::Hangar.RecipeBook.RecipeList.RecipeInfo
						{
							Food = order.Food.Name,
							RecipeSprite = Sprite("Recipes/" + order.Food.Name),
							FoodIcon = Sprite("Food/Icons/" + order.Food.Name),
						});
					}
			var recipeList = bookObject.AddComponent<global::Hangar.RecipeBook.RecipeList>();
			recipeList.Recipes = recipes;

			// Top right, at the same spot as the map's close button.
			Button(bookObject, "CloseButton", book.Hide, 450, 880);

			GameObject list = Ui(bookObject, "List", 0, 0, Screen.width, 1500);
			GameObject rows = Ui(list, "Rows", 0, 0, Screen.width, 1500);
			// The row template: RecipeBook clones it for further recipes (the click call goes along).
			GameObject row = Ui(rows, "RecipeRow", 0, 600, 900, 150);
			Image rowImage = row.AddComponent<Image>();
			Button rowButton = row.AddComponent<Button>();
			// The row's own image is the graphic the button tints.
			rowButton.image = rowImage;
			Image rowStar = Image(row, "Star", "UI/Sprites/Star", 300);
			Add<global::Hangar.RecipeBook.RecipeRow>(row,
				("star", rowStar.gameObject),
				("starValue", Text(rowStar.gameObject, "StarValue")),
				("foodIcon", Image(row, "FoodIcon", null, -350)),
				("foodName", Text(row, "FoodName")),
				("lockColor", new Color(0.5f, 0.5f, 0.5f, 1)));
			Call(rowButton.onClick, row, "Click");

			GameObject detail = Ui(bookObject, "RecipeShower", 0, 0, Screen.width, 1500);
			var shower = detail.AddComponent<global::Hangar.RecipeBook.RecipeShower>();
			Image icon = Image(detail, "Icon", null, 0, 100, 800, 800);
			// The mask clips the LockFill child to the icon's shape.
			Mask lockMask = icon.gameObject.AddComponent<Mask>();
			Image earnStar = Image(detail, "EarnStar", "UI/Sprites/Star", 0, -400);
			Set(shower, "title", Text(detail, "Title", "", 0, 600));
			Set(shower, "icon", icon);
			Set(shower, "lockMask", lockMask);
			// Same 800 by 800 size as the icon, so it covers it entirely.
			Set(shower, "lockFill", Image(icon.gameObject, "LockFill", "UI/Sprites/Lock", 0, 0, 800, 800));
			Set(shower, "locked", new Color(0.5f, 0.5f, 0.5f, 1));
			Set(shower, "unlocked", Color.white);
			Set(shower, "earnStar", earnStar.gameObject);
			Set(shower, "earnStarsValue", Text(earnStar.gameObject, "EarnStarsValue"));
			// A swipe to the left turns to the next recipe, to the right to the previous one.
			var swiper = detail.AddComponent<global::Hangar.RecipeBook.Swiper>();
			swiper.Left = new UnityEvent();
			swiper.Left.AddListener(shower.Next);
			swiper.Right = new UnityEvent();
			swiper.Right.AddListener(shower.Prev);
			Button(detail, "NextButton", shower.Next, 400, -700);
			Button(detail, "PrevButton", shower.Prev, -400, -700);
			// Back returns from a single recipe to the list.
			Button(detail, "BackButton", book.ShowList, 0, -700);

			Set(book, "recipeList", recipeList);
			Set(book, "rowsParent", rows.transform);
			Set(book, "list", list);
			Set(book, "recipeShower", shower);
			return book;
		}

		/// <summary>
		/// Builds the level map: a draggable strip with one button per level, each with a lock and
		/// three stars.
		/// </summary>
		static MapScreen MapUi(GameObject canvas)
		{
			GameObject mapObject = Ui(canvas, "Map", 0, 0, Screen.width, Screen.height);
			var map = mapObject.AddComponent<MapScreen>();
			Button(mapObject, "CloseButton", map.Hide, 450, 880);

			// The strip the player drags; its children's widths make its length.
			GameObject strip = Ui(mapObject, "MapBackground", 0, 0, Screen.width, 1500);
			var background = strip.AddComponent<global::Hangar.Map.DraggedBackground>();
			// Each drag phase has its own event, so begin, move and end reach separate methods.
			var onDrag = new global::Hangar.Map.DragHandler.DragEvent();
			onDrag.AddListener(background.Drag);
			var onDragBegin = new global::Hangar.Map.DragHandler.DragEvent();
			onDragBegin.AddListener(background.DragStart);
			var onDragEnd = new global::Hangar.Map.DragHandler.DragEvent();
			onDragEnd.AddListener(background.DragEnd);
			Add<global::Hangar.Map.DragHandler>(strip, ("onDrag", onDrag), ("onDragBegin", onDragBegin), ("onDragEnd", onDragEnd));

			int levels = Data.LevelInfoList.GetAllLevels().Count;
			for (int id = 0; id < levels; id++)
			{
				// Buttons are 500 wide and 500 apart, so they touch: level 0 sits at x 200, level
				// 2 at 1200.
				GameObject node = Ui(strip, "LevelButton" + id, 200 + 500 * id, 0, 500, 300);
				Image buttonIcon = node.AddComponent<Image>();
				Button button = node.AddComponent<Button>();
				button.image = buttonIcon;
				var levelButton = node.AddComponent<global::Hangar.Map.LevelButton>();
				button.onClick.AddListener(levelButton.Click);
				GameObject lockObject = Image(node, "Lock", "UI/Sprites/Lock").gameObject;
				// levelID is the zero-based index into GetAllLevels.
				Set(levelButton, "levelID", id);
				Set(levelButton, "button", button);
				Set(levelButton, "buttonIcon", buttonIcon);
				Set(levelButton, "activeLevel", Sprite("UI/Sprites/LevelActive"));
				Set(levelButton, "lockedLevel", Sprite("UI/Sprites/LevelLocked"));
				Set(levelButton, "lockObject", lockObject);
				Set(levelButton, "lockValue", Text(lockObject, "LockValue"));
				Set(levelButton, "levelNumShadow", Text(node, "LevelNumShadow"));
				Set(levelButton, "levelNum", Text(node, "LevelNum"));
				for (int s = 0; s < 3; s++)
				{
					// Three stars above the button's centre (y 150), at x -100, 0 and 100.
					GameObject star = Ui(node, "Star" + s, -100 + 100 * s, 150, 100, 100);
					Add<global::Hangar.Map.Star>(star,
						("icon", star.AddComponent<Image>()),
						("fullSprite", Sprite("UI/Sprites/StarFull")),
						("emptySprite", Sprite("UI/Sprites/StarEmpty")));
				}
			}

			// Top left, across from the close button.
			Set(map, "starsTotal", Text(mapObject, "StarsTotal", "", -400, 880));
			Set(map, "draggedBackground", background);
			return map;
		}
	}
}
