using System;
using System.Collections.Generic;
using System.Linq;
using SkillConfig;

namespace DataSet
{
	/// <summary>
	/// A unit of the army. id names its master record (unitDatas); index is its position in the
	/// army list and division the division it serves in (DIVISION; NONINDEX: none). release and
	/// standby hold UnitAvailability and UnitStandbyStatus; titles[0] and [1] are its prefix and
	/// suffix title.
	/// In battle: location is its place in its division, status its battle status (worked out by
	/// GetStatusRefresh and SetBattleStatusAll), work the round's skill sums, skills its skills.
	/// </summary>
	[Serializable]
	public class UnitData
	{
		public string id;
		public string unique = "";
		public int index;
		public int release;
		public int standby;
		public int division = DataSetDef.NONINDEX;
		public int dominion;
		public int valor;
		public int loyalty = DataSetDef.INIT_UNITDATA_LOYALTY;
		public LevelData levelData = new LevelData();
		public List<TitleDataSet> titles = new List<TitleDataSet> { new TitleDataSet(), new TitleDataSet() };
		public List<string> equip = new List<string>();
		public HpData hp = new HpData();
		public RankingData ranking = new RankingData();
		public bool EnemyDivision;
		public int location = DataSetDef.NON_UNITDATA_LOCATION;
		public UnitStatusData status = new UnitStatusData();
		public BattleSkillWork work = new BattleSkillWork();
		public UnitSkills skills = new UnitSkills();

		public UnitData() { skills.skills.unit = this; }
		/// <summary>A new unit of master uds at army place index, serving in division (NONINDEX: none).</summary>
		public UnitData( UnitDataSet uds, int index, int division ) : this()
		{
			id = uds.id;
			unique = uds.name;
			this.index = index;
			this.division = division;
			hp.now = hp.max = MAXHPBATTLE;
		}
		/// <summary>A copy for a calculation: own HP, status and skill list, the same work.</summary>
		public UnitData( UnitData ud ) : this()
		{
			Set( ud );
			skills.skills.skill = new List<SkillBase>( ud.skills.skills.skill );
		}
		/// <summary>Takes ud's identity, HP and status (the battle's backup of a unit).</summary>
		public void Set( UnitData ud )
		{
			id = ud.id; unique = ud.unique; index = ud.index; division = ud.division; dominion = ud.dominion; location = ud.location;
			levelData = ud.levelData; titles = ud.titles; loyalty = ud.loyalty; work = ud.work;
			hp = new HpData { now = ud.hp.now, max = ud.hp.max, per = ud.hp.per };
			status = new UnitStatusData { pow = ud.status.pow, def = ud.status.def, spd = ud.status.spd, wis = ud.status.wis };
		}

		UnitDataSet master;
		public UnitDataSet unitDatas
		{
			get
			{
				if ( master == null || master.id != id ) master = LDUnitDataSet.Instance.Find( a => a.id == id );
				return master;
			}
		}

		public DivisionData DIVISION { get { return UserDataSet.Save.divisions.player[ division ]; } }

		public string tribe { get { return unitDatas.tribe; } }
		public string special { get { return unitDatas.special; } }
		public List<int> divine { get { return unitDatas.divine; } }
		public int pay { get { return unitDatas.pay; } }
		public int DOMINIONS { get { return dominion == 0 ? 0 : 1; } }
		public int LEVEL { get { return levelData.level; } }
		public int HP { get { return hp.now; } }
		public bool DEATH { get { return hp.now <= 0; } }
		/// <summary>Master HP grown by level: +10% of the level-1 value per level.</summary>
		public int MAXHPBATTLE { get { return Grow( unitDatas.hp ); } }
		public int POW { get { return status.pow; } }
		public int DEF { get { return status.def; } }
		public int SPD { get { return status.spd; } }
		public int WIS { get { return status.wis; } }
		int Grow( int v ) { return v * ( 9 + LEVEL ) / 10; }

