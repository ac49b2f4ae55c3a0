using System;
using System.Collections.Generic;
using System.Linq;
using BattleSystem;
using DataSet;
using UnityEngine;
using static SkillConfig.SkillBase;

namespace SkillConfig {
	/// <summary>
	/// The skill engine's parts that call back into BattleCalc: the opening and continuing phases,
	/// the unit's normal attack and the tactics. BattleCalc is the component on the scene's object
	/// named DataSetDef.STR_BATTLECALC.
	/// </summary>
	public partial class SkillsControl {
		static BattleCalc Calc { get { return GameObject.Find(DataSetDef.STR_BATTLECALC).GetComponent<BattleCalc>(); } }

		// Opening (開幕, 開幕継続) and continuing (継続, ラウンド継続) phases: 0, 1, 2 run the skills of
		// type Passive0, 1, 2 into the work lists. Phase 0 starts the unit's damage tally, so the
		// damage and heal skills (Z: BattleCalc.SkillExecZ1, F001-F005: SkillHeeling on the own
		// division) act from phase 1 on, once every tally is started.
		void Phase(DivisionData dd, SkillType type, SkillTiming t1, SkillTiming t2) {
			Func<SkillBase, bool> pick = a => a.active && a.type == type && (a.timing == t1 || a.timing == t2);
			if (type == SkillType.Passive0) unit.work.BattleDamages = 0;
			Exec(unit.work, pick);
			if (type == SkillType.Passive0) return;
			var calc = Calc;
			foreach (var s in Own(pick)) {
				if (s.id.StartsWith("Z")) {
					calc.SkillExecZ1(dd, unit.location, s.timing, unit, s.id, s.name, s.power, false);
				} else if (string.CompareOrdinal(s.id, "F001") >= 0 && string.CompareOrdinal(s.id, "F005") <= 0) {
					dd.GetAliveUnitData().ForEach(a => calc.SkillHeeling(unit, a, s.power, s.name));
				}
			}
		}
		public void BattleStartSkillExecCalc0(DivisionData dd, List<DivisionData> dds, UnitData ud, List<UnitData> uds) { Phase(dd, SkillType.Passive0, SkillTiming.開幕, SkillTiming.開幕継続); }
		public void BattleStartSkillExecCalc1(DivisionData dd, List<DivisionData> dds) { Phase(dd, SkillType.Passive1, SkillTiming.開幕, SkillTiming.開幕継続); }
		public void BattleStartSkillExecCalc2(DivisionData dd, List<DivisionData> dds) { Phase(dd, SkillType.Passive2, SkillTiming.開幕, SkillTiming.開幕継続); }
		public void BattleRoundContinueSkillExecCalc0(DivisionData dd, List<DivisionData> dds) { Phase(dd, SkillType.Passive0, SkillTiming.継続, SkillTiming.ラウンド継続); }
		public void BattleRoundContinueSkillExecCalc1(DivisionData dd, List<DivisionData> dds) { Phase(dd, SkillType.Passive1, SkillTiming.継続, SkillTiming.ラウンド継続); }
		public void BattleRoundContinueSkillExecCalc2(DivisionData dd, List<DivisionData> dds, UnitData ud) { Phase(dd, SkillType.Passive2, SkillTiming.継続, SkillTiming.ラウンド継続); }

