using System;
using System.Collections.Generic;
using System.Linq;
using SkillConfig;

namespace DataSet
{
	/// <summary>
	/// A division; divs holds the army indices of its units (-1: empty place), in the player's army
	/// for dominion 0 and in the enemy army otherwise. index is its place in its side's list
	/// (-1: not placed); leader, assistUnitPosition[0] and tactics.user are places in divs.
	/// enemyDivision is the template an enemy division is built from: the enemy-division table's
	/// entry at its index (null for the player's).
	/// </summary>
	[Serializable]
	public class DivisionData
	{
		public int index = DataSetDef.NONINDEX;
		public string unique = "";
		public int dominion;
		public List<int> divs = DataSetDef.SetInitialize( DataSetDef.DIVISIONDATASET_DIVS, DataSetDef.NONINDEX );
		public int leader;
		public List<int> assistUnitPosition = new List<int> { DataSetDef.NONINDEX };
		public int force;
		public int policy = -1;
		public int alignment = -1;
		public TacticalData tactics = new TacticalData();
		public BattleSkillWork work = new BattleSkillWork();

		public DivisionDataSet enemyDivision { get { return dominion == 0 || index < 0 ? null : UserDataSet.enemyDivisions[ index ]; } }

		List<UnitData> army { get { return dominion == 0 ? UserDataSet.Save.unitData.player : UserDataSet.Save.unitData.enemy; } }

		/// <summary>The units by place (null: empty); each unit's location is its place.</summary>
		public List<UnitData> unit
		{
			get
			{
				var a = army;
				var ret = new List<UnitData>();
				for ( int i = 0 ; i < divs.Count ; i++ ) {
					var ud = divs[ i ] > DataSetDef.NONINDEX && divs[ i ] < a.Count ? a[ divs[ i ] ] : null;
					if ( ud != null ) ud.location = i;
					ret.Add( ud );
				}
				return ret;
			}
		}

		/// <summary>The unit duidx takes the place of suidx in the division, with its state.</summary>
		public void SwitchUnit( int suidx, int duidx )
		{
			int pos = divs.IndexOf( suidx );
			if ( pos < 0 ) return;
			divs[ pos ] = duidx;
			var player = UserDataSet.Save.unitData.player;
			player.Find( a => a.index == duidx ).SetSwitch( player.Find( a => a.index == suidx ) );
		}

		// ------------------------------------------------------------ counts and checks
		public int DOMINIONS { get { return dominion == 0 ? 0 : 1; } }
		public bool PLAYER { get { return dominion == 0; } }
		public bool CheckUnit( int i ) { return i > DataSetDef.NONINDEX && i < divs.Count && unit[ i ] != null; }
		public int CheckUnit() { return unit.Count( a => a != null ); }
		public bool CheckAlive( int i ) { return CheckUnit( i ) && !unit[ i ].DEATH; }
		public int CheckAlive() { return GetAliveUnitData().Count; }
		public bool CheckDeath( int i ) { return CheckUnit( i ) && unit[ i ].DEATH; }
		/// <summary>Placed on the field with a unit still standing.</summary>
		public bool ENABLE { get { return index > DataSetDef.NONINDEX && CheckAlive() > 0; } }
		public bool DEATHALL { get { return CheckUnit() > 0 && CheckAlive() == 0; } }
		public bool ALIVELEADER { get { return CheckAlive( leader ); } }
		public bool ALIVEASSISTUNIT { get { return CheckAlive( assistUnitPosition[ 0 ] ); } }
		public List<UnitData> GetUnitData() { return unit.FindAll( a => a != null ); }
		public List<UnitData> GetAliveUnitData() { return unit.FindAll( a => a != null && !a.DEATH ); }
		public int GetDivsIndex( int unitIndex ) { return divs.IndexOf( unitIndex ); }
		public int MAXCOST { get { return GetUnitData().Sum( a => a.unitDatas.cost ); } }
		/// <summary>Total P010 (ranged support) power of the standing units.</summary>
		public List<int> TOTALP010 { get { return new List<int> { GetAliveUnitData().Sum( a => a.skills.skills.GetSkillIdPowerValue( "P010" )[ 0 ] ) }; } }
		/// <summary>Summed POW, DEF, SPD, WIS, HP and max HP of the units.</summary>
		public List<int> STATUS
		{
			get
			{
				var u = GetUnitData();
				return new List<int> { u.Sum( a => a.POW ), u.Sum( a => a.DEF ), u.Sum( a => a.SPD ), u.Sum( a => a.WIS ), u.Sum( a => a.HP ), u.Sum( a => a.MAXHPBATTLE ) };
			}
		}

