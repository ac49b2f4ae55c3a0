/*
 * Decides how a battle ends and what follows it: it checks whether either side is wiped out,
 * converts between global unit indexes and division/slot pairs, records the result code and
 * mission counters, charges unit pay against force resources, and rolls drops. CreateDropItems
 * drives the drop path. It picks the player division with the highest CalcR003[0] and rolls one
 * item per enemy division that still has units. It then adds medallion, ingot and food rolls and
 * passes the collected materials to AutoSale. The drop helpers raise item max counts in itemDC as
 * a side effect, and FoolsLie compares the two sides and writes the lock result into targetH101,
 * powerH101 and tacticsEffectPanel.
 */
using DataSet;
using SkillConfig;

using System;
using System.Collections.Generic;
using System.Linq;
using DOUBLE = CalcConvert.DOUBLE;

using UnityEngine;
using UnityEngine.UI;

using BattleSystem;
using CoreSystem;
using static UserDataSet;

using Text = UnityEngine.UI.Text;

namespace BattleSystem
{
	public partial class BattleCalc : MonoBehaviour
	{
		#region property
		/// <summary>
		/// A side counts as alive if at least one of its non-null divisions still has living units,
		/// and the method returns true as soon as either side fails that test. A side with no
		/// non-null divisions gives an empty list, so Contains(false) is false and the result is
		/// true: an empty side reads as wiped out.
		/// </summary>
		public bool CheckAllDeath()
		{
			var aft = new List<bool>();
		    var eft = new List<bool>();
		    for (var i = 0; i < DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE; i++)
		    {
		        if (!battleDivision[i].IsNull())
		        {
		            var DataList = battleDivision[i].GetAliveUnitData();
		            aft.Add(DataList.Count == 0);
		        }
		    }
		    for (var i = DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY; i < DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT; i++)
		    {
		        if (!battleDivision[i].IsNull())
		        {
		            var DataList = battleDivision[i].GetAliveUnitData();
		            eft.Add(DataList.Count == 0);
		        }
		    }

			return eft.Contains(false)&&aft.Contains(false) ? false : true;
		}

		/// <summary>
		/// Returns [division, slot] for a global unit index, using integer division and remainder
		/// by DIVISIONDATASET_DIVS: u = 2*DIVISIONDATASET_DIVS + 1 gives [2, 1]. With localDiv the
		/// division is folded into 0..BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE-1.
		/// </summary>
		public List<int> ConvertLocalLocation(int u, bool localDiv = false)
		{
			var localLocation = new List<int> {-1, -1};
			localLocation[0] = u/DataSetDef.DIVISIONDATASET_DIVS;
			localLocation[1] = u-localLocation[0]*DataSetDef.DIVISIONDATASET_DIVS;
			if (localDiv) {
				localLocation[0] %= DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE;
			}

			return localLocation;
		}
		/// <summary>
		/// Inverse of ConvertLocalLocation without localDiv: division 2, slot 1 gives
		/// 2*DIVISIONDATASET_DIVS + 1 again.
		/// </summary>
		public int ConvertGlobalLocation(int d, int u)
		{
			return (DataSetDef.DIVISIONDATASET_DIVS*d)+u;
		}
		/// <summary>
		/// Returns [player, enemy] counts of non-null battleDivision slots. Indices below
		/// BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE count for the player and indices above
		/// MAX_BATTLECALC_BATTLEDIVISION_PLAYER count for the enemy. It does not look at whether
		/// the units are alive.
		/// </summary>
		public List<int> GetLegionCount()
		{
			var viewCount = DataSetDef.SetInitialize (2, 0);
			for (var i = 0; i < DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT; i++) {
				if (i < DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE && battleDivision [i] != null) {
					viewCount [0]++;
				}
				if (i > DataSetDef.MAX_BATTLECALC_BATTLEDIVISION_PLAYER && battleDivision [i] != null) {
					viewCount [1]++;
				}
			}
			return viewCount;
		}

		#endregion
		#region mono
		// Use this for initialization
		void Start () {
			battleStartFlg = true;
		}
		#endregion

		#region log

