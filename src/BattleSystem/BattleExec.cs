using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CoreSystem;
using DataSet;

namespace BattleSystem {
	/// <summary>
	/// The battle's tag maker: it sets a battle up and turns BattleCalc's state into the tags
	/// BattleView plays. Every method returns a new list, because BattleControl clears what it is
	/// handed.
	/// </summary>
	public class BattleExec : MonoBehaviour {
		[SerializeField] BattleCalc calc;
		[SerializeField] BattleControl ctrl;

		List<string> tacticsDisplay = new List<string>();
		List<string> tacticsSound = new List<string>();

		GameData gamedata { get { return UserDataSet.Save.gameData; } }
		List<DivisionData> battleDivision { get { return calc.battleDivision; } }

		/// <summary>
		/// Sets the battle up (divisions, placement, status, field, movement, targets, tactics,
		/// rounds) and returns the opening tags: the stage, the field, and per division its units'
		/// sprites and status, then its plate (an empty plate for an empty place).
		/// </summary>
		public List<string> InitBattleUnit() {
			calc.SetBattleData();
			calc.ProcSkillQ();
			calc.InitStatusDivisionAll();
			calc.CalcField();
			calc.InitLegionAllTimingSkillExecCalc();
			calc.CalcMovement();
			calc.CreateTargetList(calc.BTL_Player, calc.BTL_Enemy);
			calc.SetPlayerTactics();
			calc.SetEnemyTactics();
			calc.InitTactics();
			gamedata.battleCount = gamedata.battleRound;

			var tags = new List<string> { "stage" };
			tags.AddRange(SetFieldTag(null));
			for( int d = 0 ; d < battleDivision.Count ; d++ ) {
				var dd = battleDivision[d];
				if( !dd.ENABLE ) {
					tags.Add(new DiviPlateCode { legion = d, dominion = d < 3 ? 0 : 1, name = "", tactical = "" }.Encode());
					continue;
				}
				for( int u = 0 ; u < dd.unit.Count ; u++ ) {
					if( !dd.CheckUnit(u) ) { continue; }
					var ud = dd.unit[u];
					tags.Add(new UnitSpriteCode {
						num = d * 6 + u, dominion = dd.DOMINIONS, scenery = BattleCalc.GetUnitImage(ud.unitDatas.image1[0], "bf"),
						icon = BattleCalc.GetUnitImage(ud.unitDatas.image1[0], "ic"), name = ud.unique, job = ud.unitDatas.job,
						hp = new List<int> { ud.HP, ud.MAXHPBATTLE }, status = Status(ud), divine = new List<int> { Divine(ud, 0), Divine(ud, 1) },
						leader = dd.leader == u,
					}.Encode());
				}
				tags.Add(Plate(d));
			}
			return tags;
		}

		static List<int> Status(UnitData ud) { return new List<int> { ud.POW, ud.DEF, ud.SPD, ud.WIS }; }
		static int Divine(UnitData ud, int i) { return ud.divine.Count > i ? ud.divine[i] : -1; }

		string Plate(int d) {
			var dd = battleDivision[d];
			var tactic = UserDataSet.tacticsDataSet.Find(a => a.id == dd.tactics.id);
			return new DiviPlateCode {
				legion = d, dominion = dd.DOMINIONS, name = dd.unique,
				tactical = tactic == null ? "" : tactic.name, level = tactic == null ? 0 : tactic.USELEVEL,
			}.Encode();
		}

		/// <summary>The plates of every division in the battle (after a tactic is used or cleared).</summary>
		public List<string> CreateDivisionPlate() {
			var tags = new List<string>();
			for( int d = 0 ; d < battleDivision.Count ; d++ ) { if( battleDivision[d].ENABLE ) { tags.Add(Plate(d)); } }
			return tags;
		}

		/// <summary>
		/// The field panel: rounds, time, the force ratio, barriers, walls and the barrier damage
		/// of the last action, and each division's stance and force. Divisions outside divs (all
		/// when null) keep their icon and force as shown.
		/// </summary>
		public List<string> SetFieldTag(List<int> divs) {
			var f = new FieldDatacode {
				round = new List<int> { gamedata.battleCount, gamedata.battleRound },
				week = gamedata.weekTime.week, time = gamedata.weekTime.Day ? 0 : 1,
				ratio = (float)UserDataSet.Save.divisions.GetDifference(calc.BTL_Player, calc.BTL_Enemy),
				barrier = new List<int> { calc.divisionField[0].barrier, calc.divisionField[1].barrier },
				wall = new List<int> { calc.divisionField[0].wall, calc.divisionField[1].wall },
				barrierDamage = new List<int>(calc.barrierAbsorption),
				division = new List<FieldDivisionCode>(),
				panelLists = calc.panelLists.Select(a => new List<string>(a)).ToArray(),
			};
			for( int d = 0 ; d < battleDivision.Count ; d++ ) {
				var dd = battleDivision[d];
				bool shown = dd.ENABLE && (divs == null || divs.Contains(d));
				f.division.Add(new FieldDivisionCode {
					num = d, icon = shown ? dd.unit[dd.leader].unitDatas.image1[0] : "",
					policy = dd.ENABLE ? dd.policy : -1, alignment = dd.ENABLE ? dd.alignment : -1,
					force = shown ? dd.force : -1, correction = shown ? dd.work.CalcO001[0] - dd.work.CalcO001[1] : 0,
				});
			}
			return new List<string> { f.Encode() };
		}