		/// <summary>Sets the dominion the unit's status is computed for and works it out without division buffs.</summary>
		public void GetStatusRefresh( int dominion )
		{
			this.dominion = dominion;
			CalcStatus( null );
		}
		public void CalcStatus() { CalcStatus( null ); }
		/// <summary>The battle status with divFrom's buffs (its L04 supply and its tactics changes).</summary>
		public void SetBattleStatusAll( DivisionData divFrom, DivisionData divTo, List<DivisionData> battleDivision )
		{
			CalcStatus( divFrom );
		}
		/// <summary>
		/// Each status (ENUM_STATUS order) is the master's grown by level, plus the titles' bonus,
		/// then raised by the percent ([2s]) and flat ([2s+1]) pairs of the unit's L03 and N03
		/// lists, lowered by M03's and by a reduction ailment (H109-H112, its power in percent);
		/// L1_ raises all four, M1_ lowers DEF. The division adds its L04 pair and tactics Add-Sub.
		/// </summary>
		void CalcStatus( DivisionData dd )
		{
			var m = unitDatas;
			var b = new List<int> { m.pow, m.def, m.spd, m.wis };
			var v = new int[ 4 ];
			for ( int s = 0 ; s < 4 ; s++ ) {
				int pct = work.CalcL03Status[ s * 2 ] + work.CalcN03Status[ s * 2 ] - work.CalcM03Status[ s * 2 ] + work.CalcL1_[ 0 ] - ( s == 1 ? work.CalcM1_[ 0 ] : 0 )
					- skills.skills.GetSkillIdPowerValue( DataSetDef.STR_TAGAILMENT[ (int)DataSetDef.TagAilment.攻撃削減状態 + s ] )[ 0 ];
				int flat = titles.Sum( t => t == null ? 0 : t.status[ s ] ) + work.CalcL03Status[ s * 2 + 1 ] + work.CalcN03Status[ s * 2 + 1 ] - work.CalcM03Status[ s * 2 + 1 ] + work.CalcL1_[ 1 ] - ( s == 1 ? work.CalcM1_[ 1 ] : 0 );
				if ( dd != null ) flat += dd.work.CalcL04Status[ s * 2 ] + dd.work.CalcL04Status[ s * 2 + 1 ] + dd.work.divTacticsStatusAdd[ s ] - dd.work.divTacticsStatusSub[ s ];
				v[ s ] = Math.Max( 0, Grow( b[ s ] ) * ( 100 + pct ) / 100 + flat );
			}
			status.pow = v[ 0 ]; status.def = v[ 1 ]; status.spd = v[ 2 ]; status.wis = v[ 3 ];
			hp.max = MAXHPBATTLE;
		}
		/// <summary>Battle start: full HP at the percent the unit went in with (at least 1).</summary>
		public void SetBattleHP()
		{
			hp.max = MAXHPBATTLE;
			hp.now = Math.Max( 1, hp.max * hp.per / 100 );
		}

		/// <summary>Round start: the unit acts in the order of its speed.</summary>
		public void BTL_InitBattleRoundStart()
		{
			work.initiative = SPD;
		}
		/// <summary>The base skills of the master, and the skills of the unit's titles.</summary>
		public void SetBaseSkill( UnitDataSet uds, int dominion )
		{
			skills.skills.skill.Clear();
			uds.skills.ForEach( s => skills.AddSkillsId( s ) );
			titles.FindAll( t => !string.IsNullOrEmpty( t.skill ) ).ForEach( t => skills.AddSkillsId( t.skill ) );
		}
		/// <summary>The leader's skill of the master, for the division at battle place divisionLocation.</summary>
		public void SetLeaderSkill( int divisionLocation )
		{
			if ( !string.IsNullOrEmpty( unitDatas.leader ) ) skills.AddSkillsId( unitDatas.leader );
		}
		/// <summary>Has a skill that works on the whole division (ENUM_PASSIVEDATASET_TYPE.師団).</summary>
		public bool CheckLegionSkill()
		{
			return skills.skills.GetLegionPassiveSkill().Count > 0;
		}

