using System;

namespace Data {
	/// <summary>
	/// One level: its scene, its time in seconds, the scores that give one, two and three stars,
	/// and the orders it draws from.
	/// </summary>
	[Serializable]
	public class LevelInfo {
		[Serializable]
		public class OrderInfo {
			public FoodName Food;
			public int Reward;
			/// <summary>
			/// Seconds the order waits before it fails.
			/// </summary>
			public float Time;
		}

		public string SceneName;
		public float Time;
		public int[] Scores;
		public OrderInfo[] Orders;
	}
}