		UnitUpdateCode UnitTag(int d, UnitData ud, bool cutin, bool heal = true) {
			return new UnitUpdateCode {
				num = d * 6 + ud.location, locate = (d < 3 ? 0 : 6) + ud.location, division = d,
				hp = new List<int> { ud.HP, ud.MAXHPBATTLE }, status = Status(ud), life = ud.DEATH ? "Death" : "", cutin = cutin,
				recovery = heal && Healed(ud) ? new List<int> { ud.HP, ud.MAXHPBATTLE } : new List<int>(),
			};
		}

		/// <summary>The unit's last effect healed it (a negative damage) or revived it.</summary>
		static bool Healed(UnitData ud) { return ud.work.BattleDamages < 0 || ud.work.Recoverys > 0; }

		DiviUpdateCode DiviTag(int d, List<int> def, bool cutin, bool heal = true) {
			var dd = battleDivision[d];
			var code = new DiviUpdateCode { division = d, locate = def, def = def, cutin = cutin };
			for( int u = 0 ; u < dd.unit.Count ; u++ ) {
				if( !dd.CheckUnit(u) ) { continue; }
				var ud = dd.unit[u];
				code.hp[u] = new DiviUpdateCode.HP { loc = u, now = ud.HP, max = ud.MAXHPBATTLE };
				code.life[u] = ud.DEATH ? "Death" : "";
				if( heal && Healed(ud) ) { code.recovery.Add(new DiviUpdateCode.HP { loc = u, now = ud.HP, max = ud.MAXHPBATTLE }); }
				var st = Status(ud);
				for( int i = 0 ; i < 4 ; i++ ) { code.status[i] += st[i]; }
			}
			return code;
		}

		/// <summary>One unit's status and its division's, at battle division d.</summary>
		public List<string> TagUpdate(int d, UnitData ud, bool cutin) {
			return new List<string> { UnitTag(d, ud, cutin).Encode(), DiviTag(d, new List<int> { ud.location }, cutin).Encode() };
		}

		/// <summary>The status of every unit of the divisions and of the divisions themselves (also of a wiped-out one); heal: a heal shows as a recovery.</summary>
		public List<string> TagDefensAll(List<DivisionData> divisions, bool cutin, bool heal = true) {
			var tags = new List<string>();
			foreach( var dd in divisions ) {
				int d = battleDivision.IndexOf(dd);
				if( d < 0 || dd.CheckUnit() == 0 ) { continue; }
				for( int u = 0 ; u < dd.unit.Count ; u++ ) { if( dd.CheckUnit(u) ) { tags.Add(UnitTag(d, dd.unit[u], cutin, heal).Encode()); } }
				tags.Add(DiviTag(d, new List<int>(), cutin, heal).Encode());
			}
			return tags;
		}

		/// <summary>Every division's status, at the end of a round (a heal already shown is not shown again).</summary>
		public List<string> TagMake(bool cutin) {
			return TagDefensAll(battleDivision.Distinct().ToList(), cutin, false);
		}

		/// <summary>Each side's assist cut-in: the assist unit of each of its divisions.</summary>
		public List<string> CreateAssistcutin() {
			var tags = new List<string>();
			for( int side = 0 ; side < 2 ; side++ ) {
				var code = new AssistCutinCode { side = side };
				for( int d = side * 3 ; d < side * 3 + 3 ; d++ ) {
					var dd = battleDivision[d];
					if( !dd.ENABLE || !dd.ALIVEASSISTUNIT ) { continue; }
					var ud = dd.unit[dd.assistUnitPosition[0]];
					if( ud.unitDatas.assist.Count == 0 || ud.unitDatas.assist[0].name.IsEmpty() ) { continue; }
					code.unit.Add(ud.location);
					code.image.Add(ud.unitDatas.image1[0]);
					code.voice.Add("");
					code.text.Add(ud.unitDatas.assist[0].name);
				}
				if( code.unit.Count > 0 ) { tags.Add(code.Encode()); }
			}
			return tags;
		}

