namespace SkillConfig {
	/// <summary>
	/// One skill of a unit. The members that the skill engine runs come with the battle.
	/// </summary>
	public class SkillBase {
		// Count given to an ailment that lasts until it is removed.
		public static int MAXCOUNT = 999;

		public enum SkillTiming {
			開幕, 開幕継続, ラウンド, ラウンド継続, 継続, 計算, オール
		}
		public enum SkillType {
			Passive0, Passive1, Passive2
		}
		public enum SkillHierarchy {
			Passive1, Passive2
		}
	}
}
