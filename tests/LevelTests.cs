using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The level's jobs, played from the start: the map opens the level, the cook walks where the
	/// player taps. Level1 is used where the orders must be known (it orders only onion soup:
	/// reward 60, 90 s; its time is 150 s, stars at 60, 140, 220).
	/// </summary>
	public class LevelTests
	{
		static string Open(int level) => "click MapButton; wait 1; click LevelButton" + level + "; wait 3; ";
		static string Skipped(int level) => Play.Prefs("{\"TutorialLevel" + level + "_State\": 1}");
		/// <summary>Takes the food, cuts it on Board1 (the cook cuts while standing there) and takes it back.</summary>
		internal static string Cut(string place) => "tap " + place + "; wait 2; tap Board1; wait 5; tap Board1; wait 1; ";
		static string Onion(string cooker) => Cut("OnionPlace") + "tap " + cooker + "; wait 2; ";
		/// <summary>Puts a plate's worth on the top plate, takes that plate to the tray.</summary>
		internal const string Deliver = "tap Plates; wait 2; tap Plates; wait 2; tap Tray; wait 2; ";
		/// <summary>Three cut onions boiled to soup, poured onto a plate and delivered.</summary>
		static string Soup(string cooker) => Onion(cooker) + Onion(cooker) + Onion(cooker) + "wait 4; tap Plates; wait 2; tap " + cooker + "; wait 2; tap Tray; wait 2; ";
		static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;
		/// <summary>What each run of the command printed, in order.</summary>
		static string[] All(string output, string command)
		{
			string[] parts = output.Split("> " + command + "\n");
			var result = new string[parts.Length - 1];
			for (int i = 1; i < parts.Length; i++)
				result[i - 1] = parts[i].Contains("\n> ") ? parts[i].Substring(0, parts[i].IndexOf("\n> ") + 1) : parts[i];
			return result;
		}

		[Fact]
		public void OrdersAppearCountDownAndFailWithAPenalty()
		{
			string output = Play.Run(Open(1) + "show OrdersPanel(Clone); wait 15; show OrdersPanel(Clone); wait 71; show OrdersPanel(Clone); wait 3; show OrdersPanel(Clone); show ScoreField(Clone)", Skipped(1));
			string[] orders = All(output, "show OrdersPanel(Clone)");
			Assert.Equal(1, Count(orders[0], "Icon [Food/Icons/Суп луковый]"));
			// The card's one ingredient field is cloned for the soup's three onions.
			Assert.Equal(3, Count(orders[0], "Icon [Food/SmallIcons/Лук порезанный]"));
			Assert.Contains("Action [Food/Actions/Boil]", orders[0]);
			Assert.Contains("Progress fill 0.97", orders[0]);
			Assert.Contains("Order(Clone)", orders[1]); // a second order 15 s later
			Assert.Contains("Progress fill 0.80", orders[1]); // the first counts down
			Assert.Contains("Progress fill 0.01", orders[2]); // about to fail, two more waiting
			Assert.Equal(3, Count(orders[2], "Progress fill"));
			// Failed: its card is gone (a new order takes its place) and half its reward is lost.
			Assert.DoesNotContain("Progress fill 0.0", orders[3]);
			Assert.Contains("Progress fill 0.98", orders[3]);
			Assert.Contains("Score \"-30\"", output);
			Assert.Contains("Gain \"-30\"", output);
		}

		[Fact]
		public void CutBoilPlateAndDeliverSoup_ScoresWithTipsAndAPlateComesBack()
		{
			string output = Play.Run(Open(1) + "tap OnionPlace; wait 2; show Player1; tap Board1; wait 5; show Board1; tap Board1; wait 1; tap Cooker1; wait 2; "
				+ Onion("Cooker1") + Onion("Cooker1") + "show Cooker1; show ContainersInfo(Clone)/FillIcons; wait 4; tap Plates; wait 2; tap Cooker1; wait 2; show Player1; show OrdersPanel(Clone); tap Tray; wait 2; show Plates; show ScoreField(Clone); show OrdersPanel(Clone)", Skipped(1));
			string[] cook = All(output, "show Player1");
			Assert.Contains("EmptyContainer\n        Лук(Clone)", cook[0]); // the tap walked the cook there to take an onion
			Assert.Contains("Лук порезанный(Clone)", Play.After(output, "show Board1"));
			Assert.Equal(3, Count(Play.After(output, "show Cooker1"), "Лук порезанный(Clone)"));
			Assert.Equal(3, Count(Play.After(output, "show ContainersInfo(Clone)/FillIcons"), "Icon [Food/SmallIcons/Лук порезанный]"));
			Assert.Contains("Plate [Kitchen/Plate]\n        Суп луковый(Clone)", cook[1]);
			string[] orders = All(output, "show OrdersPanel(Clone)");
			Assert.Contains("Progress fill 0.54", orders[0]); // the oldest of three soup orders
			Assert.DoesNotContain("Progress fill 0.5", orders[1]);
			Assert.Equal(2, Count(orders[1], "Progress fill"));
			Assert.Contains("Gain \"+73\"", output); // 60 and tips: 24 x 0.53 of its time left
			Assert.Equal(3, Count(Play.After(output, "show Plates"), "[Kitchen/Plate]"));
		}

		[Fact]
		public void FryPattyThenCombineABurgerOnAPlate_WithProgressReadyAndFillIcons()
		{
			string output = Play.Run(Open(0) + "tap PattyPlace; wait 2; tap Cooker3; wait 3; show ContainersInfo(Clone); wait 4; show ContainersInfo(Clone)/Icons; "
				+ "tap BunPlace; wait 2; tap Cooker3; wait 3; show Player1; tap Plates; wait 2; tap Plates; wait 1; show Player1; show ContainersInfo(Clone)/FillIcons", Skipped(0));
			string frying = Play.After(output, "show ContainersInfo(Clone)");
			Assert.Contains("Icon [Food/SmallIcons/Котлета]", frying);
			Assert.Matches("ProgressBar\\(Clone\\)\n +Fill fill 0\\.[1-9]", frying);
			Assert.Contains("[UI/Sprites/Ready]", Play.After(output, "show ContainersInfo(Clone)/Icons"));
			string[] cook = All(output, "show Player1");
			Assert.Contains("EmptyContainer\n        Бургер(Clone)", cook[0]); // the bun took the fried patty
			Assert.Contains("Plate [Kitchen/Plate]\n        Бургер(Clone)", cook[1]);
			Assert.Matches("Slot0\n +Icon \\[Food/SmallIcons/Булка для бургера\\]\n +Slot1\n +Icon \\[Food/SmallIcons/Котлета жареная\\]", Play.After(output, "show ContainersInfo(Clone)/FillIcons"));
		}

		[Fact]
		public void FoodLeftOnTheCookerBurnsToCoalWithWarningAndSmoke_TheTrashEmptiesThePan()
		{
			string output = Play.Run(Open(0) + "tap PattyPlace; wait 2; tap Cooker3; wait 12; show ContainersInfo(Clone)/Icons; wait 5; show Cooker3; show ContainersInfo(Clone)/FillIcons; "
				+ "tap Cooker3; wait 1; tap Trash; wait 2; show Player1; tap Cooker3; wait 2; show Cooker3; show ContainersInfo(Clone)/FillIcons", Skipped(0));
			Assert.Contains("[UI/Sprites/Warning]", Play.After(output, "show ContainersInfo(Clone)/Icons"));
			string burnt = Play.After(output, "show Cooker3");
			Assert.Contains("Smoke [Kitchen/Smoke]", burnt);
			Assert.Contains("Уголь(Clone)", burnt); // the coal lies in the pan
			string[] icons = All(output, "show ContainersInfo(Clone)/FillIcons");
			Assert.Contains("Icon [Food/SmallIcons/Уголь]", icons[0]);
			// The cook takes the pan to the trash, which empties it, and puts it back.
			Assert.Matches("ContainerPosition\n +Fryingpan \\[Kitchen/Fryingpan\\]\n +SelectorCircle", Play.After(output, "show Player1"));
			Assert.Matches("Fryingpan \\[Kitchen/Fryingpan\\]\n$", All(output, "show Cooker3")[1]);
			Assert.DoesNotContain("Уголь", icons[1]);
		}

		[Fact]
		public void TimeRunsOutIntoGameOver_StarsCountsStatistics_SavedAndShownOnTheMap()
		{
			// A first run (nothing saved but the tutorial): game over must not throw either.
			string prefs = Skipped(1);
			string output = Play.Run(Open(1) + "show TimeField(Clone); " + Soup("Cooker1") + Soup("Cooker2") + Soup("Cooker1")
				+ "show TimeField(Clone); wait 25; show GameOver; click GameOver; show GameOver; tap OnionPlace; wait 2; show Player1; click GameOver/HangarButton; wait 3; show Map", prefs);
			string[] time = All(output, "show TimeField(Clone)");
			Assert.Contains("Progress fill 0.98", time[0]); // the time bar fills down
			Assert.Contains("Progress fill 0.1", time[1]);
			Assert.Contains("[Amplitude] event GameOver {Mode: Single, LevelID: 1, Stars: 2, Score: 172, Tips: 22, OrdersGain: 7, OrdersSuccess: 3, OrdersFailed: 1}", output);
			Assert.Contains("[Amplitude] user properties {Session: 1, GameStart: 1, GameOver: 1, StarsGainTotal: 2,", output);
			string[] shown = All(output, "show GameOver");
			Assert.Matches("Star0\n +Icon \\[UI/Sprites/StarFull\\]\n +Score \"60\"\n +Star1\n +Icon \\[UI/Sprites/StarFull\\]\n +Score \"140\"\n +Star2\n +Icon \\[UI/Sprites/StarEmpty\\]\n +Score \"220\"", shown[0]);
			Assert.Contains("Success \"Orders delivered x3\"", shown[0]);
			Assert.Contains("Failed \"Orders failed x1\"", shown[0]);
			Assert.Contains("TotalValue \"0\"", shown[0]); // still counting up
			// The tap skips the count-up to the values.
			Assert.Matches("SuccessValue \"180\"\n +TipsValue \"22\"\n.*\n +FailedValue \"-30\"\n +TotalValue \"172\"", shown[1]);
			// Once the time is out a tap walks the cook nowhere: it takes no onion.
			Assert.DoesNotContain("Лук", Play.After(output, "show Player1"));
			string map = Play.After(output, "show Map");
			Assert.Matches("LevelButton1 .*\n.*\n.*\n +Star0 \\[UI/Sprites/StarFull\\]\n +Star1 \\[UI/Sprites/StarFull\\]\n +Star2 \\[UI/Sprites/StarEmpty\\]", map);
			Assert.Contains("StarsTotal \"2\"", map);
			// The progress survives a new start.
			Assert.Contains("StarsTotal \"2\"", Play.Run("click MapButton; wait 1; show Map", prefs));
		}

		[Fact]
		public void GameOverRestartPlaysTheLevelAgain()
		{
			string output = Play.Run(Open(0) + "wait 119; show GameOver; click GameOver/RestartButton; wait 3; show GameOver; show TimeField(Clone); show ScoreField(Clone)", Skipped(0));
			Assert.Contains("HangarButton", Play.After(output, "show GameOver"));
			string again = output.Substring(output.LastIndexOf("> show GameOver"));
			Assert.Contains("no active object 'GameOver'", again);
			Assert.Matches("Minutes \"01\"\n.*\n +Seconds \"5[5-9]\"", again);
			Assert.Contains("Score \"0\"", again);
		}

		[Fact]
		public void TheOtherCookIsTakenOverByATapOrTheSwitchButton()
		{
			string output = Play.Run(Open(1) + "tap Player2/Cook1(Clone); wait 1; tap LettucePlace; wait 3; click PlayerSwitcher; tap TomatoPlace; wait 3; show Player1; show Player2", Skipped(1));
			Assert.Matches("Cook0\\(Clone\\) \\{Hold\\}\n.*\n +ContainerPosition\n +EmptyContainer\n +Помидор\\(Clone\\)\n +SelectorCircle", Play.After(output, "show Player1"));
			Assert.Matches("Cook1\\(Clone\\) \\{Hold\\}\n.*\n +PlayerSelector .*\n +ContainerPosition\n +EmptyContainer\n +Салат\\(Clone\\)", Play.After(output, "show Player2"));
		}

		[Fact]
		public void SettingsButtonPausesTheLevel_AndRestartsIt()
		{
			string output = Play.Run(Open(0) + "wait 10; click SettingsButton; wait 1; show SettingsWindow(Clone); show TimeField(Clone); wait 10; show TimeField(Clone); "
				+ "click RestartLevelButton; wait 3; show TimeField(Clone)", Skipped(0));
			Assert.Contains("RestartLevelButton", Play.After(output, "show SettingsWindow(Clone)"));
			string[] time = All(output, "show TimeField(Clone)");
			Assert.Contains("Seconds \"47\"", time[0]);
			Assert.Equal(time[0], time[1]); // time stands still
			Assert.Contains("Seconds \"57\"", time[2]); // from the start again
		}

		[Fact]
		public void SettingsExitAsksFirst_YesGoesToTheMap()
		{
			string output = Play.Run(Open(1) + "click SettingsButton; wait 1; click ExitButton; show SettingsWindow(Clone); click ExitNoButton; show SettingsWindow(Clone); "
				+ "click ExitButton; click ExitYesButton; wait 3; show Map", Skipped(1));
			string[] window = All(output, "show SettingsWindow(Clone)");
			Assert.Matches("^SettingsWindow\\(Clone\\)\n  Ask\n +ExitYesButton\n +ExitNoButton\n$", window[0]);
			Assert.Contains("ExitButton", window[1]);
			Assert.Contains("LevelButton1", Play.After(output, "show Map"));
		}

		[Fact]
		public void TheTutorialLockStopsTimeAndOrders_ButDeliveriesCount()
		{
			string output = Play.Run(Open(0) + "wait 40; show OrdersPanel(Clone); click ChiefMessage; click ChiefMessage; wait 3; "
				+ Cut("LettucePlace") + Deliver + "wait 30; show ScoreField(Clone); show OrdersPanel(Clone)");
			string[] orders = All(output, "show OrdersPanel(Clone)");
			Assert.Equal(1, Count(orders[0], "Icon [Food/Icons/")); // only the tutorial's order
			Assert.Contains("Progress\n", orders[0]); // its time full after 40 s
			Assert.Contains("Score \"70\"", output); // 50 and all the tips: the order's time stood still
			Assert.Equal(1, Count(orders[1], "Icon [Food/Icons/"));
			Assert.DoesNotContain("Progress fill", orders[1]);
		}
	}

	[Collection("engine")]
	public class LevelOrderTests
	{
		[Fact]
		public void ADeliveryFulfilsTheFirstOpenOrderForThatFood_WithTipsForItsTimeLeft()
		{
			// Orders are drawn at random, and only in the test process can the draw be seeded: so
			// Level0 orders tomato salad (0 s), lettuce (15 s), lettuce (30 s); lettuce pays 50 over
			// 60 s, with up to 20 tips.
			Game.LoadParams.Mode = Game.LoadParams.ControlMode.Single;
			Game.LoadParams.LevelID = 0;
			UnityEngine.Random.InitState(2);
			InProcess.Load("Level0", "{\"TutorialLevel0_State\": 1, \"PlayerName\": \"Cook1000\"}");
			string lettuce = LevelTests.Cut("LettucePlace") + LevelTests.Deliver + "show ScoreField(Clone); show OrdersPanel(Clone)";
			string none = InProcess.Do(lettuce);
			Assert.Contains("Score \"0\"", none); // no lettuce order yet: nothing paid
			Assert.Contains("Icon [Food/Icons/Салат с помидором]", none);
			string before = InProcess.Do("wait 16; show OrdersPanel(Clone)");
			Assert.Matches("Food/Icons/Салат с помидором\\]\n +Progress fill 0.62\n(.*\n)*.*Food/Icons/Салат порезанный\\]\n +Progress fill 0.74\n(.*\n)*.*Food/Icons/Салат порезанный\\]\n +Progress fill 0.99", before);
			string paid = InProcess.Do(lettuce);
			// The older lettuce order went, paying 50 and tips for its time left (0.55 of 20); the
			// newer would pay 65, no tips 50, the salad 70.
			Assert.Contains("Gain \"+61\"", paid);
			Assert.Matches("Food/Icons/Салат с помидором\\]\n +Progress fill 0.44\n(.*\n)*.*Food/Icons/Салат порезанный\\]\n +Progress fill 0.75", paid);
			Assert.Single(Regex.Matches(paid, "Food/Icons/Салат порезанный"));

			// A new order takes the delivered one's card; when the salad fails the cards close up
			// and stay in the orders' order.
			InProcess.Do("wait 40");
			var game = UnityEngine.Object.FindObjectOfType<Game.GameController>();
			var cards = UnityEngine.Object.FindObjectsOfType<Game.UI.Orders.OrderField>();
			float[] x = game.Orders.Select(o => cards.First(c => c.IsActive && c.OrderInfo == o).GetComponent<UnityEngine.RectTransform>().anchoredPosition.x).ToArray();
			Assert.True(x.Length > 1);
			Assert.Equal(x.OrderBy(p => p), x);
		}
	}
}