		/// <summary>
		/// The opening or continuing effects' result on one pair of divisions (player and enemy
		/// at the same place, one pair per pass of the phase): each unit that lost or regained HP
		/// and the two divisions' status. Nothing when the pair was untouched.
		/// </summary>
		public List<string> TagEndSkillIgnition() {
			int k = ctrl.procPhaseLoopCount;
			var tags = new List<string>();
			var pair = new List<int> { k, k + 3 };
			foreach( int d in pair ) {
				var dd = battleDivision[d];
				if( dd.CheckUnit() == 0 ) { continue; }
				var hit = new List<int>();
				for( int u = 0 ; u < dd.unit.Count ; u++ ) {
					if( !dd.CheckUnit(u) || (dd.unit[u].work.BattleDamages == 0 && dd.unit[u].work.Recoverys == 0) ) { continue; }
					var ud = dd.unit[u];
					hit.Add(u);
					tags.Add(new ActionCode {
						type = 1, locate = (d < 3 ? 0 : 6) + u, division = d, num = d * 6 + u, image = ud.unitDatas.image1[0],
						mode = ud.work.BattleDamages > 0 ? "Hit" : "normal", value = ud.work.BattleDamages > 0 ? ud.work.BattleDamages.ToString() : "", target = new List<int>(), hp = new List<int> { ud.HP, ud.MAXHPBATTLE },
						life = ud.work.Recoverys > 0 ? "Recovery" : "", dawn = true,
					}.Encode());
					tags.Add(UnitTag(d, ud, false).Encode());
				}
				if( hit.Count > 0 ) { tags.Add(DiviTag(d, hit, false).Encode()); }
			}
			if( tags.Count == 0 ) { return tags; }
			tags.Insert(0, "modal");
			tags.AddRange(SetFieldTag(pair));
			tags.Add("restore");
			return tags;
		}

		/// <summary>The talk before the battle: the division's event script.</summary>
		public List<string> PreScriptEvent(int script) {
			return new List<string> { "talk " + script };
		}

		/// <summary>The talk after the battle, for a win or a loss.</summary>
		public List<string> PostScriptEvent(int script, bool win) {
			return new List<string> { "talk " + script + (win ? " win" : " lose") };
		}

		/// <summary>An encounter shows its panel each round instead of the fight.</summary>
		public string CreateEncountScript() {
			return "encount";
		}

		/// <summary>The effect files of the tactic just used, shown with the next effects tag.</summary>
		public void SetTacticsEffects(List<string> display, List<string> sound) {
			tacticsDisplay = new List<string>(display);
			tacticsSound = new List<string>(sound);
		}

		public void ResetTacticsEffects() {
			tacticsDisplay = new List<string>();
			tacticsSound = new List<string>();
		}

		/// <summary>Each side's running tactic effects; show: a tactic fired, play its effects.</summary>
		public string CreateTacticsEffectTag(List<Dictionary<string, int>> panel, bool show) {
			var code = new TacticsEffectCode { show = show, display = tacticsDisplay, sound = tacticsSound };
			foreach( var p in panel ) { code.panel.Add(new Dictionary<string, int>(p)); }
			return code.Encode();
		}

		/// <summary>The result screen; a won battle (-1, -2) draws its drops.</summary>
		public List<string> CreateResultTag(ref ResultCode resultCode) {
			resultCode = new ResultCode();
			if( gamedata.battleData.result == -1 || gamedata.battleData.result == -2 ) {
				calc.CreateDropItems(ref resultCode.material, ref resultCode.equip, ref resultCode.trehun, ref resultCode.rate);
			}
			return new List<string> { resultCode.Encode() };
		}

		/// <summary>The battle's row of the final results.</summary>
		public string FinalBattleTag(ResultCode resultCode) {
			var code = new FinalResultBattleCode {
				side = gamedata.battleData.attacker == 0 ? 0 : 1, index = gamedata.countBattle + 1,
				field = UserDataSet.geographDataSet[gamedata.battleData.battleField].name,
				invader = (gamedata.battleData.attacker == 0 ? calc.BTL_Player : calc.BTL_Enemy)[0].unique,
				result = gamedata.battleData.result,
				players = calc.BTL_Player.Where(a => a.CheckUnit() != 0).Select(a => new FinalResultBattleCode.Divisions()).ToList(),
				enemys = calc.BTL_Enemy.Where(a => a.CheckUnit() != 0).Select(a => new FinalResultBattleCode.Divisions()).ToList(),
			};
			return code.Encode();
		}
	}

	/// <summary>The tactics effects panel's tag: each side's effects and whether a tactic fired.</summary>
	public class TacticsEffectCode : TagCode {
		public bool show;
		public List<Dictionary<string, int>> panel = new List<Dictionary<string, int>>();
		public List<string> display = new List<string>();
		public List<string> sound = new List<string>();
	}
}