		public void RewardSkill()
		{
			for (var i = 0; i < BTL_Player.Count; i++) {
				BTL_Player [i].SkillBattlePay ();
			}
		}
		/// <summary>
		/// Stores a result code in gamedata.battleData.result and returns it: -3 for skip勝利, 3 for
		/// 撤退, otherwise a code chosen from divisions.GetDifference(BTL_Player, BTL_Enemy). In that
		/// last branch the negative codes bump missionBattleDatas[1] and the positive codes bump
		/// missionBattleDatas[2], each after EnemyDefeatCount.
		/// </summary>
		public int CheckResult(DataSetDef.ENUM_RESULT res)
		{
			switch (res) {
			// Calls HP0All on each enemy division but counts no defeats and touches no mission
			// counter.
			case DataSetDef.ENUM_RESULT.skip勝利:
				gamedata.battleData.result = -3;
				for (var i = 0; i < BTL_Enemy.Count; i++) {
					BTL_Enemy [i].HP0All ();
				}
				break;
			case DataSetDef.ENUM_RESULT.撤退:
				gamedata.battleData.result = 3;
				EnemyDefeatCount ();
				gamedata.missionBattleDatas [2]++;
				break;
			default:
				double difRate = divisions.GetDifference (BTL_Player, BTL_Enemy);

				// Thresholds on difRate: 1 or more gives -1, 0.5 up to 1 gives -2, exactly 0 gives
				// 1, and anything else gives 2. For example 0.3 and -0.2 both give 2; only the
				// negative one also runs HP1All on the enemy divisions.
				if (difRate >= 1) {
					gamedata.battleData.result = -1;
					EnemyDefeatCount ();
					gamedata.missionBattleDatas [1]++;
				} else if (difRate >= 0.5) {
					gamedata.battleData.result = -2;
					EnemyDefeatCount ();
					gamedata.missionBattleDatas [1]++;
				} else if (difRate == 0) {
					gamedata.battleData.result = 1;
					EnemyDefeatCount ();
					gamedata.missionBattleDatas [2]++;
				} else {
					gamedata.battleData.result = 2;
					EnemyDefeatCount ();
					gamedata.missionBattleDatas [2]++;
					if (difRate < 0) {
						for (var i = 0; i < BTL_Enemy.Count; i++) {
							BTL_Enemy [i].HP1All ();
						}
					}
				}
				break;
			}
			// Each call appends a pair, battleData.enemy[0] followed by the result code, so
			// resultBattle grows by two entries per call.
			gamedata.resultBattle.Add(gamedata.battleData.enemy[0]);
			gamedata.resultBattle.Add(gamedata.battleData.result);
			return gamedata.battleData.result;
		}
		/// <summary>
		/// Adds one to missionBattleDatas[0] for each enemy division whose DEATHALL is set.
		/// </summary>
		void EnemyDefeatCount()
		{
			for (var i = 0; i < BTL_Enemy.Count; i++) {
				if (BTL_Enemy [i].DEATHALL) {
					gamedata.missionBattleDatas [0]++;
				}
			}
		}
		#endregion

		#region medalPay
		/// <summary>
		/// Rarity-0 medals are taken whether or not their open flag is set, while
		/// CheckMedallionList keeps only open ones.
		/// </summary>
		public List<ItemData> CheckMedallionList0()
		{
			return itemDC.FindAll (a => a.equipType.id == (int)DataSetDef.ENUM_EQUIPTYPE_ID.メダル && a.rare == 0);
		}