		/// <summary>
		/// The unit's normal attack on uTargets (the first is the one aimed at, the others are in
		/// its range), in dvTargets[0]. Its damage follows the formula the opening skill damage uses
		/// (BattleCalc.SkillExecZ1Proc), with the attacker's POW times its HP share in place of its HP: POW x HP / MAXHPBATTLE x
		/// clamp(100 + (POW - DEF) / 2, MIN_COEFF_START, MAX_COEFF_START) / 100, at least 1, so a
		/// unit at half its HP hits about half as hard. A critical (CheckCritical) adds
		/// its bonus percent, a parry (CheckParring) or an evade (CheckEvade) stops the hit, a block
		/// quarters it. The first defender, while it stands, strikes back the same way
		/// (CheckCounter). HP goes through the division (SubHP, the barrier first; its share goes
		/// to barrierAbsorption), the damage is kept in work.BattleDamages, a hit that does not
		/// kill may give ailments (SetAilmentBefore, SetAilmentAfter).
		/// Returns one action's tags as BattleControl.TestRoundRoutine shapes them: the versus
		/// panel, the attacker's ActionCode, UnitUpdateCode and DiviUpdateCode, each defender's
		/// ActionCode and UnitUpdateCode, then the defending division's DiviUpdateCode.
		/// </summary>
		public List<string> BattleUnitSkillExecCalc(DivisionData dd, List<DivisionData> dvTargets, UnitData ud, List<UnitData> uTargets) {
			var calc = Calc;
			var tdd = dvTargets[0];
			int ag = calc.battleDivision.IndexOf(dd), dg = calc.battleDivision.IndexOf(tdd);
			string attack = ud.unitDatas.attack[0];
			var vs = new VersusPanelCode { side = dd.DOMINIONS };
			vs.units.Add(Info(ud));
			vs.units.Add(Info(uTargets[0]));
			var defTags = new List<string>();
			int counter = -1;
			for (int i = 0; i < uTargets.Count; i++) {
				var tu = uTargets[i];
				Bind(calc, dd, ud, tdd, tu);
				bool back = i == 0 && calc.CheckCounter();
				int dmg = Damage(calc, ud, tu, attack);
				tu.work.BattleDamages = dmg;
				calc.barrierAbsorption[dg] += tdd.SubHP(tu.location, dmg, null);
				if (tu.DEATH) {
					Fall(tdd, tu);
				} else if (dmg > 0) {
					var ret = DataSetDef.SetInitialize(DataSetDef.STR_TAGAILMENT.Count, "");
					calc.SetAilmentBefore(ret, 0, ud, tu, tdd, i, ref ud.work.PanelAtt, ref tu.work.PanelDef);
					calc.SetAilmentAfter(ret, 0, ud, tu, tdd, i, ref ud.work.PanelAtt, ref tu.work.PanelDef);
					ret.FindAll(a => a != "" && !tu.work.PanelDef.Contains(a)).ForEach(a => tu.work.PanelDef.Add(a));
					if (back) {
						Bind(calc, tdd, tu, dd, ud);
						counter = Damage(calc, tu, ud, tu.unitDatas.attack[0]);
						calc.barrierAbsorption[ag] += dd.SubHP(ud.location, counter, null);
						if (ud.DEATH) Fall(dd, ud);
					}
				}
				defTags.Add(Action(1, tdd, dg, tu, dmg > 0 ? "Hit" : "normal", dmg, new List<int>(), uTargets.Count > 1, ud).Encode());
				defTags.Add(Update(tdd, dg, tu).Encode());
			}
			var tags = new List<string> { vs.Encode() };
			tags.Add(Action(0, dd, ag, ud, counter > 0 ? "Hit" : null, counter, uTargets.ConvertAll(a => a.location), uTargets.Count > 1, ud).Encode());
			tags.Add(Update(dd, ag, ud).Encode());
			tags.Add(Divi(dd, ag, new List<int> { ud.location }, ud.location, new List<int>()).Encode());
			tags.AddRange(defTags);
			tags.Add(Divi(tdd, dg, uTargets.ConvertAll(a => a.location), -1, uTargets.ConvertAll(a => a.location)).Encode());
			return tags;
		}
		static void Bind(BattleCalc calc, DivisionData dd, UnitData ud, DivisionData tdd, UnitData tu) {
			calc.adi = dd; calc.att = ud; calc.attDiv = calc.battleDivision.IndexOf(dd); calc.attIdx = ud.location;
			calc.ddi = tdd; calc.def = tu; calc.defDiv = calc.battleDivision.IndexOf(tdd); calc.defIdx = tu.location;
		}
		static int Damage(BattleCalc calc, UnitData a, UnitData d, string name) {
			int coeff = Math.Min(DataSetDef.MAX_COEFF_START, Math.Max(DataSetDef.MIN_COEFF_START, 100 + (a.POW - d.DEF) / 2));
			int dmg = Math.Max(1, a.POW * a.HP / Math.Max(1, a.MAXHPBATTLE) * coeff / 100);
			if (calc.CheckCritical()) dmg = dmg * (100 + a.work.criticalDamageUP) / 100;
			if (calc.CheckParring() | calc.CheckEvade(name, 0)) return 0;
			if (d.BTL_CheckBlock(a.skills.skills.GetSkillIdActiveCount("I027"), 0)) {
				dmg /= 4;
				if (!d.work.PanelDef.Contains("J012")) d.work.PanelDef.Add("J012");
			}
			return dmg;
		}
		// A fallen unit: counted in the army's results (3 the player's losses, 2 the enemies').
		static void Fall(DivisionData dd, UnitData ud) {
			ud.work.Death = true;
			ud.ranking.death++;
			UserDataSet.Save.forceData.resultNow[dd.DOMINIONS == 0 ? 3 : 2]++;
		}
		static List<int> Status(UnitData ud) { return new List<int> { ud.POW, ud.DEF, ud.SPD, ud.WIS }; }
		static VersusPanelCode.VsUnitInfo Info(UnitData ud) {
			return new VersusPanelCode.VsUnitInfo { job = ud.unitDatas.job, hp = new List<int> { ud.HP, ud.MAXHPBATTLE }, status = Status(ud), unique = ud.unique };
		}
		static ActionCode Action(int type, DivisionData dd, int g, UnitData ud, string mode, int value, List<int> target, bool range, UnitData att) {
			return new ActionCode {
				type = type, locate = dd.DOMINIONS * DataSetDef.DIVISIONDATASET_DIVS + ud.location, division = g, num = g * DataSetDef.DIVISIONDATASET_DIVS + ud.location, image = ud.unitDatas.image1[0],
				mode = mode, value = mode == "Hit" ? value.ToString() : "", target = target, range = range,
				particle = att.unitDatas.effects[0], sound = att.unitDatas.effects[1],
				panels = new PanelsCode { att = new List<string>(ud.work.PanelAtt), def = new List<string>(ud.work.PanelDef), env = new List<string>(ud.work.PanelEnv) },
				script = new List<string> { ud.unique, type == 0 ? ud.unitDatas.attack[0] : "", "" }, life = "", hp = new List<int> { ud.HP, ud.MAXHPBATTLE },
			};
		}
		static UnitUpdateCode Update(DivisionData dd, int g, UnitData ud) {
			return new UnitUpdateCode { num = g * DataSetDef.DIVISIONDATASET_DIVS + ud.location, locate = dd.DOMINIONS * DataSetDef.DIVISIONDATASET_DIVS + ud.location, division = g, hp = new List<int> { ud.HP, ud.MAXHPBATTLE }, status = Status(ud), life = ud.DEATH ? "Death" : "" };
		}
		static DiviUpdateCode Divi(DivisionData dd, int g, List<int> locate, int att, List<int> def) {
			var code = new DiviUpdateCode { division = g, locate = locate, att = att, def = def };
			var u = dd.GetUnitData();
			code.status = new List<int> { u.Sum(a => a.POW), u.Sum(a => a.DEF), u.Sum(a => a.SPD), u.Sum(a => a.WIS) };
			foreach (var a in u) {
				code.hp[a.location] = new DiviUpdateCode.HP { loc = a.location, now = a.HP, max = a.MAXHPBATTLE };
				code.life[a.location] = a.DEATH ? "Death" : "";
			}
			return code;
		}

