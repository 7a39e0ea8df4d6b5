using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Tutorials 0 and 1 played from the start as a player would, from the first message to the
	/// end; `say` shows the chef's message, which tells the step reached.
	/// </summary>
	public class TutorialTests
	{
		static string[] Said(string output) =>
			Regex.Matches(output, "> show ChiefMessage\n(?:ChiefMessage\n  Text \"([^\"]*)\")?")
				.Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

		static int[] Clock(string output) =>
			Regex.Matches(output, "Seconds \"(\\d+)\"").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();

		/// <summary>The Hangar's mode toggle, from single to duo with the bot (the mode is not saved).</summary>
		const string Duo = "click ModeButton; wait 1; click SingleButton; wait 1; ";

		static string Play(string level, string script, string prefs, string mode = "") =>
			Tests.Play.Run((mode + "click MapButton; wait 1; click " + level + "; wait 3; say; " + script
				+ "; show TimeField(Clone); wait 2; show TimeField(Clone)").Replace("say", "show ChiefMessage"), prefs);

		/// <summary>Once done, the level starts without the chef and with the clock running.</summary>
		static string AssertRemembered(string level, string prefs, string mode = "", string script = "")
		{
			string output = Play(level, script, prefs, mode);
			Assert.Equal(new[] { "" }, Said(output));
			int[] clock = Clock(output);
			Assert.Equal(clock[0] - 2, clock[1]);
			return output;
		}

		[Fact]
		public void Level0FromFirstStepToEnd()
		{
			string prefs = Tests.Play.Prefs();
			string output = Play("LevelButton0",
				"click ChiefMessage; say; show ArrowUI; click ChiefMessage; say; wait 3; say; " +
				"tap LettucePlace; wait 2; say; tap Board1; wait 5; say; tap Board1; wait 2; say; " +
				"tap Plates; wait 2; say; tap Plates; wait 2; tap Tray; wait 1; say; wait 3; say; " +
				"tap LettucePlace; wait 2; tap Board1; wait 5; say; tap TomatoPlace; wait 2; say; " +
				"tap Board2; wait 5; say; tap Board2; wait 2; tap Board1; wait 2; say; " +
				"tap Board1; wait 2; tap Plates; wait 2; say; tap Plates; wait 2; tap Tray; wait 1; say; wait 3; say", prefs);
			Assert.Equal(new[]
			{
				"Hi! I'm the chef. Let me show you how to cook.",
				"This is an order. Cook the dish and serve it before its time runs out.",
				"Let's start!", "Take the lettuce.", "Put it on the board and chop it.",
				"Pick up the chopped lettuce.", "Put it on a plate.",
				"The dish is ready! Take it to the serving tray.", "Great!",
				// the second order: lettuce with tomato
				"Take the lettuce.", "Now take a tomato.", "Put it on the board and chop it.",
				"Put the chopped tomato together with the lettuce.", "Put it on a plate.",
				"The dish is ready! Take it to the serving tray.", "Excellent!",
				"Now it's your turn. Serve the orders!",
			}, Said(output));
			Assert.Contains("ArrowUI [UI/Sprites/ArrowUI]", Tests.Play.After(output, "show ArrowUI"));
			int[] clock = Clock(output);
			Assert.Equal(clock[0] - 2, clock[1]);
			AssertRemembered("LevelButton0", prefs);
		}

		/// <summary>
		/// Onion soup with two cooks, through the trash detour: both saucepans burn an onion to
		/// coal, so with three onions cut the chef asks to empty a pan first. In duo mode too the
		/// player has both cooks while the tutorial runs; the bot comes once it is done.
		/// </summary>
		[Fact]
		public void Level1FromFirstStepToEndThroughTheTrash()
		{
			string prefs = Tests.Play.Prefs();
			string output = Play("LevelButton1",
				"click ChiefMessage; say; wait 3; say; tap Player2; wait 1; say; wait 2; say; " +
				// each cook cuts an onion and boils it alone until it burns
				"tap OnionPlace; wait 2; tap Board1; click PlayerSwitcher; tap OnionPlace; wait 2; tap Board2; wait 7; " +
				"tap Board2; wait 2; tap Cooker1; click PlayerSwitcher; tap Board1; wait 2; tap Cooker2; wait 15; say; " +
				// three onions: on both boards and in a cook's hands
				"tap OnionPlace; wait 2; tap Board1; click PlayerSwitcher; tap OnionPlace; wait 2; tap Board2; wait 7; " +
				"tap Board2; wait 2; click PlayerSwitcher; tap OnionPlace; wait 2; tap Board2; wait 7; say; " +
				"tap Cooker1; wait 2; tap Trash; wait 2; say; tap Cooker1; wait 2; " +
				"tap Board2; wait 2; tap Cooker1; wait 2; tap Board1; wait 2; tap Cooker1; wait 2; " +
				"click PlayerSwitcher; tap Cooker1; wait 2; say; wait 6; say; " +
				"tap Cooker1; wait 2; tap Plates; wait 2; say; tap Cooker1; wait 2; tap Plates; wait 2; tap Tray; wait 1; say; wait 3; say", prefs, Duo);
			Assert.Equal(new[]
			{
				"This kitchen has two cooks. Let me show you how to work with both.",
				"Let's start!", "Tap the other cook to control them.", "Great!",
				"Take an onion and chop it on the board.", "Take an onion and chop it on the board.",
				"Throw what you don't need into the trash.",
				"Put the chopped onion into the saucepan. The soup takes three.",
				"Wait for the soup to cook.", "The soup is ready! Take it from the saucepan.",
				"The dish is ready! Take it to the serving tray.", "Excellent!",
				"Now it's your turn. Serve the orders!",
			}, Said(output));
			int[] clock = Clock(output);
			Assert.Equal(clock[0] - 2, clock[1]);
			// Nobody taps: the bot cuts the first onion.
			string bot = AssertRemembered("LevelButton1", prefs, Duo, "wait 1; show Player2; show SoundManager");
			Assert.Matches("Player2 \\{Cook\\}\n +Cook1\\(Clone\\) \\{Cutting\\}", bot);
			Assert.Contains("(plays Sounds/knifecutting)", bot);
		}
	}

	[Collection("engine")]
	public class TutorialEngineTests
	{
		/// <summary>Whichever cook the tutorial selects first, it starts at its first step.</summary>
		[Fact]
		public void Level1StartsAtTheFirstStepWithTheCooksSwapped()
		{
			InProcess.Load("Level1", built: () =>
			{
				var cooks = UnityEngine.Object.FindObjectsOfType<Game.Player.PlayerObject>();
				UnityEngine.Vector3 first = cooks[0].transform.position;
				cooks[0].transform.position = cooks[1].transform.position;
				cooks[1].transform.position = first;
			});
			Assert.Contains("This kitchen has two cooks.", InProcess.Do("wait 1; show ChiefMessage"));
		}
	}
}