		/// <summary>
		/// For each rarity whose REM_MEDALLION_LISTRATE entry is not negative, rolls once using
		/// half of battleDivision[0]'s CalcR003[0] added to that rate. A hit adds every open medal
		/// of that rarity, so the list can hold many ids. Example: CalcR003[0] 40 and rate 10 give
		/// 30, which passes when Rand100() is below 30; a total of 100 or more passes without a
		/// roll.
		/// </summary>
		public List<ItemData> CheckMedallionList()
		{
			var mList = new List<ItemData> ();
			for (var i = 0; i < DataSetDef.ITEM_RARE_COUNT; i++) {
				if (DataSetDef.REM_MEDALLION_LISTRATE [i] > -1) {
					var dropRate = (battleDivision [0].work.CalcR003 [0] / 2) + DataSetDef.REM_MEDALLION_LISTRATE [i];
					if (dropRate >= 100 || dropRate > DataSetDef.Rand100 ()) {
						// FindAll runs at once, so the lambda sees the current value of i.
						mList.AddRange (itemDC.FindAll (a => a.equipType.id == (int)DataSetDef.ENUM_EQUIPTYPE_ID.メダル && a.rare == i && a.open));
					}
				}
			}
			return mList;
		}
		/// <summary>
		/// メダル支払いシステム
		/// </summary>
		/// <returns></returns>
		public List<string> CheckMedallion()
		{
			// count is the number of rarity-0 medals. It is one when the Sqrt of (difficulty + 1)
			// * 2.5 reaches a random value drawn between MIN_MEDALLION_RATE and
			// MAX_MEDALLION_RATE, plus one in event battles, so it ranges from 0 to 2.
			int count = ((((DOUBLE)((gamedata.difficulty + 1) * 2.5)).Sqrt >= UnityEngine.Random.Range (DataSetDef.MIN_MEDALLION_RATE, DataSetDef.MAX_MEDALLION_RATE)) ? 1 : 0) + (gamedata.eventBattle ? 1 : 0);
			var areaLvl = (DOUBLE)(gamedata.difficulty + gamedata.difficulty2);
			// medalCount is how many 50% draws from the wider medal list happen: the top treasure
			// hunter's CalcR003[0] / 100 plus the truncated Sqrt of difficulty + difficulty2.
			var medalCount = (TopTreasurehunterSelection ().work.CalcR003 [0] / 100) + ((int)areaLvl.Sqrt);
			var resultList = new List<string> ();
			var rmList = CheckMedallionList0();

			// The int Random.Range excludes its upper bound, so the index stays inside rmList;
			// draws can repeat an id.
			if (rmList.Count > 0) {
				for (var i = 0; i < count; i++) {
					resultList.Add (rmList [UnityEngine.Random.Range (0, rmList.Count)].id);
				}
			}

			rmList = CheckMedallionList ();
			if (rmList.Count > 0) {
				for (var i = 0; i < medalCount; i++) {
					if (DataSetDef.Rand100 () < 50)
						resultList.Add (rmList [UnityEngine.Random.Range (0, rmList.Count)].id);
				}
			}

			// Each returned id raises that item's max once per occurrence, directly in
			// itemDC.DicId rather than through ItemOpenAdd. Ids missing from DicId are still
			// returned.
			foreach (var id in resultList) {
				if (itemDC.DicId.ContainsKey (id)) {
					itemDC.DicId [id].max++;
				}
			}
			return resultList;
		}
		#endregion

