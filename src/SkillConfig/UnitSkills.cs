using System.Collections.Generic;
using DataSet;

namespace SkillConfig {
	/// <summary>A unit's skills (skills) and how they are given from the passive master.</summary>
	public class UnitSkills {
		public SkillsControl skills = new SkillsControl();

		public SkillBase AddSkillsId(string id) {
			return AddSkillsId(id, new int[0]);
		}
		public SkillBase AddSkillsId(string id, int power) {
			return AddSkillsId(id, new int[] { power });
		}
		/// <summary>
		/// Gives skill id with values {power, value, caster's place, caster's side, count} (missing
		/// ones from the master; count 0 lasts). The same id again keeps the higher power and takes
		/// the new count.
		/// </summary>
		public SkillBase AddSkillsId(string id, int[] values) {
			var m = UserDataSet.passiveDataSet.Find(a => a.id == id) ?? new PassiveDataSet { id = id };
			var sb = skills.skill.Find(a => a.id == id && DataSetDef.STR_TAGAILMENT.Contains(id));
			if (sb == null) {
				sb = new SkillBase { id = id, name = m.name, timing = m.timing, hierarchy = m.hierarchy, type = m.skillType, category = m.type, power = m.power, value = m.value };
				skills.skill.Add(sb);
			} else if (values.Length > 0 && values[0] < sb.power) {
				values[0] = sb.power;
			}
			if (values.Length > 0) sb.power = values[0];
			if (values.Length > 1) sb.value = values[1];
			if (values.Length > 4) sb.count = values[4];
			sb.active = true;
			return sb;
		}
	}
}
