/*
 * Holds battle calculation state on a Unity component. It reads save data through the static
 * UserDataSet, splits battleDivision into a player half and an enemy half, and resolves positions
 * and attack targets inside those halves. GetInitiative turns every living unit into an
 * InitiativeData entry, sorts the entries by initiative, and then inserts repeat entries for the
 * I013 and I005 passive skills. DawnSkillIgnition and EndSkillIgnition run fixed, ordered
 * sequences of per-unit skill passes, assist skills and field-wide calculations. Both end by
 * averaging division absorption and applying DawnSkillFluctuation, with BEGINNING and END timing
 * respectively.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DOUBLE = CalcConvert.DOUBLE;
using UnityEngine;

namespace BattleSystem
{
	/// <summary>
	/// バトル計算クラス
	/// </summary>
	public partial class BattleCalc : MonoBehaviour
	{
		// ------------------------------------------------------------------------
		// カットイン関係 
		// ------------------------------------------------------------------------
		[SerializeField]
		TagTestController	tagTestCtrl;	// カットイン
		[SerializeField]
		BattleView			view;			// ビュー
		[SerializeField]
		BattleControl		ctrl;			// コントローラー
		[SerializeField]
		BattleExec 			exec;			// 実行担当
		[SerializeField]
		BattleUiHandler 	handl;			// UI実行ユーティリティ
		[SerializeField]
		MainPanelControl 	main;			// MainPanel;
		public BattleUiHandler HANDL{ get{ return handl;}}
		[HideInInspector]
		public int movement;     // 移動範囲
		[HideInInspector]
		public int attack;       // 攻撃
		[HideInInspector]
		public int damage;       // ダメージ
		[HideInInspector]
		public int exp;          // exp（経験値）
		[HideInInspector]
		public int score;        // スコア
		[HideInInspector]
		public int gold;         // ゴールド（お金）
		public bool theWorld;

		private List<ActionCode> TagsAttack;
		private List<ActionCode> TagsDefend;
		private List<UnitUpdateCode> TagsUpdate;

		/// <summary>
		/// None of the save-data accessors below cache anything: each read goes through
		/// UserDataSet, so a replaced save object is seen at once.
		/// </summary>
		DataSet.GameData gamedata{			// セーブデータのゲームデータ群
			get{
				return UserDataSet.Save.gameData;
			}
		}

		DataSet.LDTacticsDataSet tactics{
			get{
				return UserDataSet.tacticsDataSet;
			}
		}

		DataSet.UnitDataControl unitdata{	// セーブデータのユニットデータ群
			get{
				return UserDataSet.Save.unitData;
			}
		}

		DataSet.ItemDataControl itemdata{	// セーブデータのアイテムデータ群
			get{
				return UserDataSet.Save.itemData;
			}
		}

		DataSet.DivisionDataControl divisions{
			get{
				return UserDataSet.Save.divisions;
			}
		}
		private List<DataSet.DivisionData> players{
			get{
				return UserDataSet.Save.divisions.player;
			}
		}
		private List<DataSet.DivisionData> enemys{
			get{
				return UserDataSet.Save.divisions.enemy;
			}
		}


		DataSet.LDUnitDataSet unitDataSet{
			get{
				return DataSet.LDUnitDataSet.Instance;
			}
		}

		DataSet.ItemDataControl itemDC{
			get{
				return UserDataSet.Save.itemData;
			}
		}

		DataSet.LDGeographDataSet geodata{
			get{
				return UserDataSet.geographDataSet;
			}
		}

		DataSet.ForceData force{			// 戦力
			get{
				return UserDataSet.Save.forceData;
			}
			// Writes straight into the save data, so assigning force replaces the save's force
			// data object.
			set{
				UserDataSet.Save.forceData = value;
			}
		}


		DataSet.LDMedalDataSet medalDS{
			get{
				return UserDataSet.medalDataSet;
			}
			set{
				UserDataSet.medalDataSet = value;
			}

		}
		DataSet.LDMissionDataSet missionDS{
			get{
				return UserDataSet.missionDataSet;
			}
		}
		public List<DataSet.DivisionDataField> divisionField{	// 戦場のフィールド状態
			get{
				return UserDataSet.Save.divisionField;
			}
			set{
				UserDataSet.Save.divisionField = value;
			}
		}

		/// <summary>
		/// GetRange returns a new shallow list on every access. The DivisionData objects are shared
		/// with battleDivision, so changes to them persist, but adding to or removing from the
		/// returned list does not.
		/// </summary>
		public List<DataSet.DivisionData> BTL_Player{		// 戦場：プレイヤーサイド
			get{
				return battleDivision.GetRange( DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_PLAYER, DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE);
			}
		}

		public List<DataSet.DivisionData> BTL_Enemy{		// 戦場：エネミーサイド
			get{
				return battleDivision.GetRange( DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY, DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE);
			}
		}

		/// <summary>
		/// Counts only divisions whose CheckUnit() is positive, so divisions with no units are left
		/// out.
		/// </summary>
		public int BTL_Player_Count{			// 戦場：プレイヤーサイドの部隊数
			get{
				int ret = 0;
				for(int ii=0;ii<BTL_Player.Count;ii++){
					if(BTL_Player[ii].CheckUnit() > 0){
						++ret;
					}
				}
				return ret;
			}
		}

		public int BTL_Enemy_Count{			// 戦場：エネミーサイドの部隊数
			get{
				int ret = 0;
				for(int ii=0;ii<BTL_Enemy.Count;ii++){
					if(BTL_Enemy[ii].CheckUnit() > 0){
						++ret;
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// Returns the player half only when attDiv equals PLAYER_SIDE; any other value, including
		/// NONINDEX after InitAttackTarget, gives the enemy half.
		/// </summary>
		public List<DataSet.DivisionData> BTL_AttDiv{		// 戦場：攻撃サイドの部隊
			get{
				if (attDiv != (int)DataSetDef.ENUM_BATTLE_SIDE.PLAYER_SIDE) return BTL_Enemy;
				return BTL_Player;
			}
		}

		/// <summary>
		/// Returns the player half only when attDiv equals ENEMY_SIDE, so while the player side
		/// attacks the defenders are the enemy half.
		/// </summary>
		public List<DataSet.DivisionData> BTL_DefDiv{		// 戦場：攻撃を受けるサイドの部隊
			get{
				if (attDiv != (int)DataSetDef.ENUM_BATTLE_SIDE.ENEMY_SIDE) return BTL_Enemy;
				return BTL_Player;
			}
		}
		// バトルサイド
		public int BTL_Side( int battleDivisionIndex ){
			// Maps a battleDivision index to its side by range. Indexes above NONINDEX up to
			// MAX_BATTLECALC_BATTLEDIVISION_PLAYER are player side, higher ones up to
			// MAX_BATTLECALC_BATTLEDIVISION_ENEMY are enemy side, and anything else returns
			// NONINDEX.
			if( battleDivisionIndex > DataSetDef.NONINDEX ){
				if( battleDivisionIndex > DataSetDef.MAX_BATTLECALC_BATTLEDIVISION_PLAYER ){
					if( battleDivisionIndex > DataSetDef.MAX_BATTLECALC_BATTLEDIVISION_ENEMY ){
						return DataSetDef.NONINDEX;
					}
					return (int)DataSetDef.ENUM_BATTLE_SIDE.ENEMY_SIDE;
				}
				return (int)DataSetDef.ENUM_BATTLE_SIDE.PLAYER_SIDE;
			}
			return DataSetDef.NONINDEX;
		}


		// ユニット配置
		// ユニットが所属するbattleDivision上の位置を取得する
		public int BTL_Position( DataSet.UnitData ud ){
			// Only the half named by ud.dominion is searched. The result is an index into
			// battleDivision (side start plus position in the half); for example, a unit in the
			// third enemy division gives MIN_BATTLECALC_BATTLEDIVISION_ENEMY + 2. If no populated
			// division lists ud.index, the result stays NONINDEX.
			int startNo;
			List<DataSet.DivisionData> btl_Div;
			if( ud.dominion == (int)DataSetDef.ENUM_DOMINION.PLAYER_SIDE ){
				{
				 	startNo = DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_PLAYER;
				 	btl_Div = BTL_Player;
				}
			}else{
				{
				 	startNo = DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY;
				 	btl_Div = BTL_Enemy;
				}
			}

			int ret = DataSetDef.NONINDEX;
			for(int ii = 0;ii<DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE;ii++){
				if(btl_Div[ii].CheckUnit()==0){
					// ユニットのいない部隊は飛ばす
					continue;
				}
				// divs holds unit indexes, matched against ud.index; the first matching division
				// wins.
				if( btl_Div[ii].divs.FindIndex( delegate(int a){
					return a == ud.index;
				}) > DataSetDef.NONINDEX ){
					ret = startNo + ii;
					break;
				}
			}
			return ret;
		}
		/// <summary>
		/// The default form returns the position within the division's own half.
		/// </summary>
		public int GetDivisionLocation( DataSet.DivisionData targetdd ){
			return GetDivisionLocation( targetdd, true );
		}
		/// <summary>
		/// A null division gives NONINDEX. With offset true, the result is the position inside
		/// BTL_Player or BTL_Enemy, matched by DivisionData.index. With offset false, enemy
		/// positions are shifted by BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE so both halves share
		/// one numbering: enemy position 1 becomes COUNT_ONESIDE + 1, while player positions stay
		/// unchanged.
		/// </summary>
		public int GetDivisionLocation( DataSet.DivisionData targetdd, bool offset ){
			int ret = (targetdd != null)
				?targetdd.dominion == (int)DataSetDef.ENUM_DOMINION.PLAYER_SIDE
					?BTL_Player.FindIndex(delegate(DataSet.DivisionData a) {
							return a.index == targetdd.index;
					} )
					:BTL_Enemy.FindIndex(delegate(DataSet.DivisionData a) {
							return a.index == targetdd.index;
					} )
				:DataSetDef.NONINDEX;
			if(ret>DataSetDef.NONINDEX){
				if(!offset){
					ret = (targetdd.dominion == (int)DataSetDef.ENUM_DOMINION.PLAYER_SIDE)?ret:ret+DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE;
				}
			}
			return ret;
		}


		/// <summary>
		/// True only when myDiv's leader is alive, assistDivLocation is below the size of the
		/// dominion's half, and the division at that position has a living assist unit. The
		/// location is a position inside the half and must not be negative.
		/// </summary>
		public bool CheckAssistSkillExec( int dominion, DataSet.DivisionData myDiv, int assistDivLocation ){
			List<DataSet.DivisionData> btl_div = (dominion == (int)DataSetDef.ENUM_DOMINION.PLAYER_SIDE)?BTL_Player:BTL_Enemy;
			if( myDiv.ALIVELEADER && assistDivLocation < btl_div.Count && btl_div[assistDivLocation].ALIVEASSISTUNIT ) {
				return true;
			}
			return false;
		}

		// 目標設定
		public void Set2Target( DataSetDef.ENUM_BATTLE_SIDE side, int myDiv ){
			Set2Target( side, myDiv, false );
		}
		public void Set2Target( DataSetDef.ENUM_BATTLE_SIDE side, int myDiv, bool checkMydiv ){
			// Refreshes the two-element target pair (division position in the opposing half, unit
			// slot) for myDiv. A stored list value v decodes as division v / DIVISIONDATASET_DIVS
			// and slot v % DIVISIONDATASET_DIVS; if DIVISIONDATASET_DIVS were 6, 14 would decode
			// to division 2, slot 2. targetList aliases Player2EnemyTarget or Enemy2PlayerTarget,
			// so writes to it update those fields.
			List<int> targetList;
			List<DataSet.DivisionData> btl_Div;

			if(side == DataSetDef.ENUM_BATTLE_SIDE.PLAYER_SIDE){
				// On the player side, MIN_BATTLECALC_BATTLEDIVISION_ENEMY is subtracted so the
				// division becomes a position in BTL_Enemy. A missing or NONINDEX list entry
				// leaves the previous pair in place.
				if( myDiv < Player2EnemyTargetList.Count && Player2EnemyTargetList[myDiv] > DataSetDef.NONINDEX){
					Player2EnemyTarget[0] = Player2EnemyTargetList[myDiv] / DataSetDef.DIVISIONDATASET_DIVS - DataSetDef.MIN_BATTLECALC_BATTLEDIVISION_ENEMY;
					Player2EnemyTarget[1] = Player2EnemyTargetList[myDiv] % DataSetDef.DIVISIONDATASET_DIVS;
				}
				btl_Div = BTL_Enemy;
				targetList = Player2EnemyTarget;
			}else{
				if( myDiv < Enemy2PlayerTargetList.Count && Enemy2PlayerTargetList[myDiv] > DataSetDef.NONINDEX){
					Enemy2PlayerTarget[0] = Enemy2PlayerTargetList[myDiv] / DataSetDef.DIVISIONDATASET_DIVS;
					Enemy2PlayerTarget[1] = Enemy2PlayerTargetList[myDiv] % DataSetDef.DIVISIONDATASET_DIVS;
				}
				btl_Div = BTL_Player;
				targetList = Enemy2PlayerTarget;
			}

			// 目標がない、自分を指定しているまたは無理やり違う部隊を指定
			if(	targetList[0] == DataSetDef.NONINDEX ||
				( !btl_Div[myDiv].ENABLE && ( targetList[0] == myDiv ) ) ||
				( checkMydiv && targetList[0] != myDiv  )
			){
				// A fresh division and slot pair comes from CheckTargetDivUnit. It is called on
				// BTL_Player[0] but given btl_Div, the opposing half, to search. When checkMydiv
				// is set, this re-pick happens whenever the stored division differs from myDiv.
				List<int> Pair = BTL_Player[0].CheckTargetDivUnit( btl_Div, myDiv, DataSetDef.NONINDEX, DataSetDef.NONINDEX );
				targetList[0] = Pair[0];
				targetList[1] = Pair[1];
			}
			else if(btl_Div[targetList[0]] == null || targetList[1] == DataSetDef.NONINDEX || btl_Div[targetList[0]].unit[targetList[1]] == null || ((btl_Div[targetList[0]].unit[targetList[1]].DEATH))){
				targetList[1] = btl_Div[targetList[0]].GetTargetDEFHP(btl_Div[targetList[0]].leader);
			}
			return;
		}

		[HideInInspector]
		public bool battleStartFlg = false;
		[HideInInspector]
		public bool unLockFlag = false;				// バトル中のロック解除フラグ
		[HideInInspector]
		public List<UnitBackUp> battleDivisionBackup;

		// 戦場の全部隊の指揮系統を記録する
		public void BackUpDivLeaderPush(){
			// Each division is recorded into backupDivLeader at its own index, so backupDivLeader
			// must hold at least battleDivision.Count entries; BackUpDivLeaderPop reads back by
			// the same index.
			for(int ii=0;ii<battleDivision.Count;ii++){
				backupDivLeader[ii].Push(battleDivision[ii]);
			}
		}
		// 記録した指揮系統を戦場の全部隊へ戻す
		public void BackUpDivLeaderPop(){
			for(int ii=0;ii<battleDivision.Count;ii++){
				backupDivLeader[ii].Pop(battleDivision[ii]);
			}
		}

		private void InitAttackTarget(){
			// Clears the attacker and defender side, index and unit; adi and ddi are left as they
			// are.
			attDiv = defDiv = DataSetDef.NONINDEX;
			attIdx = defIdx = DataSetDef.NONINDEX;
			att = def = null;
		}

		/* 現在の攻撃担当 */
		public List<InitiativeData> initiativeList = null;		// 戦場部隊の素早さによるソート
		public int initiativeListNo = DataSetDef.NONINDEX;		// 実行中のユニット

		/// <summary>
		/// Selection sort into descending value order, building entries with the InitiativeData
		/// copy constructor so the result is a list separate from dat. Only a strictly larger value
		/// replaces the current maximum, so equal values keep their input order: 3, 7a, 7b, 1 comes
		/// out as 7a, 7b, 3, 1. Cost grows with the square of the entry count.
		/// </summary>
		private List<InitiativeData> SortInitiative( List<InitiativeData> dat){
			List<InitiativeData> backup = new List<InitiativeData>();	// ソート用の一時データ
			List<InitiativeData> list   = new List<InitiativeData>();	// 結果

			for(int ii=0;ii<dat.Count;ii++){
				backup.Add(new InitiativeData(dat[ii]));
			}
			while(backup.Count > 0){
				InitiativeData valuemax = backup[0];
				int maxNo = 0;
				for(int ii = 1;ii<backup.Count;ii++){
					if(valuemax.value < backup[ii].value){
						valuemax = backup[ii];
						maxNo = ii;
					}
				}
				list.Add(new InitiativeData(valuemax));
				backup.RemoveAt(maxNo);
			}
			return list;
		} // end of SortInitiative

		public bool unitBattleEndFlg = false;		// ユニット単位での攻撃終了。
		[HideInInspector]
		public List<int> tacDivision = null; // 実行時、実際の部隊を格納しておく
		/// <summary>
		/// currentDivision[0] indexes Player2EnemyTargetList. NONINDEX there, or an empty list,
		/// gives NONINDEX; otherwise the result is the raw encoded division-and-slot value.
		/// </summary>
		public int Player2EnemyCurrentDivision{
			get{
				if(currentDivision[0]== DataSetDef.NONINDEX)return DataSetDef.NONINDEX;
				return (( Player2EnemyTargetList.Count == 0) ? DataSetDef.NONINDEX : Player2EnemyTargetList[currentDivision[0]]);
			}
		}
		/// <summary>
		/// Same as Player2EnemyCurrentDivision, but uses currentDivision[1] and
		/// Enemy2PlayerTargetList.
		/// </summary>
		public int Enemy2PlayerCurrentDivision{
			get{
				if(currentDivision[1]== DataSetDef.NONINDEX)return DataSetDef.NONINDEX;
				return (( Enemy2PlayerTargetList.Count == 0) ? DataSetDef.NONINDEX : Enemy2PlayerTargetList[currentDivision[1]]);
			}
		}

		[HideInInspector]
		public bool tacTarget = false;	// 任意回避実行フラグ

		/// <summary>
		/// BTL_AttDiv compares attDiv with ENUM_BATTLE_SIDE, so it holds a side value rather than a
		/// battleDivision index.
		/// </summary>
		public int attDiv;
		public int attIdx;
		public DataSet.UnitData att;
		public DataSet.DivisionData adi;
		public int defDiv;
		public int defIdx;
		public DataSet.UnitData def;
		public DataSet.DivisionData ddi;

		public int saleIngot;

		public List<DataSet.BattleSelectTarget> btlSelectTarget;	// 選択できる目標を配列化しています
		public int attackCount;

		public List<DataSet.UnitData> tacticsUD;	// 対象参照ユニット保持
		public List<int> tacticsCost;				// 対象参照Costを保持

		public bool FlgJ007;

		public bool FlgJ031;

		bool critical;	// 攻撃クリティカル
		int criticalUp;	// 攻撃クリティカル倍率

		public bool isParring;	// ユニット防御、パリイ
		public bool isEvade;	// ユニット防御、回避
		public bool isProtect;	// ユニット防御、かばう

		public bool flgCalcE001002;
		public bool flgCalcJ027028;
		public int powerH101;
		public bool flgJ024;

		public void SetI013(){
			// For each entry the I013 work values are cleared and recalculated, then CalcI013[0]
			// is read as a percent count of extra turns. Whole hundreds are guaranteed and the
			// remainder is a chance checked against DataSetDef.Rand100(): 250 gives 2 copies, plus
			// a third when 50 exceeds the roll. Zero or less gives none.
			for(int ii=0;ii<initiativeList.Count;ii++){
				// パッシブスキル：I013による追加攻撃
				initiativeList[ii].unit.work.ClearI013();
				initiativeList[ii].unit.skills.skills.BattleSkillExecCalc("I013", initiativeList[ii].div, null, initiativeList[ii].unit, null);
				// パッシブスキル：I030所持時は追加しない
				if(initiativeList[ii].unit.skills.skills.CheckI030()){
					continue;
				}
				// パッシブスキル：I005所持時は追加攻撃回数として加算する
				if(initiativeList[ii].unit.skills.skills.CheckI005()){
					// With I005, the rolled count is added to CalcI013_[1] instead of inserting
					// entries.
					List<int> wrkI013 = initiativeList[ii].unit.work.CalcI013_;
					wrkI013[1] += (initiativeList[ii].unit.work.CalcI013[0] <= 0)?0
					:(initiativeList[ii].unit.work.CalcI013[0] % 100 > DataSetDef.Rand100())
						?1+(initiativeList[ii].unit.work.CalcI013[0] / 100)
						:initiativeList[ii].unit.work.CalcI013[0] / 100;
					continue;
				}

				int cnt = initiativeList[ii].unit.work.CalcI013[0];
				cnt = (cnt <= 0)?0:(cnt % 100 > DataSetDef.Rand100())?1+cnt/100:cnt/100;
				for(int jj=0;jj<cnt;jj++){
					InitiativeData wrk = new InitiativeData(initiativeList[ii]);
					// Insert(++ii) places each copy right after its source and moves ii past it,
					// so copies are not expanded again by this loop.
					initiativeList.Insert(++ii,wrk);
				}
			}
			return;
		}
		public void SetI005(){
			// deathCount holds the number of ENABLE divisions in each half, indexed by side value.
			List<int> deathCount = new List<int>(){(BTL_Player.Count(a=>a.ENABLE)), (BTL_Enemy.Count(a=>a.ENABLE))}; 
			for(int ii=0;ii<initiativeList.Count;ii++){
				// パッシブスキル：I005による連続攻撃
				initiativeList[ii].unit.work.ClearI005();
				initiativeList[ii].unit.skills.skills.BattleSkillExecCalc("I005", null, null, null, null);
				// Total attacks are the I005 count plus CalcI013[1], capped at 3. One is
				// subtracted for the entry already in the list, so at most 2 copies are added.
				int cnt = initiativeList[ii].unit.work.CalcI005[0] + initiativeList[ii].unit.work.CalcI013[1];
				cnt = (cnt>3)?3:cnt;	// 最大３回まで
				// 一回攻撃の場合は追加しない
				cnt = cnt - 1;
				if( cnt > 0 ){
					// side starts at the opposing half's enabled-division count, and each copy
					// first decrements it, stopping at zero. With 3 attacks and 2 opposing
					// divisions, the first pass leaves 1 and inserts a copy, the second reaches 0
					// and stops: 1 copy. Entries of neither side get 0 and add nothing.
					int side = (initiativeList[ii].side == (int)DataSetDef.ENUM_BATTLE_SIDE.PLAYER_SIDE)?deathCount[(int)DataSetDef.ENUM_BATTLE_SIDE.ENEMY_SIDE]:(initiativeList[ii].side == (int)DataSetDef.ENUM_BATTLE_SIDE.ENEMY_SIDE)?deathCount[(int)DataSetDef.ENUM_BATTLE_SIDE.PLAYER_SIDE]:0;
					for(int jj = 0; jj < cnt;jj++){
						if( (side = side - 1) <= 0){
							break;
						}
						InitiativeData wrk = new InitiativeData(initiativeList[ii]);
						initiativeList.Insert(++ii,wrk);
					}
				}
			}
			return;
		}
		public void GetInitiative(){	// ユニットイニシアチブチェック素早さ順で交戦可能ユニットを取得しソート
			// FoolsLie runs before the list is rebuilt. The list is then created fresh, so entries
			// from an earlier round are dropped.
			FoolsLie();

			initiativeList = new List<InitiativeData>();
			for(int ii=0;ii<battleDivision.Count;ii++){
				if(!battleDivision[ii].ENABLE){continue;}
				for(int jj=0;jj<battleDivision[ii].divs.Count;jj++){
					if( battleDivision[ii].CheckAlive(jj) ){
						// Only living units in ENABLE divisions are listed. The second argument is
						// the position inside the unit's half (ii modulo COUNT_ONESIDE), and the
						// last is the work.initiative value used for sorting.
						initiativeList.Add(new InitiativeData(BTL_Side(ii),ii%DataSetDef.BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE,battleDivision[ii],jj,battleDivision[ii].unit[jj],battleDivision[ii].unit[jj].work.initiative));
					}
				}
			}
			// Sorting happens before the skill passes, so inserted repeat turns sit directly after
			// their source entry. SetI013 runs before SetI005, whose count reads CalcI013[1].
			initiativeList = SortInitiative(initiativeList);

			// パッシブスキル：I013による追加攻撃
			SetI013();

			// パッシブスキル：I005による連続攻撃
			SetI005();
			// The cursor, end flag, lock flag and previous-attack markers are reset so the round
			// starts at the first entry.
			initiativeListNo = 0;
			unitBattleEndFlg = false;
			unLockFlag = false;

			preAttackSide = DataSetDef.NONINDEX;
			preAttackDiv =DataSetDef.NONINDEX;
			preAttackIndex = DataSetDef.NONINDEX;
		}
		public void ViewInitiative(){
			List<string> hexColor = new List<string>(){
				"#006633","#006699","#660033"
			};
			for(int ii=0;ii<initiativeList.Count;ii++){
				InitiativeData dataSet = initiativeList[ii];
				if(battleDivision[dataSet.dIdx].CheckUnit()!=0){
					string sideHexCodeTxt = ( dataSet.side == (int)DataSetDef.ENUM_BATTLE_SIDE.PLAYER_SIDE )?hexColor[(int)DataSetDef.ENUM_BATTLE_SIDE.PLAYER_SIDE]:( dataSet.side == (int)DataSetDef.ENUM_BATTLE_SIDE.ENEMY_SIDE )?hexColor[(int)DataSetDef.ENUM_BATTLE_SIDE.ENEMY_SIDE]:hexColor[2];
					string passiveSkills = string.Join("/",dataSet.unit.skills.skills.GetPassiveSkill().ConvertAll<string>(m => m.name).ToArray());
				}
			}
		}

		private int HugeStature( int sttdmg, DataSet.UnitData unit ){
			// The larger of CalcJ017[0] and CalcJ034[0] is used as a percent cut; the two do not
			// add. With 30 and 20, damage 200 is cut by 30% to 140. A value of zero or less leaves
			// damage unchanged, and the cast to int truncates.
			int d = ( unit.work.CalcJ017[0] >= unit.work.CalcJ034[0] )
					? unit.work.CalcJ017[0]
					: unit.work.CalcJ034[0];
			if(d>0){
				DOUBLE d_cut = (DOUBLE)(1d - d / 100d);
				sttdmg = (int)(double)((DOUBLE)(float)sttdmg * d_cut);
			}
			return sttdmg;
		}

		/// <summary>
		/// 戦場計算：攻防双方のフィールド効果を集計する
		/// </summary>
		public void CalcField(){
			// Each living unit in an ENABLE division acts for its own side, taken from DOMINIONS.
			// Skill ids are recorded once per side in panelLists, which is not cleared here.
			int side=0;
			// walls collects the net WALL change for each side and is applied only after all units
			// are read, so D001 and D002 sums from every unit meet before clamping.
			List<int> walls = DataSetDef.SetInitialize<int>(2,0);
			for(int ii=0;ii<battleDivision.Count;ii++){
				if(!battleDivision[ii].ENABLE){continue;}
				for(int jj=0;jj<battleDivision[ii].unit.Count;jj++){
					if( battleDivision[ii].CheckAlive(jj) ){
						side = battleDivision[ii].DOMINIONS;
						if(battleDivision[ii].unit[jj].skills.skills.GetSkillIdActiveCount("J023")>0){
							if(panelLists[side].FindIndex(
								delegate(string z)
								{
									return z == "J023";
								}) == -1){
								panelLists[side].Add("J023");
							}
						}
						if(battleDivision[ii].unit[jj].skills.skills.GetSkillIdActiveCount("J024")>0){
							if(panelLists[side].FindIndex(
								delegate(string z)
								{
									return z == "J024";
								}) == -1){
								panelLists[side].Add("J024");
							}
						}
						if(battleDivision[ii].unit[jj].work.CalcD002[0] > 0){
							// 自サイドのWALLを補強する
							walls[side] += battleDivision[ii].unit[jj].work.CalcD002[0];
							if(panelLists[side].FindIndex(
								delegate(string z)
								{
									return z == "D002";
								}) == -1){
								panelLists[side].Add("D002");
							}
						}
						if(battleDivision[ii].unit[jj].work.CalcD003[0] > 0){
							// 対象サイドのBARRIERを付与する
							divisionField[side].barrier += battleDivision[ii].unit[jj].work.CalcD003[1];
							if(panelLists[side].FindIndex(
								delegate(string z)
								{
									return z == "D003";
								}) == -1){
								panelLists[side].Add("D003");
							}
						}
						if(battleDivision[ii].unit[jj].work.CalcD001[0] > 0){
							// 相手サイドのWALLを突き崩す
							walls[(side == (int)DataSetDef.ENUM_DOMINION.PLAYER_SIDE)?(int)DataSetDef.ENUM_DOMINION.ENEMY_SIDE:(int)DataSetDef.ENUM_DOMINION.PLAYER_SIDE] -= battleDivision[ii].unit[jj].work.CalcD001[0];
							if(panelLists[side].FindIndex(
								delegate(string z)
								{
									return z == "D001";
								}) == -1){
								panelLists[side].Add("D001");
							}
						}
						if(battleDivision[ii].unit[jj].work.CalcD004[0] > 0){
							// 対象サイドの部隊の士気を付与する
							battleDivision[ii].force += battleDivision[ii].unit[jj].work.CalcD004[0];
							if(panelLists[side].FindIndex(
								delegate(string z)
								{
									return z == "D004";
								}) == -1){
								panelLists[side].Add("D004");
							}
						}
					}
				}
			}
			// Each side's wall gets its net change and is clamped at zero. Wall 10 with D002 +5
			// and opposing D001 −8 ends at 7, while a net −20 leaves 0. walls has two entries, so
			// divisionField must not have more than two.
			for(int ii=0;ii<divisionField.Count;ii++){
				// プレイヤーサイドとエネミーサイドのWALLを増減する
				divisionField[ii].wall += walls[ii];
				divisionField[ii].wall = (divisionField[ii].wall<0)?0:divisionField[ii].wall;
			}
		}

		DOUBLE SkillPoison(DataSet.UnitData unitFrom,string id,string name,int power,int G001){		// 対象ユニットから減らす量を返す
			// Power is capped at 50 percent of the unit's HP, and the result is halved when the
			// division's G001 value is positive. HP 400 with power 80 gives 200, or 100 with G001.
			// HP * power is multiplied as int before conversion.
			power = (power > 50)?50:power;
			DOUBLE d = (DOUBLE)(float)(unitFrom.HP * power) / (DOUBLE)100f;
			if(G001>0){
				d /= 2d;
			}
			return d;
		}
		DOUBLE SkillFreeze(DataSet.UnitData unitFrom,string id,string name){		// 対象ユニットから減らす量を返す
			// Always 10 percent of the unit's HP, for example 40 for HP 400.
			return (DOUBLE)(float)(unitFrom.HP * 10) / (DOUBLE)100f;
		}

		public List<string> DawnSkillIgnition(){
			List<string> list = new List<string>();
			// BackUpDivision runs before any skill pass. The returned list is created empty and is
			// not filled in this method.
			BackUpDivision();
			List<DataSet.DivisionData> TargetDivisionList;
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					for( int jj = 0; jj < battleDivision[ii].divs.Count; jj++ ) {
						if( battleDivision[ii].CheckAlive( jj )){
							// The first pass gives each living unit only its own division as the
							// target list.
							battleDivision[ii].unit[jj].skills.skills.BattleStartSkillExecCalc0(battleDivision[ii],new List<DataSet.DivisionData>(){battleDivision[ii]},battleDivision[ii].unit[jj],null);
						}
					}
				}
			}
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					// TargetDivisionList is the player half for battleDivision indexes below
					// ENUM_DOMINION.LAST, and the enemy half otherwise.
					TargetDivisionList = (ii<(int)DataSetDef.ENUM_DOMINION.LAST)?BTL_Player:BTL_Enemy;
					for( int jj = 0; jj < battleDivision[ii].divs.Count; jj++ ) {
						if( battleDivision[ii].CheckAlive( jj )){
							battleDivision[ii].unit[jj].skills.skills.BattleStartSkillExecCalc1(battleDivision[ii],TargetDivisionList);
						}
					}
				}
			}
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					// Passive1 assist skills run per enabled division for the 開幕, 開幕継続 and 計算
					// timings, after both per-unit passes and before the field-wide calculations.
					battleDivision[ii].AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive1,SkillConfig.SkillBase.SkillTiming.開幕);
					battleDivision[ii].AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive1,SkillConfig.SkillBase.SkillTiming.開幕継続);
					battleDivision[ii].AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive1,SkillConfig.SkillBase.SkillTiming.計算);
				}
			}
			// The field-wide calculations run in this fixed order between the second and third
			// per-unit passes, so BattleStartSkillExecCalc2 runs after them.
			CalcC003();
			CalcC001();
			CalcE005006();
			CalcE007();
			CalcE008();
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					TargetDivisionList = (ii<(int)DataSetDef.ENUM_DOMINION.LAST)?BTL_Player:BTL_Enemy;
					for( int jj = 0; jj < battleDivision[ii].divs.Count; jj++ ) {
						if( battleDivision[ii].CheckAlive( jj )){
							battleDivision[ii].unit[jj].skills.skills.BattleStartSkillExecCalc2(battleDivision[ii],TargetDivisionList);
						}
					}
				}
			}
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					// Passive2 assist skills follow the last per-unit pass.
					battleDivision[ii].AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive2,SkillConfig.SkillBase.SkillTiming.開幕);
					battleDivision[ii].AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive2,SkillConfig.SkillBase.SkillTiming.開幕継続);
				}
			}

			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					// A positive division absorption is replaced by the sum of living units'
					// positive absorption, each divided by CheckUnit(). With CheckUnit() at 3 and
					// unit values 30, 0 and 15, the division gets 10 + 5 = 15, each share
					// truncated separately. Zero or less is left untouched.
					if(battleDivision[ii].work.Absorption>0){
						battleDivision[ii].work.Absorption = 0;
						for( int jj = 0; jj < battleDivision[ii].unit.Count; jj++ ) {
							if( battleDivision[ii].CheckAlive( jj )){
								if( battleDivision[ii].unit[jj].work.Absorption>0 ){
									battleDivision[ii].work.Absorption += (int)(double)((DOUBLE)(float)battleDivision[ii].unit[jj].work.Absorption / (DOUBLE)(float)battleDivision[ii].CheckUnit());
								}
							}
						}
					}
				}
			}

			// AllBattleCalcTimingSkillExecCalc runs once, before each enabled division applies
			// DawnSkillFluctuation with BEGINNING timing.
			AllBattleCalcTimingSkillExecCalc();
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					DawnSkillFluctuation(battleDivision[ii],(int)DataSetDef.DIVISION_TIMING.BEGINNING);
				}
			}
			return list;
		}

		public List<string> EndSkillIgnition(){
			List<string> list = new List<string>();
			// Follows DawnSkillIgnition's phase layout, but uses the round-continue passes, the 継続
			// and ラウンド継続 timings, and E001002, E003 and E004 in the field-wide step. The returned
			// list also stays empty.
			BackUpDivision();
			List<DataSet.DivisionData> TargetDivisionList;

			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					TargetDivisionList = (ii<(int)DataSetDef.ENUM_DOMINION.LAST)?BTL_Player:BTL_Enemy;
					for( int jj = 0; jj < battleDivision[ii].divs.Count; jj++ ) {
						if( battleDivision[ii].CheckAlive( jj )){
							battleDivision[ii].unit[jj].skills.skills.BattleRoundContinueSkillExecCalc0(battleDivision[ii],TargetDivisionList);
						}
					}
				}
			}
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					TargetDivisionList = (ii<(int)DataSetDef.ENUM_DOMINION.LAST)?BTL_Player:BTL_Enemy;
					for( int jj = 0; jj < battleDivision[ii].divs.Count; jj++ ) {
						if( battleDivision[ii].CheckAlive( jj )){
							battleDivision[ii].unit[jj].skills.skills.BattleRoundContinueSkillExecCalc1(battleDivision[ii],TargetDivisionList);
						}
					}
				}
			}
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					battleDivision[ii].AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive1,SkillConfig.SkillBase.SkillTiming.継続);
					battleDivision[ii].AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive1,SkillConfig.SkillBase.SkillTiming.ラウンド継続);
				}
			}
			CalcC003();
			CalcC001();
			CalcE001002();
			CalcE003();
			CalcE004();
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					TargetDivisionList = (ii<(int)DataSetDef.ENUM_DOMINION.LAST)?BTL_Player:BTL_Enemy;
					for( int jj = 0; jj < battleDivision[ii].divs.Count; jj++ ) {
						if( battleDivision[ii].CheckAlive( jj )){
							battleDivision[ii].unit[jj].skills.skills.BattleRoundContinueSkillExecCalc2(battleDivision[ii],TargetDivisionList,battleDivision[ii].unit[jj]);
							// After the third pass, each unit also runs F009 through
							// BattleSkillExecCalcMax against the same target list.
							battleDivision[ii].unit[jj].skills.skills.BattleSkillExecCalcMax("F009",battleDivision[ii],TargetDivisionList,battleDivision[ii].unit[jj],null);
						}
					}
				}
			}
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					battleDivision[ii].AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive2,SkillConfig.SkillBase.SkillTiming.継続);
					battleDivision[ii].AssistSkillExecCalc(SkillConfig.SkillBase.SkillHierarchy.Passive2,SkillConfig.SkillBase.SkillTiming.ラウンド継続);
				}
			}

			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					for( int jj = 0; jj < battleDivision[ii].divs.Count; jj++ ) {
						if( battleDivision[ii].CheckAlive( jj )){
							// Poison (CalcH103[0] as power) and freeze (CalcH114[0]) add to the
							// unit's BattleDamages instead of changing HP here. Both read current
							// HP: HP 300 with power 20 adds 60.
							if(battleDivision[ii].unit[jj].work.CalcH103[0]>0){
								battleDivision[ii].unit[jj].work.BattleDamages += (int)(double)SkillPoison(battleDivision[ii].unit[jj],"H105","毒化攻撃",battleDivision[ii].unit[jj].work.CalcH103[0],battleDivision[ii].work.CalcG001[0]);
							}
							if(battleDivision[ii].unit[jj].work.CalcH114[0]>0){
								battleDivision[ii].unit[jj].work.BattleDamages += (int)(double)SkillFreeze(battleDivision[ii].unit[jj],"H101","凍結攻撃");
							}
						}
					}
				}
			}

			// Same absorption averaging as at battle start, applied after the poison and freeze
			// damage is booked.
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					if(battleDivision[ii].work.Absorption>0){
						battleDivision[ii].work.Absorption = 0;
						for( int jj = 0; jj < battleDivision[ii].unit.Count; jj++ ) {
							if( battleDivision[ii].CheckAlive( jj )){
								if( battleDivision[ii].unit[jj].work.Absorption>0 ){
									battleDivision[ii].work.Absorption += (int)(double)((DOUBLE)(float)battleDivision[ii].unit[jj].work.Absorption / (DOUBLE)(float)battleDivision[ii].CheckUnit());
								}
							}
						}
					}
				}
			}
			AllBattleCalcTimingSkillExecCalc();
			for( int ii =0; ii< battleDivision.Count; ii++){
				if( battleDivision[ii].ENABLE ){
					DawnSkillFluctuation(battleDivision[ii],(int)DataSetDef.DIVISION_TIMING.END);
				}
			}
			// FoolsLie runs last, after fluctuation; GetInitiative also calls it before building
			// the next order.
			FoolsLie();
			return list;
		}

	}
}