		#region cuLvl
		public string MakeIngot(int rareNo)
		{
			var itemDrop = new ItemDrop ();
			return itemDrop.MakeIngotID (rareNo);
		}
		/// <summary>
		/// For each player division and rarity j, rolls CalcR004[j] times against
		/// REM_CRUSHMONEY_RATE[j], and every hit yields one ingot of rarity j + 1. Example:
		/// CalcR004[0] = 3 with a rate of 40 gives three rolls, each passing when Rand100() is
		/// below 40, and each pass gives a rarity-1 ingot.
		/// </summary>
		public List<string> CheckCrushMoney()
		{
			var cmList = DataSetDef.SetInitialize<int> (DataSetDef.ITEM_RARE_COUNT, 0);
			var reList = new List<string> ();
			for (var i = 0; i < BTL_Player.Count; i++) {
				for (var j = 0; j < DataSetDef.ITEM_RARE_COUNT; j++) {
					for (var k = 0; k < BTL_Player [i].work.CalcR004 [j]; k++) {
						if (DataSetDef.REM_CRUSHMONEY_RATE [j] > DataSetDef.Rand100 ()) {
							cmList [j]++;
						}
					}
				}

			}
			for (var i = 0; i < DataSetDef.ITEM_RARE_COUNT; i++) {
				for (var j = 0; j < cmList [i]; j++)
					reList.Add (MakeIngot (i + 1));
			}
			ItemOpenAdd (reList);
			return reList;
		}
		/// <summary>
		/// Each call sums a quarter of the equipType-13 prices in saleIngot, from zero. The halved
		/// sum is then added to resource 3.
		/// </summary>
		public void AutoSale(List<string> retlst)
		{
			saleIngot = 0;
			foreach (var id in retlst) {
				if (itemDC.DicId.ContainsKey (id)) {
					if (itemDC.DicId [id].equipType.id == 13)
						saleIngot += (int)(itemDC.DicId [id].price / 4f);
				}
			}
			// Truncation happens per item and again here: two items priced 10 give 2 + 2 = 4, then
			// 2 is added to resource 3. saleIngot keeps this last amount after the call.
			saleIngot = (int)(saleIngot / 2f);
			force.resource [3].now += saleIngot;
		}
		#endregion
		#region payment
		public List<int> TotalPayment()
		{
			return TotalPayment (BTL_Player);
		}
		/// <summary>
		/// Each division's five-slot PaymentProc result is folded into retdat through SetList2List
		/// with the 加算 mode. PaymentProc charges resources as it runs, so calling this twice
		/// charges twice.
		/// </summary>
		public List<int> TotalPayment(List<DataSet.DivisionData> divisions)
		{
			var retdat = new List<int> (){ 0, 0, 0, 0, 0};
			for (var i = 0; i < divisions.Count; i++) {
				retdat = DataSetDef.SetList2List (retdat, PaymentProc (divisions [i]), DataSetDef.ENUM_SETPOWVAL.加算);
			}

			return retdat;
		}
		/// <summary>
		/// Slots 0 to 3 of the result hold what was paid from each resource, and slot 4 is set to 1
		/// when some unit went unpaid. Divisions whose CheckUnit() is not above 0 charge nothing.
		/// </summary>
		List<int> PaymentProc(DataSet.DivisionData dd)
		{
			var retdat = new List<int> (){ 0, 0, 0, 0, 0};
			if (dd.CheckUnit () > 0) {
				// Runs before the loop, ahead of every Payment call that reads
				// dd.work.CalcR005[0].
				dd.SkillR005ExecCalc ();
				for (var k = 0; k < dd.divs.Count; k++) {
					if (dd.CheckUnit (k)) {
						var ud = dd.unit [k];
						var cost = ud.Payment (dd.work.CalcR005 [0]);
						// A unit whose pay is below 0 is skipped. Otherwise its own resource pays
						// first and resource 3 is the fallback: cost 50 with 30 in its resource
						// and 100 in resource 3 takes 50 from resource 3 and adds 50 to retdat[3].
						if (ud.pay > -1) {
							if (force.resource [ud.pay].now >= cost) {
								force.resource [ud.pay].now -= cost;
								retdat [ud.pay] += cost;
							} else if (force.resource [3].now >= cost) {
								force.resource [3].now -= cost;
								retdat [3] += cost;
							} else {
								// When neither resource covers the cost nothing is charged; the
								// unit loses 15 loyalty and ForcedReject is called.
								ud.loyalty -= 15;
								ud.ForcedReject ();
								retdat [4] = 1; // 給料未払い
							}
						}
					}
				}
			}
			return retdat;
		}

		#endregion
		#region treasurehunter
		/// <summary>
		/// Returns the player division that has units and the strictly highest CalcR003[0]; on a
		/// tie the earlier division stays. If no division beats the value in a fresh DivisionData,
		/// that fresh object is returned, so callers never receive null.
		/// </summary>
		DataSet.DivisionData TopTreasurehunterSelection()
		{
			var dd = new DataSet.DivisionData ();
			for (var i = 0; i < BTL_Player.Count; i++) {
				if (BTL_Player [i].CheckUnit () > 0 && BTL_Player [i].work.CalcR003 [0] > dd.work.CalcR003 [0]) {
					dd = BTL_Player [i];
				}
			}

			return dd;
		}
		#endregion

