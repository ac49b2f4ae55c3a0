namespace CoreSystem
{
	/// <summary>The adventure side of the game's state.</summary>
	public class GameDataSaveSet
	{
		public static readonly GameDataSaveSet Instance = new GameDataSaveSet();
		public AdvDataControlUser advDataControlUser = new AdvDataControlUser();
	}

	/// <summary>RecollectionMode is on while a scene is replayed from the recollection gallery.</summary>
	public class AdvDataControlUser
	{
		public bool RecollectionMode;
	}
}
