using System.Collections.Generic;
using static DataSetDef;

namespace DataSet {
	/// <summary>
	/// Battle work of one unit or one division (both hold one). A CalcXXXX list is what the active
	/// skills of id XXXX add up to this round, read at [0] (power) and [1] (value); a _2 list is
	/// the stacked result BattleCalc makes of it. The CHECK_ flags are set by the skill engine.
	/// </summary>
	public class BattleSkillWork {
		public List<int> CalcC001, CalcC001_2, CalcC003, CalcC003_2;
		public List<int> CalcD001, CalcD002, CalcD003, CalcD004;
		public List<int> CalcE001, CalcE002, CalcE003, CalcE004, CalcE005, CalcE006, CalcE007, CalcE008;
		public List<int> CalcE001_2, CalcE002_2, CalcE003_2, CalcE004_2, CalcE005_2, CalcE006_2, CalcE007_2, CalcE008_2;
		public List<int> CalcF006, CalcG001, CalcG002, CalcG003, CalcG004, CalcG005, CalcG006;
		public List<int> CalcH003, CalcH004, CalcH005, CalcH006, CalcH007, CalcH008, CalcH014, CalcH015, CalcH052;
		public List<int> CalcH103, CalcH104, CalcH114, CalcH115;
		public List<int> CalcI005, CalcI013_, CalcI018, CalcI022;
		public List<int> CalcJ014, CalcJ017, CalcJ021, CalcJ022, CalcJ022_2, CalcJ027, CalcJ027_2, CalcJ028, CalcJ034;
		public List<int> CalcL050, CalcL1L, CalcL1_, CalcM1L, CalcM1_, CalcN1L, CalcN1_;
		public List<int> CalcO001, CalcO002, CalcO003, CalcO003_2, CalcO004, CalcP001, CalcP002, CalcR003, CalcR005;
		// Pairs per status (ENUM_STATUS order), per rarity (R004) and per STR_SPECIAL entry (KSpecial).
		public List<int> CalcHStatus, CalcL03Status, CalcL04Status, CalcM03Status, CalcN03Status, CalcR004, CalcKSpecial;
		// Tactics stat changes of a division, in the order POW, DEF, SPD, WIS, HP.
		public List<int> divTacticsStatusAdd, divTacticsStatusSub;
		public List<string> PanelAtt, PanelDef, PanelEnv;

		public int BattleDamages, Absorption, Recoverys, Resuscitation, initiative, criticalDamageUP;
		public int enableTacticsSkill, shiftCount, divTacticsForce;
		public string divTacticsD001, divTacticsD002, divTacticsD003, useTactics;
		public bool Death, Revive, IsBlock, ailment, cure, buff, debuff, flg_M055;
		public bool CHECK_H104_1, CHECK_H104_2, CHECK_H105, CHECK_H106, CHECK_H106_1, CHECK_H106_2;
		public bool CHECK_H107, CHECK_H108, CHECK_H114, CHECK_H115, CHECK_J030, CHECK_M048;

		/// <summary>
		/// CalcI013_ clamped in place to MIN/MAX_BATTLESKILLWORK_I013: both names are one list.
		/// </summary>
		public List<int> CalcI013 {
			get { return CompListInt(CalcI013_, 1, MIN_BATTLESKILLWORK_I013, MAX_BATTLESKILLWORK_I013); }
		}

		public BattleSkillWork() {
			Init();
		}

		static List<int> L(int cnt = 2) {
			return SetInitialize(cnt, 0);
		}
		static void Zero(params List<int>[] lists) {
			foreach (var l in lists) {
				SetList2Val(l, l.Count, 0, ENUM_SETPOWVAL.代入, 0);
			}
		}