		#region dropItem
		/// <summary>
		/// Fills the caller's lists and values. trehun gets the chosen division's CalcR003[0], rate
		/// is passed through to GetDrop, and each drop goes to equip when GetDrop sets flg,
		/// otherwise to material.
		/// </summary>
		public void CreateDropItems(ref List<string> material, ref List<string> equip, ref int trehun, ref List<int> rate)
		{
			var itemDrop = new ItemDrop ();
			var dd = TopTreasurehunterSelection ();
			trehun = dd.work.CalcR003 [0];

			for (var i = 0; i < BTL_Enemy.Count; i++) {
				// Enemy divisions whose CheckUnit() is 0 drop nothing and trigger none of the
				// extra rolls.
				if (BTL_Enemy [i].CheckUnit () != 0) {
					var flg = false;
					var item = itemDrop.GetDrop (dd, BTL_Enemy [i], ref rate, ref flg);
					ItemOpenAdd (new List<string> { item });

					if (flg) {
						equip.Add (item);
					} else {
						material.Add (item);
					}
					// These rolls run once per surviving enemy division, not once per battle.
					// AutoSale then sells the whole material list once.
					material.AddRange(CheckMedallion ());
					material.AddRange(CheckCrushMoney ());
					material.AddRange(CheckFoodStuff2 (BTL_Enemy [i]));
					material.AddRange(CheckFoodStuff1 ());
				}
			}
			// AutoSale sees everything in material, including entries the caller placed there
			// earlier; equip is not passed to it.
			AutoSale (material);

		}
		#endregion

		#region 愚者の嘘
		/// <summary>
		/// Calls SetExecActiveAll on every division and skips the rest when any division passes
		/// CheckJ024, leaving targetH101, powerH101 and the panels as they were. Otherwise the side
		/// whose best GetH001()[1] is lower gets LockExecActiveBase with the difference on each of
		/// its divisions.
		/// </summary>
		public void FoolsLie()
		{
			var player = new List<int> ();
			var enemy = new List<int> ();
			flgJ024 = false;
			for (var i = 0; i < battleDivision.Count; i++) {
				battleDivision [i].SetExecActiveAll ();
				if (battleDivision [i].CheckJ024 ())
					flgJ024 = true;
			}

			if (!flgJ024) {
				// Reads BTL_Player and BTL_Enemy by index up to
				// BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE, so both lists need at least that many
				// entries.
				for (var i = 0; i < DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE; i++) {
					var data = BTL_Player [i].GetH001 ();
					player.Add (data [1]);
				}
				int ph001 = player.Max ();

				for (var i = 0; i < DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE; i++) {
					var data = BTL_Enemy [i].GetH001 ();
					enemy.Add (data [1]);
				}
				int eh001 = enemy.Max ();

				// Example: a player best of 7 and an enemy best of 4 give targetH101 1, powerH101
				// 3, panel 1 holding 3 under the marker, and no marker entry in panel 0.
				if (ph001 > eh001) {
					targetH101 = 1;
					powerH101 = ph001 - eh001;
					for (var i = 0; i < BTL_Enemy.Count; i++) {
						BTL_Enemy [i].LockExecActiveBase (powerH101);
					}
					if (!tacticsEffectPanel[1].ContainsKey ("愚")) {
						tacticsEffectPanel[1].Add ("愚", powerH101);
					} else {
						tacticsEffectPanel[1]["愚"] = powerH101;
					}
					tacticsEffectPanel[0].Remove ("愚");
				} else if (ph001 < eh001 && !flgJ024) {
					targetH101 = 0;
					powerH101 = eh001 - ph001;
					for (var i = 0; i < BTL_Player.Count; i++) {
						BTL_Player [i].LockExecActiveBase (powerH101);
					}
					if (!tacticsEffectPanel[0].ContainsKey ("愚")) {
						tacticsEffectPanel[0].Add ("愚", powerH101);
					} else {
						tacticsEffectPanel[0]["愚"] = powerH101;
					}
					tacticsEffectPanel[1].Remove ("愚");
				} else {
					// Equal bests clear the effect from both sides' panels.
					targetH101 = -1;
					powerH101 = 0;
					tacticsEffectPanel[0].Remove ("愚");
					tacticsEffectPanel[1].Remove ("愚");
				}
			}
		}
		#endregion
		#region scream
		/// <summary>
		/// Checks each tribe marker in turn, and later matches overwrite earlier ones, so a tribe
		/// containing both the first and the last marker gets scream01. With no marker, snd stays
		/// as it was set.
		/// </summary>
		public string SetScream(DataSet.UnitData ud)
		{
			string snd = "";
			if (ud.tribe.IndexOf ("蟲") != -1)
				snd = "se/SE1001_scream06";
			if (ud.tribe.IndexOf ("竜") != -1)
				snd = "se/SE1001_scream05";
			if (ud.tribe.IndexOf ("獣") != -1)
				snd = "se/SE1001_scream04";
			if (ud.tribe.IndexOf ("器") != -1)
				snd = "se/SE1001_scream03";
			if (ud.tribe.IndexOf ("男") != -1)
				snd = "se/SE1001_scream02";
			if (ud.tribe.IndexOf ("女") != -1)
				snd = "se/SE1001_scream01";
			return snd;
		}
		#endregion

