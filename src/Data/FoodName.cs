using System;

namespace Data {
	/// <summary>
	/// A food's name. Two FoodNames are equal when their Name is, so they work as dictionary keys;
	/// a string converts to one implicitly and back with a cast.
	/// </summary>
	[Serializable]
	public class FoodName {
		public string Name;

		public static implicit operator FoodName(string name) {
			return name == null ? null : new FoodName { Name = name };
		}

		public static explicit operator string(FoodName foodName) {
			return foodName == null ? null : foodName.Name;
		}

		public override bool Equals(object obj) {
			FoodName other = obj as FoodName;
			return other != null && other.Name == Name;
		}

		public override int GetHashCode() {
			return Name == null ? 0 : Name.GetHashCode();
		}

		public override string ToString() {
			return Name;
		}
	}
}