		// ------------------------------------------------------------ HP
		public void SetBattleHPAll() { GetUnitData().ForEach( a => a.SetBattleHP() ); }
		public void ClearBattleHPAll() { GetUnitData().ForEach( a => a.hp.SetMaxPer( 100 ) ); }
		public void BattleDamagesInit() { GetUnitData().ForEach( a => a.work.BattleDamages = 0 ); }
		public void HP0All() { GetUnitData().ForEach( a => a.hp.now = 0 ); }
		public void HP1All() { GetUnitData().ForEach( a => a.hp.now = 1 ); }

		/// <summary>
		/// Takes dmg (a negative one heals) from the unit at loc; the side's barrier
		/// (divisionField[DOMINIONS]) takes a hit first, as far as it lasts. Returns what it took.
		/// </summary>
		public int SubHP( int loc, int dmg, List<DivisionData> side ) { return SubHP( loc, dmg, 0 ); }
		/// <summary>As SubHP, but HP stays at 1 or more: opening damage cannot kill.</summary>
		public int Sub1HP( int loc, int dmg ) { return SubHP( loc, dmg, 1 ); }
		int SubHP( int loc, int dmg, int floor )
		{
			var ud = unit[ loc ];
			var field = UserDataSet.Save.divisionField[ DOMINIONS ];
			int sub = dmg > 0 ? Math.Min( dmg, Math.Max( 0, field.barrier ) ) : 0;
			field.barrier -= sub;
			int hp = ud.hp.now - ( dmg - sub );
			ud.hp.now = Math.Min( ud.MAXHPBATTLE, Math.Max( Math.Min( floor, ud.hp.now ), hp ) );
			return sub;
		}

		// ------------------------------------------------------------ targets
		/// <summary>
		/// The target from opp for the division at myIdx: the current one while its unit stands,
		/// else the facing division (or the first one standing) and its GetTargetDEFHP unit.
		/// </summary>
		public List<int> CheckTargetDivUnit( List<DivisionData> opp, int myIdx, int curDiv, int curUnit )
		{
			if ( curDiv > DataSetDef.NONINDEX && curDiv < opp.Count && opp[ curDiv ].ENABLE && opp[ curDiv ].CheckAlive( curUnit ) ) {
				return new List<int> { curDiv, curUnit };
			}
			int d = myIdx > DataSetDef.NONINDEX && myIdx < opp.Count && opp[ myIdx ].ENABLE ? myIdx : Math.Max( 0, opp.FindIndex( a => a.ENABLE ) );
			return new List<int> { d, opp[ d ].GetTargetDEFHP( opp[ d ].leader ) };
		}
		/// <summary>The unit attacks aim at: the leader while it stands, else the one with most HP.</summary>
		public int GetTargetDEFHP( int leader )
		{
			if ( CheckAlive( leader ) ) return leader;
			var alive = GetAliveUnitData();
			return alive.Count == 0 ? DataSetDef.NONINDEX : alive.OrderByDescending( a => a.HP ).First().location;
		}
		/// <summary>The same place while its unit stands, else a new GetTargetDEFHP pick.</summary>
		public int ChangeTarget( int loc )
		{
			return CheckAlive( loc ) ? loc : GetTargetDEFHP( leader );
		}