		/// <summary>
		/// Returns false and changes nothing when the division has no tactics or an empty tactics
		/// id; otherwise it clears the tactics data and returns true.
		/// </summary>
		public bool TacticsSkillClear(DataSet.DivisionData dd)
		{
			if (dd.tactics.IsNull () || dd.tactics.id == "") {
				return false;
			}
			dd.ClearTacticsData ();
			return true;
		}

		/// <summary>
		/// Selects division d and then its enemy counterpart at d +
		/// MIN_BATTLECALC_BATTLEDIVISION_ENEMY.
		/// </summary>
		public void SetCurrentDivision(int d)
		{
			main.DivisionSelect (d);
			main.DivisionSelect (d + DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY);
		}

		#region shift group
		[HideInInspector] public List<int> shift = DataSetDef.SetInitialize<int> (DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT, 0);
		public List<int> barrierAbsorption = DataSetDef.SetInitialize<int> (DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT, 0);
		/// <summary>
		/// Index 0 is the player side's panel and index 1 the enemy side's, each keyed by effect
		/// marker with its power, as FoolsLie fills them.
		/// </summary>
		[HideInInspector] public List<Dictionary<string, int>> tacticsEffectPanel = DataSetDef.SetInitialize<Dictionary<string, int>> (2);
		[HideInInspector] public List<int> Player2EnemyTargetList = new List<int> ();
		[HideInInspector] public List<int> Enemy2PlayerTargetList = new List<int> ();
        public List<int> currentDivision = new List<int>() { 0, 0 };
        /// <summary>
        /// Indexed by global division: player slots lie below
        /// BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE and enemy slots start at
        /// MIN_BATTLECALC_BATTLEDIVISION_ENEMY.
        /// </summary>
        [HideInInspector] public List<DataSet.DivisionData> battleDivision = DataSetDef.SetInitialize<DataSet.DivisionData> (DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT, new DataSet.DivisionData ());
		[HideInInspector] public List<string>[] panelLists = {
			new List<string>(),
			new List<string>()
		};
		public List<BackUpDivLeader> backupDivLeader = DataSetDef.SetInitialize<BackUpDivLeader> (DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT);
		public List<int> Player2EnemyTarget = DataSetDef.SetInitialize<int> (2, DataSetDef.NONINDEX);
		public List<int> Enemy2PlayerTarget = DataSetDef.SetInitialize<int> (2, DataSetDef.NONINDEX);
		/// <summary>
		/// Set by FoolsLie: 0 when the player side is locked, 1 for the enemy side, -1 for neither.
		/// </summary>
		public int targetH101 = -1;
		public int preAttackSide = -1;
		public int preAttackDiv = -1;
		public int preAttackIndex = -1;
		[HideInInspector] public List<int> targetDivision = new List<int> ();

