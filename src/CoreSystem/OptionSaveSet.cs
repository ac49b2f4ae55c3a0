namespace CoreSystem {
	/// <summary>The player's options.</summary>
	public static class OptionSaveSet {
		public static OptionSaveData Save = new OptionSaveData();
	}

	public class OptionSaveData {
		public DefaultOptionData defaultOption = new DefaultOptionData();
		public BattleOptionData battleOption = new BattleOptionData();
	}

	public class DefaultOptionData {
		public bool optionDialog = true;	// ask before a retreat or a skipped battle
	}

	public class BattleOptionData {
		public bool particle = true;		// show the battle's particle effects
	}
}
