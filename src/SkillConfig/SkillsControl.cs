using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DataSet;
using static SkillConfig.SkillBase;

namespace SkillConfig {
	/// <summary>
	/// A unit's skills and the queries on them. "Active" means a skill that may still run this
	/// battle (SkillBase.active). The timing hooks that run the skills follow.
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

		// The skill engine's timing hooks: each applies the owner's active skills of its timing to
		// the work list named after the skill id (CalcXXXX, or CalcXXXX_ for a clamped one): [0]
		// the summed power, [1] the summed value, and sets the CHECK_XXXX flags from the skills
		// present. Skills of the division kind (師団) are applied by DivisionData.AssistSkillExecCalc.
		// The opening and continuing phases, the attack and the tactics, which call back into
		// BattleCalc, are in SkillsControl.Battle.cs.

		/// <summary>The unit these skills belong to.</summary>
		public UnitData unit { get; set; }

		static FieldInfo CalcList(string id) {
			var f = typeof(BattleSkillWork).GetField("Calc" + id) ?? typeof(BattleSkillWork).GetField("Calc" + id + "_");
			return f != null && f.FieldType == typeof(List<int>) ? f : null;
		}
		/// <summary>Sets each id's list to the sum (or the highest) of the active skills' power and value.</summary>
		public static void Exec(BattleSkillWork w, List<SkillBase> src, bool max = false) {
			foreach (var g in src.Where(a => a.active).GroupBy(a => a.id)) {
				var f = CalcList(g.Key);
				if (f == null) continue;
				var l = (List<int>)f.GetValue(w);
				l[0] = max ? g.Max(a => a.power) : g.Sum(a => a.power);
				l[1] = max ? g.Max(a => a.value) : g.Sum(a => a.value);
			}
		}
		/// <summary>Zeroes the lists of these skill ids.</summary>
		public static void Clear(BattleSkillWork w, IEnumerable<string> ids) {
			foreach (var f in ids.Select(CalcList).Where(a => a != null)) {
				var l = (List<int>)f.GetValue(w);
				for (int i = 0; i < l.Count; i++) l[i] = 0;
			}
		}
		/// <summary>CHECK_XXXX(_n) is true while a skill XXXX is active.</summary>
		void Flags(BattleSkillWork w) {
			foreach (var f in typeof(BattleSkillWork).GetFields().Where(a => a.Name.StartsWith("CHECK_"))) {
				f.SetValue(w, GetSkillIdActiveCount(f.Name.Substring(6, 4)) > 0);
			}
		}
		List<SkillBase> Own(Func<SkillBase, bool> pick) {
			return skill.FindAll(a => a.category != (int)DataSetDef.ENUM_PASSIVEDATASET_TYPE.師団 && pick(a));
		}
		void Exec(BattleSkillWork w, Func<SkillBase, bool> pick) {
			Exec(w, Own(pick));
			Flags(w);
		}
		public void ExecTiming(BattleSkillWork w, SkillTiming timing) {
			Exec(w, a => a.timing == timing);
		}
		public void BattleInitSkillExecCalc(UnitData ud) { ExecTiming(ud.work, SkillTiming.計算); }
		public void BattleInitSkillExecCalc2(UnitData ud) { ExecTiming(ud.work, SkillTiming.計算); }
		/// <summary>One skill id, whatever its timing, on the owner (sum or highest).</summary>
		public void BattleSkillExecCalc(string id, DivisionData dd, List<DivisionData> dds, UnitData ud, List<UnitData> uds) { Exec(unit.work, GetSkillIdActive(id)); }
		public void BattleSkillExecCalcMax(string id, DivisionData dd, List<DivisionData> dds, UnitData ud, List<UnitData> uds) { Exec(unit.work, GetSkillIdActive(id), true); }
		/// <summary>J021 リカバリ of the fallen owner, used up for the round.</summary>
		public void BattleJ021ExecCalc(DivisionData dd, DivisionData dd2, UnitData ud, List<UnitData> uds) { Use("J021", ud); }
		/// <summary>J022 リバイブ of a unit of the fallen one's division, used up for the round.</summary>
		public void BattleJ022ExecCalc(DivisionData dd, UnitData ud) { Use("J022", ud); }
		void Use(string id, UnitData ud) {
			var act = GetSkillIdActive(id);
			Exec(ud.work, act);
			act.ForEach(a => a.LockExecActive());
		}
		/// <summary>O001 raises the facing division's tactics cost, O002 lowers the own; O003/O004 cut tactics damage on the owner.</summary>
		public void BattleO001004SkillExecCalc(DivisionData dd, DivisionData opp) {
			opp.work.CalcO001[0] += GetSkillIdPowerValue("O001")[0];
			dd.work.CalcO002[0] += GetSkillIdPowerValue("O002")[0];
			Exec(unit.work, GetSkillIdActive("O003", "O004"));
		}
	}
}