		/// <summary>
		/// Snapshot of one division's slot layout, leader and first assist position. Push records
		/// it, and Pop writes it back and undoes the tactics user's shift.
		/// </summary>
		public class BackUpDivLeader
		{
			List<int> divs;
			int leader;
			int assist;
			public BackUpDivLeader ()
			{
				divs = DataSetDef.SetInitialize<int> (DataSetDef.DIVISIONDATASET_DIVS, DataSetDef.NONINDEX);
				leader = DataSetDef.NONINDEX;
				assist = DataSetDef.NONINDEX;
			}
			public void Push(DataSet.DivisionData dd)
			{
				// Copies dd.divs.Count entries into a list sized DIVISIONDATASET_DIVS, so a
				// division must not hold more slots than that.
				for (var i = 0; i < dd.divs.Count; i++) {
					divs [i] = dd.divs [i];
				}
				leader = dd.leader;
				assist = dd.assistUnitPosition [0];
			}
			public void Pop(DataSet.DivisionData dd)
			{
				for (var i = 0; i < dd.divs.Count; i++) {
					dd.divs [i] = divs [i];
				}
				dd.leader = leader;
				// The assist position is restored only when enemyDivision is null.
				if (dd.enemyDivision == null) {
					dd.assistUnitPosition [0] = assist;
				}
				if (dd.tactics.user != DataSetDef.NONINDEX) {
					// Moves the tactics user back by shiftCount, wrapping round the slot count:
					// user 1 with shiftCount 3 becomes 1 + DIVISIONDATASET_DIVS - 3. shiftCount is
					// zeroed afterwards, so a second Pop does not shift again.
					dd.tactics.user = dd.tactics.user >= dd.work.shiftCount ? dd.tactics.user - dd.work.shiftCount : dd.tactics.user + DataSetDef.DIVISIONDATASET_DIVS - dd.work.shiftCount;
				}
				dd.work.shiftCount = 0;
			}
		}

		/// <summary>
		/// One acting unit in initiative order. For side 1, gIdx adds
		/// BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE to dIdx, so enemy division 2 gets 2 plus that
		/// count; side 0 keeps dIdx.
		/// </summary>
		public class InitiativeData
		{
			public int side;		//側
			public int dIdx;		//部隊ポジ
			public DataSet.DivisionData div;
			public int uIdx;		//ユニットポジ
			public DataSet.UnitData unit;
			public int value;	//先攻替え
			public int gIdx;		//グローバルポジ
			public InitiativeData(int sideIndex,
								  int divIndex,
								  DataSet.DivisionData dd,
								  int unitIndex,
								  DataSet.UnitData ud,
								  int initiativeValue)
			{
				side = sideIndex;
				dIdx = divIndex;
				div = dd;
				uIdx = unitIndex;
				unit = ud;
				value = initiativeValue;
				gIdx = side == 1 ? dIdx + DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE : dIdx;
			}

			public InitiativeData(InitiativeData dat)
			{
				side = dat.side;
				dIdx = dat.dIdx;
				div = dat.div;
				uIdx = dat.uIdx;
				unit = dat.unit;
				value = dat.value;
				gIdx = dat.gIdx;
            }
		}

		/// <summary>
		/// Holds, per slot, the Save.unitData.player entry found through dd.unit[i].index. Slots
		/// where CheckUnit(i) fails keep the value SetInitialize gave.
		/// </summary>
		public class UnitBackUp
		{
			public List<DataSet.UnitData> unit;

			public UnitBackUp()
			{
				unit = DataSetDef.SetInitialize<DataSet.UnitData> (DataSetDef.DIVISIONDATASET_DIVS);
			}
			public UnitBackUp(DataSet.DivisionData dd)
			{
				unit = DataSetDef.SetInitialize<DataSet.UnitData> (DataSetDef.DIVISIONDATASET_DIVS);
				for (var i = 0; i < DataSetDef.DIVISIONDATASET_DIVS; i++) {
					if (dd.CheckUnit (i)) {
						Set (i, Save.unitData.player [dd.unit [i].index]);
					}
				}
			}
			void Set(int i, DataSet.UnitData ud)
			{
				unit [i] = ud;
			}
		}
		#endregion

		/// <summary>
		/// Example: battleRound 10 and battleCount 8 give 3.
		/// </summary>
		public int GetRoundCount()
		{
			return gamedata.battleRound - gamedata.battleCount + 1;
		}

		/// <summary>
		/// n is placed twice: n "12" and f "a" give "unitresource@bfs12:a12".
		/// </summary>
		public static string GetUnitImage(string n, string f)
		{
			return string.Format ("unitresource@bfs{0}:{1}{0}", n, f);
		}

		// Update is called once per frame
		void Update () {

		}
		#region food

