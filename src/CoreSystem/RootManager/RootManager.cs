namespace CoreSystem.RootManager {
	/// <summary>The game's root: isStart is true once it has started, so a scene opened from it
	/// returns to the map.</summary>
	public class RootManager {
		public static bool isStart;
	}
}
