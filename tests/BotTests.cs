using System.Linq;
using Game;
using Game.Objects;
using Game.Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The bot cook of duo mode, run inside the test process with a fixed seed, so the orders and
	/// the bot's choices repeat. Nobody taps: the first cook stands.
	/// </summary>
	[Collection("engine")]
	public class BotTests
	{
		// A saved name: no random one is drawn, so the seed alone decides the run. Level1's
		// tutorial is done: while it runs, the player has both cooks.
		const string Prefs = "{\"PlayerName\": \"Cook\", \"TutorialLevel1_State\": 1}";

		/// <summary>
		/// The level in duo mode, as the Hangar's duo toggle and level button leave it; the level
		/// is loaded at once because the Hangar's lock state is read once per process. In Level2
		/// seed 1 makes a salad with tomato the first order; Level1 orders only onion soup.
		/// </summary>
		static GameController StartDuo(int level = 2, System.Action built = null)
		{
			LoadParams.Mode = LoadParams.ControlMode.DuoWithBot;
			LoadParams.LevelID = level;
			UnityEngine.Random.InitState(1);
			InProcess.Load("Level" + level, Prefs, built);
			return Object.FindObjectOfType<GameController>();
		}

		static Module Station(string name) => Object.FindObjectsOfType<Module>().First(m => m.name == name);

		/// <summary>Runs the level for that long and counts the orders delivered meanwhile.</summary>
		static int Deliveries(GameController game, int seconds)
		{
			int delivered = 0;
			game.OnOrderSuccess.AddListener(order => delivered++);
			InProcess.Do("wait " + seconds);
			return delivered;
		}

		static void Restore()
		{
			LoadParams.Mode = LoadParams.ControlMode.Single;
			LoadParams.LevelID = 0;
		}

		[Fact]
		public void BotAloneDeliversAnOrder()
		{
			try
			{
				GameController game = StartDuo();
				PlayerObject[] cooks = Object.FindObjectsOfType<PlayerObject>();
				Assert.Equal(2, cooks.Length);
				Assert.Null(cooks[0].GetComponent<PlayerTargetingAI>());
				Assert.NotNull(cooks[1].GetComponent<PlayerTargetingAI>());
				Vector3 player = cooks[0].Character.position;
				Assert.True(Deliveries(game, 40) > 0, "the bot delivered nothing");
				Assert.True(game.Score > 0);
				// the player's own cook never moved nor held anything: the bot did it all
				Assert.Equal(player, cooks[0].Character.position);
				Assert.Null(cooks[0].Container);
			}
			finally
			{
				Restore();
			}
		}

		[Fact]
		public void BotAloneCooksAndDeliversASoup()
		{
			try
			{
				GameController game = StartDuo(1);
				Assert.True(Deliveries(game, 60) > 0, "the bot delivered no soup");
			}
			finally
			{
				Restore();
			}
		}

		[Fact]
		public void BotClearsABurntPan()
		{
			try
			{
				StartDuo();
				Container pan = Station("Cooker1").Container;
				pan.Foods.Add(Food.Create(Data.FoodList.Coal));

				InProcess.Do("wait 30");

				Assert.Equal(0, pan.FoodCount);
				Module cooker = Object.FindObjectsOfType<Module>().FirstOrDefault(m => m.Container == pan);
				Assert.True(cooker != null && cooker.Type == Module.Types.Cooker, "the pan is not back on a cooker");
			}
			finally
			{
				Restore();
			}
		}

		/// <summary>Both boards hold a patty, which no knife cuts: the bot clears one to cut its onions.</summary>
		[Fact]
		public void BotClearsABusyBoard()
		{
			try
			{
				GameController game = StartDuo(1);
				Station("Board1").Interact(Container.CreateEmpty("Котлета"));
				Station("Board2").Interact(Container.CreateEmpty("Котлета"));
				Assert.True(Deliveries(game, 40) > 0, "the bot delivered nothing");
			}
			finally
			{
				Restore();
			}
		}

		/// <summary>While no order is open the bot waits, then cooks the first one that comes.</summary>
		[Fact]
		public void BotWaitsForAnOrder()
		{
			try
			{
				GameController game = StartDuo(built: () => Object.FindObjectOfType<GameController>().LockByTutor(true));
				InProcess.Do("wait 3");
				Assert.Empty(game.Orders);
				game.LockByTutor(false);
				Assert.True(Deliveries(game, 40) > 0, "the bot delivered nothing");
			}
			finally
			{
				Restore();
			}
		}
	}
}