		/// <summary>Block: the J012 power in percent, 25 less per I027 (block piercing) of the attacker, plus corval.</summary>
		public bool BTL_CheckBlock( int i027 ) { return BTL_CheckBlock( i027, 0 ); }
		public bool BTL_CheckBlock( int i027, int corval )
		{
			return skills.skills.GetSkillIdPowerValue( "J012" )[ 0 ] - i027 * 25 + corval > DataSetDef.Rand100();
		}
		/// <summary>
		/// Critical: a chance of half the speed lead over def in percent; a hit is worth +50%
		/// (kept in work.criticalDamageUP). Returns the bonus, 0 without a critical.
		/// </summary>
		public int BTL_CriticalDamageUp( UnitData def )
		{
			return work.criticalDamageUP = ( SPD - def.SPD ) / 2 > DataSetDef.Rand100() ? 50 : 0;
		}
		/// <summary>Parry: the J013 power in percent.</summary>
		public bool BTL_CheckParrying()
		{
			return skills.skills.GetSkillIdPowerValue( "J013" )[ 0 ] > DataSetDef.Rand100();
		}
		/// <summary>Evade (次元斬撃 only): the J015 power in percent plus corval.</summary>
		public bool BTL_CheckEvade( DivisionData dd, UnitData att, int corval )
		{
			return skills.skills.GetSkillIdPowerValue( "J015" )[ 0 ] + corval > DataSetDef.Rand100();
		}

		/// <summary>The wage after the division's R005 cut (percent).</summary>
		public int Payment( int r005 )
		{
			return Math.Max( 0, unitDatas.cost * ( 100 - r005 ) / 100 );
		}
		/// <summary>An unpaid unit leaves service: it is no longer in the army or placeable.</summary>
		public void ForcedReject()
		{
			release = (int)UnitAvailability.Standby;
			standby = (int)UnitStandbyStatus.Null;
		}

		public void LogSkill()
		{
			UnityEngine.Debug.Log( unique + ": " + string.Join( "/", skills.skills.skill.ConvertAll( a => a.id + ( a.active ? "" : "(-)" ) ) ) );
		}

		/// <summary>Swaps the state of the army place with fud: experience, valor, titles, equipment, division, release and standby.</summary>
		public void SetSwitch( UnitData fud )
		{
			var lv = levelData; levelData = fud.levelData; fud.levelData = lv;
			var ti = titles; titles = fud.titles; fud.titles = ti;
			var eq = equip; equip = fud.equip; fud.equip = eq;
			int v = valor; valor = fud.valor; fud.valor = v;
			v = division; division = fud.division; fud.division = v;
			v = release; release = fud.release; fud.release = v;
			v = standby; standby = fud.standby; fud.standby = v;
		}

		public void RemoveEquipAll()
		{
			equip.Clear();
		}

		/// <summary>Puts the title in slot pos (0 prefix, 1 suffix).</summary>
		public void SetSkillTitleSkill( int pos, int titleIndex, TitleDataSet tds )
		{
			titles[ pos ] = tds;
		}

		public void SetValor( int value )
		{
			valor = value;
		}
	}

	/// <summary>HP in battle; per is the percent a unit goes into its next battle with.</summary>
	[Serializable]
	public class HpData
	{
		public int now;
		public int max;
		public int per = 100;
		public int PER { get { return max > 0 ? now * 100 / max : 0; } }
		public void SetMaxPer( int p )
		{
			per = p;
			now = max * p / 100;
		}
	}

	/// <summary>A unit's battle status.</summary>
	[Serializable]
	public class UnitStatusData
	{
		public int pow;
		public int def;
		public int spd;
		public int wis;
	}

	/// <summary>A unit's record: times it fell.</summary>
	[Serializable]
	public class RankingData
	{
		public int death;
	}
}
