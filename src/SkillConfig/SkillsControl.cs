using System.Collections.Generic;
using System.Linq;

namespace SkillConfig {
	/// <summary>
	/// A unit's skills and the queries on them. "Active" means a skill that may still run this
	/// battle (SkillBase.active). The timing hooks that run the skills live in another part.
	/// </summary>
	public partial class SkillsControl {
		public List<SkillBase> skill = new List<SkillBase>();

		public List<SkillBase> GetSkillId(string id) {
			return skill.FindAll(a => a.id == id);
		}
		public List<SkillBase> GetSkillIdActive(params string[] ids) {
			return skill.FindAll(a => a.active && ids.Contains(a.id));
		}
		public int GetSkillIdActiveCount(string id) {
			return skill.Count(a => a.active && a.id == id);
		}
		public int GetSkillNameActiveCount(string name) {
			return skill.Count(a => a.active && a.name == name);
		}
		/// <summary>
		/// The summed power and value of the active skills of id ({0, 0} if none).
		/// </summary>
		public List<int> GetSkillIdPowerValue(string id) {
			var act = GetSkillIdActive(id);
			return new List<int>() { act.Sum(a => a.power), act.Sum(a => a.value) };
		}
		/// <summary>
		/// 1 per STR_TAGAILMENT entry whose ailment is active, else 0 (3: H105 呪, 5: H107 封印).
		/// </summary>
		public List<int> GetAilment() {
			return DataSetDef.STR_TAGAILMENT.ConvertAll(id => GetSkillIdActiveCount(id) > 0 ? 1 : 0);
		}
		public bool CheckSkillId(string id) {
			return skill.Exists(a => a.id == id);
		}
		public bool CheckI005() {
			return GetSkillIdActiveCount("I005") > 0;
		}
		public bool CheckI030() {
			return GetSkillIdActiveCount("I030") > 0;
		}
		public List<SkillBase> GetPassiveSkill() {
			return skill.FindAll(a => a.active);
		}
		// Passives that work on the whole division (ENUM_PASSIVEDATASET_TYPE.師団).
		public List<SkillBase> GetLegionPassiveSkill() {
			return skill.FindAll(a => a.active && a.category == (int)DataSetDef.ENUM_PASSIVEDATASET_TYPE.師団);
		}
		public void Del(string id) {
			skill.RemoveAll(a => a.id == id);
		}
		public void SetExecActiveAll() {
			skill.ForEach(a => a.active = true);
		}
	}
}