		/// <summary>
		/// A unit's normal attack from place uIdx on opp's division tgtDiv, unit tgtUnit (re-picked
		/// when down): the unit hit and, by the attacker's range (UnitDataSet.range), the others
		/// of its column (2), of its row (3), of both (4) or of the whole division (6).
		/// </summary>
		public List<BattleSelectTarget> SetSelectTarget( int uIdx, List<DivisionData> players, List<DivisionData> enemys, int targetDiv, int targetUnit, bool normal, bool flgJ007 )
		{
			var pair = CheckTargetDivUnit( enemys, targetDiv, targetDiv, targetUnit );
			var att = unit[ uIdx ];
			var rst = new BattleSelectTarget { division = pair[ 0 ], flgJ007 = att.skills.skills.GetSkillIdActiveCount( "J007" ) > 0, flgJ031 = att.skills.skills.GetSkillIdActiveCount( "J031" ) > 0 };
			rst.units = Range( enemys[ pair[ 0 ] ], pair[ 1 ], att.unitDatas.range );
			return new List<BattleSelectTarget> { rst };
		}
		/// <summary>
		/// A skill's targets by STR_EFFECT_TARGET: 敵軍 picks from enemys (the chooser's foes),
		/// 自軍 from players at location (unit index); 単体 one unit, 一列 its row, 全体 the whole
		/// division, 陣営 every standing division of that side.
		/// </summary>
		public List<BattleSelectTarget> SetSelectTarget( List<DivisionData> players, List<DivisionData> enemys, string target, int location, int index, int targetDiv, int targetUnit, SkillBase.SkillTiming timing )
		{
			bool friend = target.StartsWith( "自軍" );
			var list = friend ? players : enemys;
			var pair = friend ? CheckTargetDivUnit( players, location, location, index ) : CheckTargetDivUnit( enemys, targetDiv, targetDiv, targetUnit );
			var ret = new List<BattleSelectTarget>();
			for ( int d = 0 ; d < list.Count ; d++ ) {
				if ( target.EndsWith( "陣営" ) ? list[ d ].ENABLE : d == pair[ 0 ] ) {
					int r = target.EndsWith( "単体" ) ? 1 : target.EndsWith( "一列" ) ? 3 : 6;
					ret.Add( new BattleSelectTarget { friend = friend, division = d, units = Range( list[ d ], d == pair[ 0 ] ? pair[ 1 ] : list[ d ].GetTargetDEFHP( list[ d ].leader ), r ) } );
				}
			}
			return ret;
		}
		static List<int> Range( DivisionData dd, int start, int range )
		{
			var ret = new List<int> { start };
			for ( int i = 0 ; i < dd.divs.Count ; i++ ) {
				bool col = i % 3 == start % 3, row = i / 3 == start / 3;
				if ( i != start && dd.CheckAlive( i ) && ( range >= 6 || ( range != 3 && range > 1 && col ) || ( range >= 3 && row ) ) ) ret.Add( i );
			}
			return ret;
		}

		// ------------------------------------------------------------ tactics
		public void ClearTacticsData() { tactics = new TacticalData(); }
		public void SetEnableTacticsSkill() { work.enableTacticsSkill = (int)DataSetDef.ENUM_ENABLETACTICSSKILL.使用中; }
		/// <summary>Fills the chosen tactic's timing from the master (the target is the division's).</summary>
		public void SetTactics( List<DivisionData> players, List<DivisionData> enemys, int targetDiv, int targetUnit )
		{
			var t = UserDataSet.tacticsDataSet.Find( a => a.id == tactics.id );
			if ( t != null ) tactics.timing = t.timing;
		}
		/// <summary>The AI's choice: the first tactic of the first standing unit, leader first, that has one.</summary>
		public void SetSelectTactics( List<DivisionData> players, List<DivisionData> enemys )
		{
			foreach ( var ud in GetAliveUnitData().OrderBy( a => a.location != leader ) ) {
				var t = UserDataSet.tacticsDataSet.Find( a => ud.unitDatas.tactics.Contains( a.id ) );
				if ( t != null ) {
					tactics = new TacticalData { id = t.id, index = t.index, name = t.name, timing = t.timing, user = ud.location };
					return;
				}
			}
		}

