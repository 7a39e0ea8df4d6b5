namespace Data {
	/// <summary>
	/// Loads the food and level lists; later calls do nothing.
	/// </summary>
	public static class Initializer {
		public static void Init() {
			FoodList.Init();
			LevelInfoList.Init();
		}
	}
}