		/// <summary>
		/// The division's tactic (its master's effects), run by this copy of the tactic's user on
		/// defs[0] (the division aimed at): TCS000 damage (GetTacticsDamage) and TCS010 recovery
		/// (GetTacticsRecovery) on the units of the effect's target, TCS020-040 TacticsSpecials,
		/// TCS050 force to the own division, TCS051 force taken from the target, TCS052 both,
		/// TCS060-069 TacticsAilment, TCS090-101 TacticsStatus. Damage starts from a clean tally
		/// on every division. Returns "陣営" for a side-wide effect and what the callbacks return.
		/// </summary>
		List<string> Tactics(DivisionData dd, List<DivisionData> defs, SkillTiming timing) {
			var calc = Calc;
			calc.battleDivision.ForEach(a => a.BattleDamagesInit());
			var data = UserDataSet.tacticsDataSet.Find(a => a.id == dd.tactics.id);
			var own = dd.PLAYER ? calc.BTL_Player : calc.BTL_Enemy;
			var opp = dd.PLAYER ? calc.BTL_Enemy : calc.BTL_Player;
			int loc = calc.GetDivisionLocation(dd);
			var tags = new List<string>();
			foreach (var e in data.effect) {
				int n = int.Parse(e.id.Substring(3, 3));
				if (e.target.EndsWith("陣営")) tags.Add("陣営");
				if (n == 0 || n == 10) {
					foreach (var t in dd.SetSelectTarget(own, opp, e.target, loc, unit.location, opp.IndexOf(defs[0]), defs[0].GetTargetDEFHP(defs[0].leader), timing)) {
						var tus = t.GetTargetUnitData(own, opp, out DivisionData tdd);
						calc.targetDivision.Add(calc.battleDivision.IndexOf(tdd));
						tus.ForEach(tu => tu.work.BattleDamages += n == 0 ? calc.GetTacticsDamage(unit, tdd, tu, e.attribute, e.power) : -calc.GetTacticsRecovery(unit, tdd, tu, e.attribute, e.power));
					}
				} else if (n >= 20 && n <= 40) {
					calc.TacticsSpecials(dd, unit, e.id, e.name, e.power, e.target, loc, timing);
				} else if (n >= 50 && n <= 52) {
					if (n != 51) dd.work.divTacticsForce += e.power;
					if (n != 50) defs[0].work.divTacticsForce -= e.power;
				} else if (n >= 60 && n < 70) {
					tags.Add(calc.TacticsAilment(dd, unit, e.id, e.name, e.power, e.target, unit.location, timing));
				} else if (n >= 90 && n <= 101) {
					calc.TacticsStatus(dd, e.id, e.power);
				}
			}
			return tags;
		}
		public List<string> BattleRoundStartSkillExecCalc(DivisionData dd, List<DivisionData> defs) { return Tactics(dd, defs, SkillTiming.ラウンド); }
		public List<string> BattleRoundEndSkillExecCalc(DivisionData dd, List<DivisionData> defs) { return Tactics(dd, defs, SkillTiming.継続); }
		public List<string> BattleRoundChargedSkillExecCalc(DivisionData dd, List<DivisionData> defs) { return Tactics(dd, defs, SkillTiming.ラウンド); }
	}
}