		public string MakeFoodStuff(int rareNo)
		{
			var itemDrop = new ItemDrop ();
			return itemDrop.MakeFoodStuffID (rareNo);
		}
		/// <summary>
		/// Gathers living units of player divisions that have a valid index and units, then counts
		/// their active STR_SKILL_CRUSHFOOD skills by slot. Each count is rolled against
		/// REM_FOODSTUFF_RATE, and each hit makes one food item of rarity slot + 1.
		/// </summary>
		public List<string> CheckFoodStuff1()
		{
			var cf = DataSetDef.SetInitialize<int> (DataSetDef.ITEM_RARE_COUNT, 0);
			var cfr = DataSetDef.SetInitialize<int> (DataSetDef.ITEM_RARE_COUNT, 0);
			var reList = new List<string> ();
			var csdList = new List<DataSet.UnitData> ();

			foreach (var div in BTL_Player) {
				if (div != null && div.index > DataSetDef.NONINDEX && div.CheckUnit() != 0) {
					csdList.AddRange (div.GetAliveUnitData());
				}
			}
			foreach (var ud in csdList) {
				var ures = ud.skills.skills.GetSkillIdActive (DataSetDef.STR_SKILL_CRUSHFOOD);
				foreach (var sb in ures) {
					// The power is clamped to 0..LIMIT_FOODSTUFF_RATE and then reduced by one to
					// get a slot. A power of 0 or less gives no slot.
					int rareno = sb.power <= 0 ? 0 : sb.power >= DataSetDef.LIMIT_FOODSTUFF_RATE ? DataSetDef.LIMIT_FOODSTUFF_RATE : sb.power;
					// Example: power 1 gives slot 0 and a rarity-1 roll. A power at or above
					// LIMIT_FOODSTUFF_RATE gives slot LIMIT_FOODSTUFF_RATE - 1, which must stay
					// below ITEM_RARE_COUNT to index cf.
					rareno--;
					if (rareno > -1)
						cf [rareno]++;
				}
			}
			for (var i = 0; i < DataSetDef.ITEM_RARE_COUNT; i++) {
				for (var j = 0; j < cf [i]; j++) {
					if (DataSetDef.REM_FOODSTUFF_RATE [i] > DataSetDef.Rand100 ()) {
						cfr [i]++;
					}

				}
			}
			for (var i = 0; i < DataSetDef.ITEM_RARE_COUNT; i++) {
				for (var j = 0; j < cfr [i]; j++)
					reList.Add (MakeFoodStuff (i + 1));
			}
			ItemOpenAdd (reList);
			return reList;

		}
		public List<string> CheckFoodStuff2(DataSet.DivisionData dd)
		{
			var reList = new List<string> ();
			// locpow is the truncated sum of the Sqrt of MAXCOST + CheckUnit() and the Sqrt of
			// difficulty + difficulty2, then clamped to 0..LIMIT_FOODSTUFF_RATE2.
			var locpow = (int)(((DOUBLE)(dd.MAXCOST + dd.CheckUnit ())).Sqrt + ((DOUBLE)(gamedata.difficulty + gamedata.difficulty2)).Sqrt);
			locpow = locpow <= 0 ? 0 : locpow >= DataSetDef.LIMIT_FOODSTUFF_RATE2 ? DataSetDef.LIMIT_FOODSTUFF_RATE2 : locpow;
			// The int Random.Range excludes its upper bound, so rareno runs from 0 to locpow. With
			// locpow 3 each value 0 to 3 is equally likely, so food comes three times in four; 0
			// adds nothing.
			var rareno = UnityEngine.Random.Range (0, locpow + 1);
			if (rareno > 0)
				reList.Add (MakeFoodStuff (rareno));

			ItemOpenAdd (reList);
			return reList;
		}
		#endregion
		#region itemOpen

		/// <summary>
		/// A max of -1 marks an item not yet opened: the first hit calls ItemDrop.OpenRankItems for
		/// its rarity and sets max to 1. Later hits, including duplicates in the same list, add
		/// one. Ids not found in itemDC are skipped.
		/// </summary>
		void ItemOpenAdd(List<string> itemList)
		{
			foreach(var s in itemList){
				var res = itemDC.Find (a => a.id == s);
				if (res != null) {
					if (res.max == -1) {
						ItemDrop.OpenRankItems (res.rare);
						res.max = 1;
					} else {
						res.max++;
					}
				}
			}
		}
		#endregion
	}
}