		// ------------------------------------------------------------ skills
		/// <summary>Number of active skills of these names on the standing units.</summary>
		public int GetActiveSkills( params string[] names )
		{
			return GetAliveUnitData().Sum( a => a.skills.skills.skill.Count( s => s.active && names.Contains( s.name ) ) );
		}
		public void SetExecActiveAll() { GetUnitData().ForEach( a => a.skills.skills.SetExecActiveAll() ); }
		/// <summary>H101 愚者の嘘: the first n active skills of each unit may not run this round.</summary>
		public void LockExecActiveBase( int n ) { GetUnitData().ForEach( a => a.skills.skills.skill.FindAll( s => s.active ).Take( n ).ToList().ForEach( s => s.LockExecActive() ) ); }
		public bool CheckJ024() { return GetAliveUnitData().Exists( a => a.skills.skills.GetSkillIdActiveCount( "J024" ) > 0 ); }
		/// <summary>{summed, highest} H001 power of the standing units.</summary>
		public List<int> GetH001()
		{
			var p = GetAliveUnitData().ConvertAll( a => a.skills.skills.GetSkillIdPowerValue( "H001" )[ 0 ] );
			return new List<int> { p.Sum(), p.Count == 0 ? 0 : p.Max() };
		}
		public void ClearJ021J022()
		{
			foreach ( var ud in GetUnitData() ) {
				ud.work.CalcJ021 = DataSetDef.SetInitialize( 2, 0 ); ud.work.CalcJ022 = DataSetDef.SetInitialize( 2, 0 ); ud.work.CalcJ022_2 = DataSetDef.SetInitialize( 2, 0 );
				ud.work.Recoverys = 0;
			}
		}
		/// <summary>Removes every ailment (STR_TAGAILMENT) from the units; true where one went.</summary>
		public List<bool> DelAilment2All()
		{
			return unit.ConvertAll( a => a != null && a.skills.skills.skill.RemoveAll( s => DataSetDef.STR_TAGAILMENT.Contains( s.id ) ) > 0 );
		}
		/// <summary>Q001 配置: the places the units shift by, the summed Q001 power.</summary>
		public int ExecSkillQ() { return GetAliveUnitData().Sum( a => a.skills.skills.GetSkillIdPowerValue( "Q001" )[ 0 ] ) % divs.Count; }
		/// <summary>Rotates the places by n (leader, assist and tactics user with them); BackUpDivLeaderPop undoes it.</summary>
		public void ShiftDivs( int n )
		{
			if ( n == 0 ) return;
			int c = divs.Count;
			var old = new List<int>( divs );
			for ( int i = 0 ; i < c ; i++ ) divs[ ( i + n ) % c ] = old[ i ];
			leader = ( leader + n ) % c;
			if ( assistUnitPosition[ 0 ] > DataSetDef.NONINDEX ) assistUnitPosition[ 0 ] = ( assistUnitPosition[ 0 ] + n ) % c;
			if ( tactics.user > DataSetDef.NONINDEX ) tactics.user = ( tactics.user + n ) % c;
			work.shiftCount = n;
		}
		/// <summary>The division's units' skills of the division (師団) kind and of this hierarchy and timing, on the division and every standing unit.</summary>
		public void AssistSkillExecCalc( SkillBase.SkillHierarchy hierarchy, SkillBase.SkillTiming timing )
		{
			var src = GetAliveUnitData().SelectMany( a => a.skills.skills.GetLegionPassiveSkill() ).Where( s => s.hierarchy == hierarchy && s.timing == timing ).ToList();
			SkillsControl.Exec( work, src );
			GetAliveUnitData().ForEach( a => SkillsControl.Exec( a.work, src ) );
		}
		public void AllBattleCalcTimingSkillExecCalc() { GetAliveUnitData().ForEach( a => AllBattleCalcTimingSkillExecCalc( a ) ); }
		public void AllBattleCalcTimingSkillExecCalc( UnitData ud ) { ud.skills.skills.ExecTiming( ud.work, SkillBase.SkillTiming.計算 ); }
		public void AllTimingSkillExecCalc( List<DivisionData> opp ) { GetAliveUnitData().ForEach( a => a.skills.skills.ExecTiming( a.work, SkillBase.SkillTiming.オール ) ); }
		public void LegionAllTimingSkillExecCalc( List<DivisionData> opp ) { SkillsControl.Exec( work, GetAliveUnitData().SelectMany( a => a.skills.skills.GetLegionPassiveSkill() ).Where( s => s.timing == SkillBase.SkillTiming.オール ).ToList() ); }
		/// <summary>Clears the supply lists (L, M, N) the timing skills fill again.</summary>
		public void BTL_InitCalcL1M1N1()
		{
			work.CalcL04Status = DataSetDef.SetInitialize( work.CalcL04Status.Count, 0 );
			foreach ( var w in GetUnitData().Select( a => a.work ) ) {
				w.CalcL1_ = DataSetDef.SetInitialize( 2, 0 ); w.CalcL1L = DataSetDef.SetInitialize( 2, 0 ); w.CalcM1_ = DataSetDef.SetInitialize( 2, 0 );
				w.CalcM1L = DataSetDef.SetInitialize( 2, 0 ); w.CalcN1_ = DataSetDef.SetInitialize( 2, 0 ); w.CalcN1L = DataSetDef.SetInitialize( 2, 0 );
				w.CalcL03Status = DataSetDef.SetInitialize( w.CalcL03Status.Count, 0 ); w.CalcM03Status = DataSetDef.SetInitialize( w.CalcM03Status.Count, 0 ); w.CalcN03Status = DataSetDef.SetInitialize( w.CalcN03Status.Count, 0 );
			}
		}
		/// <summary>Clears the C and E lists and their stacked copies.</summary>
		public void BTL_InitCalcCE()
		{
			foreach ( var w in GetUnitData().Select( a => a.work ).Append( work ) ) {
				foreach ( var f in typeof( BattleSkillWork ).GetFields() ) {
					if ( f.FieldType == typeof( List<int> ) && ( f.Name.StartsWith( "CalcC" ) || f.Name.StartsWith( "CalcE" ) ) ) f.SetValue( w, DataSetDef.SetInitialize( 2, 0 ) );
				}
			}
		}
		/// <summary>Clears the lists the division's skills of the division kind fill.</summary>
		public void BTL_InitCalcLegion() { SkillsControl.Clear( work, GetUnitData().SelectMany( a => a.skills.skills.skill ).Where( s => s.category == (int)DataSetDef.ENUM_PASSIVEDATASET_TYPE.師団 ).Select( s => s.id ) ); }
		/// <summary>After an ailment lands: the division's G001-G005 guards from its standing units.</summary>
		public void SetG001005() { SkillsControl.Exec( work, GetAliveUnitData().SelectMany( a => a.skills.skills.GetSkillIdActive( "G001", "G002", "G003", "G004", "G005" ) ).ToList() ); }
		/// <summary>R005: the division's wage cut (percent), from its units.</summary>
		public void SkillR005ExecCalc() { SkillsControl.Exec( work, GetAliveUnitData().SelectMany( a => a.skills.skills.GetSkillIdActive( "R005" ) ).ToList() ); }
		/// <summary>
		/// The reward skills after a battle: R003 (treasure hunt) sums up, each R004 adds one crush
		/// money roll at the rarity its power names (1..ITEM_RARE_COUNT).
		/// </summary>
		public void SkillBattlePay()
		{
			var alive = GetAliveUnitData();
			SkillsControl.Exec( work, alive.SelectMany( a => a.skills.skills.GetSkillIdActive( "R003" ) ).ToList() );
			foreach ( var s in alive.SelectMany( a => a.skills.skills.GetSkillIdActive( "R004" ) ) ) {
				work.CalcR004[ Math.Min( DataSetDef.ITEM_RARE_COUNT, Math.Max( 1, s.power ) ) - 1 ]++;
			}
		}
		/// <summary>Round end: a skill with a count (ailments, tactic buffs) loses one and goes at 0.</summary>
		public void RoundEnd()
		{
			foreach ( var ud in GetUnitData() ) {
				ud.skills.skills.skill.RemoveAll( s => s.count == 1 );
				ud.skills.skills.skill.ForEach( s => { if ( s.count > 1 && s.count < SkillBase.MAXCOUNT ) s.count--; } );
			}
		}
	}
}
