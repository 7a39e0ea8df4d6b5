using System.Linq;
using Data;
using Game.Objects;
using Xunit;
using Action = Data.FoodInfo.RecipeInfo.ActionType;

namespace Tests
{
	/// <summary>
	/// The combining rules (Container.Interact and Put) and cooking (CookerModule, BoardModule) on
	/// the live kitchen of Level2. A holder is what a cook carries food in.
	/// </summary>
	[Collection("engine")]
	public class KitchenTests
	{
		public KitchenTests() => InProcess.Load("Level2");

		static Module Station(string name) => UnityEngine.Object.FindObjectsOfType<Module>().First(m => m.name == name);
		static Container Holder(string food) => Container.CreateEmpty(food);
		static Container TakePlate() => Station("Plates").Interact(null);
		static string Names(Container c) => string.Join(",", c.Foods.Select(f => f.FoodInfo.Name.Name));

		[Fact]
		public void PlatesTakeOnlyWhatMakesADish()
		{
			Container plate = TakePlate();
			Container raw = Holder("Салат");
			plate.Interact(raw);
			Assert.Equal("", Names(plate));
			Assert.Equal("Салат", Names(raw));
			Container chopped = Holder("Салат порезанный");
			plate.Interact(chopped);
			Assert.Equal("Салат порезанный", Names(plate));
			Assert.Equal(0, chopped.FoodCount);
			// full: a plate holds one food, even one that would combine
			Assert.False(plate.Put(Food.Create("Помидор порезанный")));
			plate.Interact(Holder("Помидор порезанный"));
			Assert.Equal("Салат с помидором", Names(plate));

			// a cook brings an empty plate to food on a board, then a plate to the other half
			Container plate2 = TakePlate();
			Holder("Помидор").Interact(plate2);
			Assert.Equal("", Names(plate2));
			Holder("Помидор порезанный").Interact(plate2);
			Assert.Equal("Помидор порезанный", Names(plate2));
			Container lettuce = Holder("Салат порезанный");
			lettuce.Interact(plate2);
			Assert.Equal("Салат с помидором", Names(plate2));
			Assert.Equal(0, lettuce.FoodCount);

			// an empty plate takes no more foods than it holds
			Container plate3 = TakePlate();
			Container pair = Holder("Салат порезанный");
			pair.Foods.Add(Food.Create("Помидор порезанный"));
			plate3.Interact(pair);
			Assert.Equal(0, plate3.FoodCount);
			Assert.Equal(2, pair.FoodCount);

			// a finished no-action dish goes onto a plate too
			plate3.Interact(Holder("Салат с помидором"));
			Assert.Equal("Салат с помидором", Names(plate3));
		}

		[Fact]
		public void SaucepanTakesOnlyTheOnionsOfTheSoup()
		{
			Container pan = Station("Cooker1").Interact(null);
			Container lettuce = Holder("Салат порезанный");
			pan.Interact(lettuce);
			Assert.Equal(0, pan.FoodCount);
			Assert.Equal(1, lettuce.FoodCount);
			pan.Interact(Holder("Лук порезанный"));
			pan.Interact(Holder("Лук порезанный"));
			Assert.False(pan.Put(Food.Create("Салат порезанный")));
			// the pan brought to an onion on a board
			Holder("Лук порезанный").Interact(pan);
			Assert.Equal("Лук порезанный,Лук порезанный,Лук порезанный", Names(pan));
			Container fourth = Holder("Лук порезанный");
			pan.Interact(fourth);
			Assert.Equal(3, pan.FoodCount);
			Assert.Equal(1, fourth.FoodCount);
		}

		[Fact]
		public void CookedFoodMovesOutOnlyWhenDone()
		{
			// two boiled onions are no soup; a third, not boiled yet, leaves the pan unfinished
			Container pan = Station("Cooker1").Interact(null);
			pan.Put(Food.Create("Лук порезанный"));
			pan.Put(Food.Create("Лук порезанный"));
			pan.Use(6, Action.Boil);
			Container plate = TakePlate();
			plate.Interact(pan);
			Assert.Equal(0, plate.FoodCount);
			pan.Put(Food.Create("Лук порезанный"));
			plate.Interact(pan);
			Assert.Equal(0, plate.FoodCount);
			pan.Use(3, Action.Boil);
			Container fryingpan = Station("Cooker3").Interact(null);
			fryingpan.Interact(pan);
			Assert.Equal(0, fryingpan.FoodCount);
			plate.Interact(pan);
			Assert.Equal("Суп луковый", Names(plate));
			Assert.Equal(0, pan.FoodCount);

			// the other way: a cook brings an empty plate (or frying pan) to the pan
			Container pan2 = Station("Cooker2").Interact(null);
			for (int i = 0; i < 3; i++)
				pan2.Put(Food.Create("Лук порезанный"));
			Container plate2 = TakePlate();
			pan2.Interact(plate2);
			Assert.Equal(0, plate2.FoodCount);
			pan2.Use(9, Action.Boil);
			pan2.Interact(fryingpan);
			Assert.Equal(0, fryingpan.FoodCount);
			pan2.Interact(plate2);
			Assert.Equal("Суп луковый", Names(plate2));

			// the burger: the fried patty goes to the bun, both ways
			fryingpan.Interact(Holder("Котлета"));
			fryingpan.Use(5, Action.Fry);
			Container bun = Holder("Булка для бургера");
			fryingpan.Interact(bun);
			Assert.Equal("Бургер", Names(bun));
			Assert.Equal(0, fryingpan.FoodCount);
			fryingpan.Interact(Holder("Котлета"));
			fryingpan.Use(5, Action.Fry);
			Container bun2 = Holder("Булка для бургера");
			bun2.Interact(fryingpan);
			Assert.Equal("Бургер", Names(bun2));
		}

		[Fact]
		public void StationsCutBoilAndBurn()
		{
			Module board = Station("Board1");
			board.Interact(Holder("Котлета"));
			Assert.False(board.Use(1));
			board = Station("Board2");
			board.Interact(Holder("Салат"));
			Assert.True(board.Use(1));
			Assert.True(board.Use(1.9f));
			Assert.Equal("Салат", Names(board.Container));
			Assert.True(board.Use(0.2f));
			Assert.Equal("Салат порезанный", Names(board.Container));
			Assert.False(board.Use(1));

			// three onions boil 3 s each; done, the pan burns after 10 s more
			Module cooker = Station("Cooker1");
			for (int i = 0; i < 3; i++)
				cooker.Interact(Holder("Лук порезанный"));
			Container pan = cooker.Container;
			InProcess.Do("wait 8");
			Assert.True(pan.Progress < 1);
			InProcess.Do("wait 1.5");
			Assert.Equal(1, pan.Progress);
			Assert.Same(FoodList.GetFood("Суп луковый"), FoodCombiner.Combine(pan.Foods, Action.Boil));
			InProcess.Do("wait 8.5");
			Assert.Equal(3, pan.FoodCount);
			InProcess.Do("wait 1.5");
			Assert.Equal("Уголь", Names(pan));
			Assert.Same(pan.transform, pan.Foods[0].transform.parent);
		}
	}
}
