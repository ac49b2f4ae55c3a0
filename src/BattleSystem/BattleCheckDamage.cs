/*
 * Sets up a one-against-one test battle and measures a single player attack. CreateDivisionData
 * replaces the saved player and enemy divisions with one-unit divisions. CheckDamageCalc resets
 * battle units, builds initiative, keeps only player entries and runs the first one through
 * SkillBattleUnitProc. It returns the damage recorded on the first enemy unit and 1 or 0 for
 * whether the first player unit has a critical boost, or -1 in both slots when calc is null.
 */
using DataSet;

using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using BattleSystem;
using CoreSystem;
using static UserDataSet;

using Text = UnityEngine.UI.Text;

namespace BattleSystem
{
	public class BattleCheckDamage : MonoBehaviour
	{
		[SerializeField] public BattleCalc calc;
		[SerializeField] public BattleExec exec;

        /// <summary>
        /// Passed by ref into SkillBattleUnitProc and kept between calls.
        /// </summary>
        List<DataSet.DivisionData> backDiv = DataSetDef.SetInitialize<DataSet.DivisionData>(2);

        public List<int> CheckDamageCalc()
		{
			var result = DataSetDef.SetInitialize<int> (2, -1);
			var flg = false;

			if (!calc.IsNull ()) {
                exec.InitBattleUnit ();
                calc.GetInitiative ();
				RemoveInitiativeEnemy ();
				calc.initiativeListNo++;
                calc.SkillBattleUnitProc (calc.initiativeList [0], ref backDiv, ref flg, false);

				result [0] = calc.BTL_Enemy [0].unit [0].work.BattleDamages;
				result [1] = calc.BTL_Player [0].unit [0].work.criticalDamageUP > 0 ? 1 : 0;
			}
			return result;
		}

		void RemoveInitiativeEnemy()
		{
			// Only side-0 entries stay, so initiativeList[0] becomes the first player unit in
			// order.
			calc.initiativeList.RemoveAll (a => a.side != 0);
		}

		/// <summary>
		/// Player units get level and HP set before the division is built. Enemy units come from
		/// CreateEnemyUnits, using the player unit id at the same index, and then get their HP.
		/// </summary>
		public void CreateDivisionData(int pIndex, int plvl, int pHPPer, int eIndex, int elvl, int eHPPer)
		{
			CreateDivisionData (0, pIndex, plvl, pHPPer);
			CreateDivisionData (1, eIndex, elvl, eHPPer);
			// Both fields end up referring to the same one-element list holding 0.
			Save.gameData.battleData.player = Save.gameData.battleData.enemy = new List<int> (){ 0 };
		}
		/// <summary>
		/// Does nothing when unitIndex is NONINDEX or below, or past the end of the list. Otherwise
		/// it sets growth to MAX_LEVELDATA_RANK, experience from lvl and HP from hpPer, then
		/// recomputes status.
		/// </summary>
		void SetUnitData(int dom, int unitIndex, int lvl, int hpPer)
		{
			List<DataSet.UnitData> udList = dom == 0 ? Save.unitData.player : Save.unitData.enemy;
			if (unitIndex > DataSetDef.NONINDEX && unitIndex < udList.Count) {
				var ud = udList [unitIndex];
				ud.levelData.SetGrowthExp (DataSetDef.MAX_LEVELDATA_RANK);
				ud.levelData.SetExp (lvl);
				ud.hp.SetMaxPer (hpPer);
				ud.CalcStatus ();
				ud.EnemyDivision = dom != 0;
			}
		}
		public void CreateDivisionData(int dom, int unitIndex, int lvl, int hpPer)
		{
			if (dom == 0) {
				SetUnitData (dom, unitIndex, lvl, hpPer);
			}
			var dd = new DataSet.DivisionData ();
			var uq = new List<string> (){
				"ダメージテスト自軍",
				"ダメージテスト敵軍"
			};
			dd.divs [0] = unitIndex;
			dd.force = 0;
			dd.leader = 0;
			dd.index = 0;
			if (dom == 0) {
				dd.dominion = 0;
				dd.unique = uq[0];
				// The saved player division list is cleared, so the test division becomes its only
				// entry.
				Save.divisions.player.Clear ();
				Save.divisions.player.Add (dd);
			} else {
				dd.dominion = 1;
				dd.unique = uq[1];
				Save.enemyDivisions = new LDDivisionDataSet ();
				Save.enemyDivisions.Add (new DivisionDataSet ());
				Save.enemyDivisions [0].divs [0].id = Save.unitData.GetPlayer (unitIndex).id;
				Save.enemyDivisions [0].divs [0].level = lvl;

				Save.divisions.enemy.Clear ();
				Save.divisions.enemy.Add (dd);
				Save.divisions.CreateEnemyUnits (dd, 0);
				Save.unitData.enemy [dd.divs [0]].hp.SetMaxPer (hpPer);
			}
		}

		// Use this for initialization
		void Start () {

		}

	}
}