		/// <summary>
		/// Resets everything for a new battle, except shiftCount: BackUpDivLeaderPop still undoes
		/// the placement shift after the battle's last ClearBTLWork, and clears it itself.
		/// </summary>
		public void Init() {
			CalcC001 = L(); CalcC001_2 = L(); CalcC003 = L(); CalcC003_2 = L();
			CalcD001 = L(); CalcD002 = L(); CalcD003 = L(); CalcD004 = L();
			CalcE001 = L(); CalcE002 = L(); CalcE003 = L(); CalcE004 = L(); CalcE005 = L(); CalcE006 = L(); CalcE007 = L(); CalcE008 = L();
			CalcE001_2 = L(); CalcE002_2 = L(); CalcE003_2 = L(); CalcE004_2 = L(); CalcE005_2 = L(); CalcE006_2 = L(); CalcE007_2 = L(); CalcE008_2 = L();
			CalcF006 = L(); CalcG001 = L(); CalcG002 = L(); CalcG003 = L(); CalcG004 = L(); CalcG005 = L(); CalcG006 = L();
			CalcH003 = L(); CalcH004 = L(); CalcH005 = L(); CalcH006 = L(); CalcH007 = L(); CalcH008 = L(); CalcH014 = L(); CalcH015 = L(); CalcH052 = L();
			CalcH103 = L(); CalcH104 = L(); CalcH114 = L(); CalcH115 = L();
			CalcI005 = L(); CalcI013_ = L(); CalcI018 = L(); CalcI022 = L();
			CalcJ014 = L(); CalcJ017 = L(); CalcJ021 = L(); CalcJ022 = L(); CalcJ022_2 = L(); CalcJ027 = L(); CalcJ027_2 = L(); CalcJ028 = L(); CalcJ034 = L();
			CalcL050 = L(); CalcL1L = L(); CalcL1_ = L(); CalcM1L = L(); CalcM1_ = L(); CalcN1L = L(); CalcN1_ = L();
			CalcO001 = L(); CalcO002 = L(); CalcO003 = L(); CalcO003_2 = L(); CalcO004 = L(); CalcP001 = L(); CalcP002 = L(); CalcR003 = L(); CalcR005 = L();
			int status = STR_STATUS.Count * 2;
			CalcHStatus = L(status); CalcL03Status = L(status); CalcL04Status = L(status); CalcM03Status = L(status); CalcN03Status = L(status);
			CalcR004 = L(COUNT_BATTLESKILLWORK_R004);
			CalcKSpecial = L(STR_SPECIAL.Count * 2);
			divTacticsStatusAdd = L(BATTLESKILLWORK_DIVTACTICSSTATUS);
			divTacticsStatusSub = L(BATTLESKILLWORK_DIVTACTICSSTATUS);
			PanelAtt = new List<string>(); PanelDef = new List<string>(); PanelEnv = new List<string>();
			BattleDamages = Absorption = Recoverys = Resuscitation = initiative = criticalDamageUP = 0;
			enableTacticsSkill = (int)ENUM_ENABLETACTICSSKILL.未使用;
			useTactics = NULL;
			InitTacticsFieldStatus();
			Death = Revive = IsBlock = ailment = cure = buff = debuff = flg_M055 = false;
			CHECK_H104_1 = CHECK_H104_2 = CHECK_H105 = CHECK_H106 = CHECK_H106_1 = CHECK_H106_2 = false;
			CHECK_H107 = CHECK_H108 = CHECK_H114 = CHECK_H115 = CHECK_J030 = CHECK_M048 = false;
		}

		// H104 計略: the skill is removed, so its sum and flags go with it.
		public void ClearH104() {
			Zero(CalcH104);
			CHECK_H104_1 = CHECK_H104_2 = false;
		}
		public void ClearI005() {
			Zero(CalcI005);
		}
		public void ClearI013() {
			Zero(CalcI013_);
		}
		public void ClearI018I022() {
			Zero(CalcI018, CalcI022);
		}
		public void ClearO() {
			Zero(CalcO001, CalcO002, CalcO003, CalcO003_2, CalcO004);
		}
		public void InitG001005() {
			Zero(CalcG001, CalcG002, CalcG003, CalcG004, CalcG005);
		}
		/// <summary>
		/// Readies the tactics fields for the tactic's follow-up without dropping what it has just
		/// set (the force change and D00x are applied after this call).
		/// </summary>
		public void InitTacticsField() {
			divTacticsStatusAdd = SetList(divTacticsStatusAdd, BATTLESKILLWORK_DIVTACTICSSTATUS, 0);
			divTacticsStatusSub = SetList(divTacticsStatusSub, BATTLESKILLWORK_DIVTACTICSSTATUS, 0);
			divTacticsD001 = divTacticsD001 ?? NULL; divTacticsD002 = divTacticsD002 ?? NULL; divTacticsD003 = divTacticsD003 ?? NULL;
		}
		/// <summary>
		/// Clears the force change and the D001-D003 panels of a tactic once they are applied.
		/// </summary>
		public void InitTacticsFieldStatus() {
			divTacticsForce = 0;
			divTacticsD001 = divTacticsD002 = divTacticsD003 = NULL;
		}

		/// <summary>
		/// Applies pow and val to the pair of one status (ENUM_STATUS order).
		/// </summary>
		public void CalcStatusPowVal(List<int> lst, ENUM_STATUS status, ENUM_SETPOWVAL sw, int pow, int val) {
			SetList2Val(lst, 2, (int)status * 2, sw, pow, val);
		}
		/// <summary>
		/// Adds pow and val to the pair of every STR_SPECIAL entry that str names, e.g. "竜死".
		/// </summary>
		public void SetSpecialPowVal(List<int> lst, string str, int pow, int val) {
			for (int i = 0; i < STR_SPECIAL.Count; i++) {
				if (str.Contains(STR_SPECIAL[i])) {
					SetList2Val(lst, 2, i * 2, ENUM_SETPOWVAL.加算, pow, val);
				}
			}
		}
	}
}
