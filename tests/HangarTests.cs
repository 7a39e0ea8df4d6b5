/*
 * Drives the Hangar through command scripts (click, wait, show, drag) run by Play.Run with saved
 * preferences, then checks the printed object tree as text. Node cuts one object and its more
 * deeply indented lines out of a show listing and unindents them, so expected text can be compared
 * exactly. All collects the first capture group of every regex match, in order. Most checks first
 * narrow the output with Play.After. HangarEngineTests loads the scene in the test process
 * instead, to read a RectTransform position that the text does not show.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The Hangar's jobs, run from the start as a player runs them, then the rules they rest on.</summary>
	public class HangarTests
	{
		/// <summary>English chosen (else the system's language decides), and this level progress.</summary>
		static string Prefs(string progress = "", string more = "")
		{
			// Progress is written as "level|score" pairs joined by semicolons, as in "0|60;1|10".
			// The more text goes in just before the closing brace, so it must begin with a comma.
			return Play.Prefs("{\"Localizator_Language\": 10, \"LevelProgress\": \"" + progress + "\"" + more + "}");
		}

		/// <summary>The shown line of the first object so named and its children's lines, unindented.</summary>
		static string Node(string shown, string name)
		{
			string[] lines = shown.Split('\n');
			// A name followed by a space also matches, so "Icon [UI/Sprites/Money]" is found for
			// Icon. "LevelButton10" does not match LevelButton1.
			int i = Array.FindIndex(lines, l => l.Trim() == name || l.TrimStart().StartsWith(name + " "));
			Assert.True(i >= 0, name + " not shown");
			// The depth is the count of leading whitespace characters on the found line.
			int end = i + 1, depth = lines[i].Length - lines[i].TrimStart().Length;
			// Lines are taken while they are indented deeper; the first line at the same or lower
			// depth ends the node.
			while (end < lines.Length && lines[end].Length - lines[end].TrimStart().Length > depth)
				end++;
			// The trailing newline lets the expected strings end in "\n", so a match cannot stop
			// partway through a longer name.
			return string.Join("\n", lines.Skip(i).Take(end - i).Select(l => l.Trim())) + "\n";
		}

		static string[] All(string output, string pattern)
		{
			// Every pattern needs one capture group. A pattern such as "(Star) " lets the array
			// length count the occurrences.
			return Regex.Matches(output, pattern).Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void StartOpensTheHangarWithItsPanelAndCurrency()
		{
			string canvas = Node(Play.Run("show Canvas", Prefs()), "Canvas");
			// The children of the Hangar canvas are listed in this order.
			Assert.Contains("BottomPanel\nSkinsButton\nRecipesButton\nModeButton\nMapButton\nSettingsButton\nModeSwitcher\n", canvas);
			Assert.Contains("MoneyShower\nIcon [UI/Sprites/Money]\nCount \"0\"\nLanguageButton", canvas);
			// At the start, neither the recipe book nor the map is open.
			Assert.DoesNotContain("RecipeBook", canvas);
			Assert.DoesNotContain("\nMap\n", canvas);
		}

		[Fact]
		public void RecipeBookListsLocksOpensPagesSwipesGoesBackAndCloses()
		{
			string title = "show RecipeShower/Title; ";
			string output = Play.Run("click RecipesButton; wait 1; show RecipeBook/List; click RecipeRow; " + title + "click PrevButton; " + title
				+ "click NextButton; " + title + "click NextButton; click NextButton; show RecipeShower; click NextButton; " + title
				+ "drag RecipeShower 300; " + title + "drag RecipeShower -300; " + title
				+ "click BackButton; show RecipeBook; click RecipeBook/CloseButton; wait 1; show Canvas", Prefs());
			string list = Play.After(output, "show RecipeBook/List");
			Assert.Equal(new[] { "1. Chopped lettuce", "2. Tomato salad", "3. Onion soup", "4. Burger" }, All(list, "FoodName \"(.*)\""));
			// Only the burger row carries a star, with 2, the stars it needs.
			Assert.Contains("RecipeRow(Clone)\nStar [UI/Sprites/Star]\nStarValue \"2\"\nFoodIcon [Food/Icons/Бургер]", Node(list, "List"));
			Assert.Single(All(list, "(Star) "));
			// Traced, this sequence shows the order: Prev on the first recipe stays at 1 and Next
			// on the last stays at 4, so neither wraps. A drag of +300 goes back to 3 and a drag
			// of -300 goes forward to 4.
			Assert.Equal(new[] { "1. Chopped lettuce", "1. Chopped lettuce", "2. Tomato salad", "4. Burger", "4. Burger", "3. Onion soup", "4. Burger" },
				All(output, "Title \"(.*)\""));
			// The locked burger page shows a lock and the 2 stars it needs to earn.
			Assert.Contains("Icon [Recipes/Бургер]\nLockFill [UI/Sprites/Lock]\nEarnStar [UI/Sprites/Star]\nEarnStarsValue \"2\"\n",
				Node(Play.After(output, "show RecipeShower"), "RecipeShower"));
			// Back returns from the page to the list, and the close button then removes the whole
			// book.
			string back = Node(Play.After(output, "show RecipeBook"), "RecipeBook");
			Assert.Contains("\nList\n", back);
			Assert.DoesNotContain("RecipeShower", back);
			Assert.DoesNotContain("RecipeBook", Play.After(output, "show Canvas"));
		}

		[Fact]
		public void LevelMapShowsLocksAndStarsFromProgressAndCloses()
		{
			// Level 1 scored 60 (1 star), level 2 scored 10 (none).
			string output = Play.Run("click MapButton; wait 1; show Map; click Map/CloseButton; wait 1; show Canvas", Prefs("0|60;1|10"));
			// The pattern captures Full or Empty for each of a button's three star images.
			string map = Play.After(output, "show Map"), star = @"Star\d \[UI/Sprites/Star(\w+)\]";
			Assert.Equal(new[] { "Full", "Empty", "Empty" }, All(Node(map, "LevelButton0"), star));
			Assert.Equal(new[] { "Empty", "Empty", "Empty" }, All(Node(map, "LevelButton1"), star));
			// Level 3 is locked behind 2 stars, while the progress holds 1.
			Assert.Equal("LevelButton2 [UI/Sprites/LevelLocked] (not interactable)\nLock [UI/Sprites/Lock]\nLockValue \"2\"\nLevelNumShadow \"3\"\nLevelNum \"3\"\n",
				Node(map, "LevelButton2"));
			Assert.Contains("StarsTotal \"1\"", map);
			Assert.DoesNotContain("\nMap\n", Node(Play.After(output, "show Canvas"), "Canvas"));
		}

		[Fact]
		public void LevelStartsThroughTheLoadingScreen()
		{
			// The twelve repeated show commands catch the loading screen; Node then reads only the
			// first of them.
			string output = Play.Run("click MapButton; wait 1; click LevelButton0; wait 0.3; "
				+ string.Concat(Enumerable.Repeat("show LoadLevel(Clone); ", 12)) + "wait 1; show", Prefs());
			// A recipe of level 1, its title, a tip.
			Assert.Matches("^LoadLevel\\(Clone\\)\nImage \\[Recipes/(Салат порезанный\\]\nTitle \"Chopped lettuce|Салат с помидором\\]\nTitle \"Tomato salad)\"\nNote \"[A-Z][^\"]+\"\n$",
				Node(output, "LoadLevel(Clone)"));
			// The last show lists the whole level scene, and no Hangar canvas is left in it.
			string level = Play.After(output, "show");
			Assert.Contains("TutorialLevel0", level);
			Assert.DoesNotContain("LoadLevel", level);
			Assert.DoesNotContain("Canvas", level);
		}

		[Fact]
		public void ModeSwitchShowsTheModeAndALevelStartsWithTheBot()
		{
			// Setting TutorialLevel1_State to 1 matches the BotTests preferences. After ModeButton
			// the switcher offers SingleButton, and clicking it swaps it for DuoButton.
			string output = Play.Run("click ModeButton; show Canvas; click SingleButton; show ModeSwitcher; click MapButton; wait 1; click LevelButton1; wait 2", Prefs(more: ", \"TutorialLevel1_State\": 1"));
			// ModeButton no longer sits between RecipesButton and MapButton.
			Assert.Contains("RecipesButton\nMapButton\nSettingsButton\nModeSwitcher\nSingleButton [UI/Sprites/ModeSingle]\n", Node(Play.After(output, "show Canvas"), "Canvas"));
			Assert.Equal("ModeSwitcher\nDuoButton [UI/Sprites/ModeDuo]\n", Node(Play.After(output, "show ModeSwitcher"), "ModeSwitcher"));
			// The level started in duo mode logs the bot's AI state.
			Assert.Contains("AIStateThink: Enter", Play.After(output, "wait 2"));
		}

		[Fact]
		public void SettingsTogglesAreKeptAcrossAStartAndAdButtonsPrint()
		{
			// {0} is filled with the sprite that every toggle shows.
			string prefs = Prefs(), toggles = "Main\nMusicToggle [UI/Sprites/{0}]\nSoundToggle [UI/Sprites/{0}]\nVibrationToggle [UI/Sprites/{0}]\n"
				+ "CloseSettingsButton\nInterstitialButton\nRewardedButton\n";
			string output = Play.Run("click SettingsButton; wait 1; show SettingsWindow(Clone); click MusicToggle; click SoundToggle; click VibrationToggle; "
				+ "show Main; click InterstitialButton; click RewardedButton; click CloseSettingsButton; wait 1; show", prefs);
			// No map, restart or exit in the Hangar.
			Assert.Equal("SettingsWindow(Clone)\n" + string.Format(toggles, "CheckOn"), Node(Play.After(output, "show SettingsWindow(Clone)"), "SettingsWindow(Clone)"));
			Assert.Equal(string.Format(toggles, "CheckOff"), Node(Play.After(output, "show Main"), "Main"));
			Assert.Contains("[Ads] interstitial shown", Play.After(output, "click InterstitialButton"));
			Assert.Contains("[Ads] rewarded video shown", Play.After(output, "click RewardedButton"));
			Assert.DoesNotContain("SettingsWindow", Play.After(output, "show"));

			// The second run gets the same prefs value, so it starts from what the first run
			// saved: all three toggles are still off.
			output = Play.Run("click SettingsButton; wait 1; show Main", prefs);
			Assert.Equal(string.Format(toggles, "CheckOff"), Node(Play.After(output, "show Main"), "Main"));
		}

		[Fact]
		public void SkinsClickIsLoggedOnly()
		{
			string output = Play.Run("show Canvas; click SkinsButton; wait 1; show", Prefs());
			Assert.Contains("[Amplitude] event SkinsClicked", Play.After(output, "click SkinsButton"));
			// The canvas is the same before and after the click: the only effect is the logged
			// event.
			Assert.Equal(Node(Play.After(output, "show Canvas"), "Canvas"), Node(Play.After(output, "show"), "Canvas"));
		}

		[Fact]
		public void BookIn3DOpensTheRecipeBook()
		{
			// Clicking the 3D book logs RecipesClicked and opens the same list as RecipesButton.
			string output = Play.Run("click Button3DRaycaster Book; wait 1; show RecipeBook/List", Prefs());
			Assert.Contains("[Amplitude] event RecipesClicked", output);
			Assert.Contains("FoodName \"1. Chopped lettuce\"", Play.After(output, "show RecipeBook/List"));
		}

		[Fact]
		public void LanguageToggleChangesTextsAndSignAndIsKept()
		{
			string prefs = Prefs(), sign = @"Sign \[Textures/Sign_(\w+)\]";
			string output = Play.Run("show Sign; click LanguageButton; show Sign; click RecipesButton; wait 1; show RecipeBook/List", prefs);
			Assert.Equal(new[] { "English", "Russian" }, All(output, sign));
			// After the switch to Russian, the burger's name in the list is shown in Russian.
			Assert.Contains("FoodName \"4. Бургер\"", output);

			// With the same prefs, the next run starts in Russian because the first run saved that
			// choice.
			Assert.Equal(new[] { "Russian", "English" }, All(Play.Run("show Sign; click LanguageButton; show Sign", prefs), sign));
		}

		[Fact]
		public void ConsentButtonOnlyInTheEuShowsTheDialog()
		{
			// The third argument sets the region environment variable: DE shows the consent
			// button, and US leaves it absent.
			string output = Play.Run("show ConsentButton; click ConsentButton", Prefs(), "POLICY_REGION=DE");
			Assert.Contains("ConsentButton [UI/Sprites/Consent]", Play.After(output, "show ConsentButton"));
			Assert.Matches("\\[Consent\\] dialog.*\nOn policy close: False", Play.After(output, "click ConsentButton"));

			Assert.Contains("no active object 'ConsentButton'", Play.Run("show ConsentButton", Prefs(), "POLICY_REGION=US"));
		}

		[Fact]
		public void CurrencyShowsTheSavedMoney()
		{
			// The money count is read from the saved PlayerInfo_Money_Money value.
			string output = Play.Run("show MoneyShower", Prefs("", ", \"PlayerInfo_Money_Money\": 125, \"PlayerInfo_Money_PremiumMoney\": 7"));
			Assert.Equal("MoneyShower\nIcon [UI/Sprites/Money]\nCount \"125\"\n", Node(output, "MoneyShower"));
		}

		// Rules.

		[Fact]
		public void ScoreAtAStarThresholdOpensTheLevelAndRecipeNeedingExactlyThoseStars()
		{
			// 120 is level 1's second threshold: 2 stars, what level 3 and the burger need.
			string output = Play.Run("click MapButton; wait 1; show Map; click Map/CloseButton; wait 1; click RecipesButton; wait 1; "
				+ "show RecipeBook/List; click RecipeRow(Clone); click NextButton; click NextButton; show RecipeShower", Prefs("0|120"));
			// Open, and without a record no stars.
			Assert.Equal("LevelButton2 [UI/Sprites/LevelActive]\nLevelNumShadow \"3\"\nLevelNum \"3\"\n", Node(Play.After(output, "show Map"), "LevelButton2"));
			// A single record of 120 gives 2 stars in total.
			Assert.Contains("StarsTotal \"2\"", Play.After(output, "show Map"));
			// With the burger open, no row shows a star lock any more.
			Assert.DoesNotContain("Star ", Play.After(output, "show RecipeBook/List"));
			// The open burger page has no lock or star lines, only a title and the buttons.
			Assert.Equal("RecipeShower\nIcon [Recipes/Бургер]\nTitle \"4. Burger\"\nNextButton\nPrevButton\nBackButton\n",
				Node(Play.After(output, "show RecipeShower"), "RecipeShower"));
		}

		[Fact]
		public void ShortOrSteepDragsDoNotTurnTheRecipe()
		{
			string output = Play.Run("click RecipesButton; wait 1; click RecipeRow(Clone); drag RecipeShower -10; drag RecipeShower -300 60; show RecipeShower/Title", Prefs());
			// Only one Title line is printed, so neither drag turned the recipe. The 10-pixel drag
			// is too short, and the one with 60 as its second value is too steep.
			Assert.Equal(new[] { "2. Tomato salad" }, All(output, "Title \"(.*)\""));
		}

		[Fact]
		public void CookWavesAfterAWhileToTheMusic()
		{
			string output = Play.Run("wait 0.9; show Cook; wait 2.2; show Cook; show SoundManager", Prefs());
			// The pattern takes the line printed after each echoed "> show Cook". At 0.9 s the
			// cook is idle; by 3.1 s it is waving.
			Assert.Equal(new[] { "Cook", "Cook {Wave}" }, All(output, "> show Cook\n(.*)\n"));
			Assert.Contains("SoundManager (plays Sounds/music-hangar)\n", output);
		}
	}

	/// <summary>What the output cannot show: the map strip's place.</summary>
	[Collection("engine")]
	public class HangarEngineTests
	{

		[Fact]
		public void MapStripGlidesAfterADragAndStopsAtItsEnds()
		{
			InProcess.Load("Hangar");
			InProcess.Do("click MapButton; wait 1");
			// The cast holds because MapBackground carries a RectTransform.
			var strip = (RectTransform)Start.Host.Find("MapBackground").transform;
			InProcess.Do("drag MapBackground -100; wait 2");
			// Three level nodes 500 wide, in a strip as wide as the screen.
			Assert.Equal(Screen.width - 1500, strip.anchoredPosition.x, 1);
			InProcess.Do("drag MapBackground 100; wait 2");
			// Dragging back to the right stops at the strip's left end, at 0.
			Assert.Equal(0, strip.anchoredPosition.x, 1);
		}
	}
}
