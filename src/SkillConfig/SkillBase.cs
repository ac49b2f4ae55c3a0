namespace SkillConfig {
	/// <summary>
	/// One skill of a unit: its master record's id, name, timing, hierarchy, type and category
	/// (ENUM_PASSIVEDATASET_TYPE), and its battle state: power, value, count (rounds or uses left)
	/// and whether it may still run (active).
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

		public string id;
		public string name;
		public SkillTiming timing;
		public SkillHierarchy hierarchy;
		public SkillType type;
		public int category;
		public int power;
		public int value;
		public int count;
		public bool active = true;

		public void SetCount(int cnt) {
			count = cnt;
		}
		// Used up for this battle: SetExecActiveAll makes it runnable again.
		public void LockExecActive() {
			active = false;
		}
	}
}
