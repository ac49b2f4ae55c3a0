using System.Collections.Generic;
using System.Linq;
using BattleSystem;
using DataSet;
using UnityEngine;
using Xunit;
using static DataSetDef;

// BattleCalc's rules on the data model and the skill engine. A battle is set up with the
// calls BattleExec.InitBattleUnit makes (divisions, status, targets, tactics): the new game's
// division 0 against enemy template 16, on the damage check's scene (Damage.Load: BattleCalc on
// the object named STR_BATTLECALC, where the skill engine finds it).
[Collection( "save" )]
public class BattleCalcTests
{
	static SaveData Save => UserDataSet.Save;

	static BattleCalc Battle( System.Action<SaveData> edit = null, int enemies = 1 )
	{
		var calc = Damage.Load( 5 ).calc;
		// The tactics read the battle's controller too.
		Damage.Set( calc, "ctrl", calc.gameObject.AddComponent<BattleControl>() );
		Save.gameData.selecter = true;
		Save.gameData.battleData.player = new List<int> { 0 };
		Save.gameData.battleData.enemy = Enumerable.Range( 0, enemies ).ToList();
		for ( int i = 0 ; i < enemies ; i++ ) Save.divisions.enemy.Add( new DivisionData { index = 16, dominion = 3 } );
		Save.divisions.CreateEnemyUnits( Save.divisions.enemy, 0 );
		edit?.Invoke( Save );
		calc.SetBattleData();
		calc.InitStatusDivisionAll();
		calc.CreateTargetList( calc.BTL_Player, calc.BTL_Enemy );
		calc.InitTactics();
		return calc;
	}
	static DivisionData P( BattleCalc c ) => c.BTL_Player[ 0 ];
	static DivisionData E( BattleCalc c ) => c.BTL_Enemy[ 0 ];
	static List<string> Act( BattleCalc c, UnitData ud )
	{
		var back = SetInitialize<DivisionData>( 2 );
		bool cont = false;
		return c.SkillBattleUnitProc( c.initiativeList.First( a => a.unit == ud ), ref back, ref cont );
	}

	[Fact]
	public void Initiative_BySpeedStableOnTies_WithExtraAndConsecutiveAttacks()
	{
		var c = Battle();
		c.GetInitiative();
		// SPD grown by level: ベラ 60, シャーマン 52, アル 51, two ゴブリン Lv6 37, two Lv4 32, オーク 25.
		Assert.Equal( new[] { "U05", "E03", "U00", "E01", "E01", "E01", "E01", "E02" }, c.initiativeList.Select( a => a.unit.id ) );
		Assert.Equal( new[] { 1, 2, 4, 5 }, c.initiativeList.Skip( 3 ).Take( 4 ).Select( a => a.uIdx ) );
		Assert.Equal( new[] { 0, 1, 0, 1, 1, 1, 1, 1 }, c.initiativeList.Select( a => a.side ) );

		// I013 200: two extra attacks right after the unit; I030 stops them.
		P( c ).unit[ 1 ].skills.AddSkillsId( "I013", 200 );
		c.GetInitiative();
		Assert.Equal( new[] { "U05", "U05", "U05", "E03" }, c.initiativeList.Take( 4 ).Select( a => a.unit.id ) );
		P( c ).unit[ 1 ].skills.AddSkillsId( "I030", 1 );
		c.GetInitiative();
		Assert.Equal( new[] { "U05", "E03" }, c.initiativeList.Take( 2 ).Select( a => a.unit.id ) );

		// I005 3: consecutive attacks, one fewer than the enemy divisions standing.
		c = Battle( null, 2 );
		P( c ).unit[ 0 ].skills.AddSkillsId( "I005", 3 );
		c.GetInitiative();
		Assert.Equal( new[] { "U05", "E03", "E03", "U00", "U00", "E01" }, c.initiativeList.Take( 6 ).Select( a => a.unit.id ) );
	}

	[Fact]
	public void Targets_PackedPerDivision_RepickedWhenTheUnitFalls()
	{
		var c = Battle();
		Assert.Equal( new List<int> { 18 }, c.Player2EnemyTargetList );
		Assert.Equal( new List<int> { 0 }, c.Enemy2PlayerTargetList );

		// The enemy leader falls: the target moves to the standing unit with the most HP (ゴブリン Lv3, place 1).
		E( c ).unit[ 0 ].hp.now = 0;
		c.Set2Target( ENUM_BATTLE_SIDE.プレイヤー側, 0 );
		Assert.Equal( new List<int> { 0, 1 }, c.Player2EnemyTarget );
		c.SetTargetList();
		Assert.Equal( 19, c.Player2EnemyTargetList[ 0 ] );
		c.SetEnemyTarget( 0, 3, 4 );
		c.Set2Target( ENUM_BATTLE_SIDE.プレイヤー側, 0 );
		Assert.Equal( new List<int> { 0, 4 }, c.Player2EnemyTarget );

		// The enemy's shown division is read from the enemy cursor alone.
		c.currentDivision = new List<int> { NONINDEX, 0 };
		Assert.Equal( c.Enemy2PlayerTargetList[ 0 ], c.Enemy2PlayerCurrentDivision );
	}

	[Fact]
	public void UnitAttack_BySkillEngine_HitsThroughTheBarrier_InTagOrder()
	{
		var c = Battle();
		Save.divisionField[ 0 ].barrier = 30;
		c.GetInitiative();
		var orc = E( c ).unit[ 0 ];
		var al = P( c ).unit[ 0 ];
		orc.skills.AddSkillsId( "I016", 1 );	// no counter
		int hp = al.HP;
		var tags = Act( c, orc );

		// オーク POW 93 on アル DEF 68: 93 x (100 + 25 / 2) / 100 = 104; the barrier takes 30.
		Assert.Equal( 104, al.work.BattleDamages );
		Assert.Equal( hp - 74, al.HP );
		Assert.Equal( 0, Save.divisionField[ 0 ].barrier );
		Assert.Equal( 30, c.barrierAbsorption[ 0 ] );
		var codes = tags.Select( TagCode.Decode ).ToList();
		Assert.Equal( "modal", tags[ 0 ] );
		Assert.Equal( "restore", tags.Last() );
		Assert.Equal( new[] { "VersusPanelCode", "ActionCode", "UnitUpdateCode", "DiviUpdateCode", "ActionCode", "UnitUpdateCode", "DiviUpdateCode", "FieldDatacode" },
			codes.Skip( 1 ).Take( 8 ).Select( a => a.GetType().Name ) );
		var hit = (ActionCode)codes[ 5 ];
		Assert.Equal( ( 1, 0, "Hit", "104", al.HP ), ( hit.type, hit.num, hit.mode, hit.value, hit.hp[ 0 ] ) );
		Assert.Equal( 18, ( (ActionCode)codes[ 2 ] ).num );

		// A blow that kills: no counter, the loss is counted.
		al.hp.now = 10;
		orc.skills.skills.Del( "I016" );
		tags = Act( c, orc );
		Assert.True( al.DEATH );
		Assert.Equal( 1, Save.forceData.resultNow[ 3 ] );
		Assert.Equal( "Death", ( (UnitUpdateCode)TagCode.Decode( tags[ 6 ] ) ).life );
		Assert.Equal( orc.MAXHPBATTLE, orc.HP );

		// Standing, the defender strikes back on the attacker.
		al.hp.now = al.MAXHPBATTLE;
		Act( c, orc );
		Assert.True( orc.HP < orc.MAXHPBATTLE );
	}

	[Fact]
	public void Tactics_DamageAndRecovery_ByTheirFormulas()
	{
		var c = Battle( s => s.divisions.player[ 0 ].tactics = new TacticalData { id = "TAC001", index = 0, user = 0 } );
		c.GetInitiative();
		var al = P( c ).unit[ 0 ];
		var tags = c.SkillBattleTactics2( 0 );
		// 火炎陣 120 by アル (POW 102, Lv 8) on オーク DEF 59, no wall: 222 x (1.08 - 0.02 x √59) = 205.
		var orc = E( c ).unit[ 0 ];
		Assert.Equal( orc.MAXHPBATTLE - 205, orc.HP );
		Assert.Equal( 50, P( c ).force );
		Assert.Contains( tags, a => TagCode.Decode( a ) is CutinCode );
		Assert.Empty( c.SkillBattleTactics2( 0 ) );	// used: cleared

		// 癒しの雨 80 by ベラ (WIS 75, Lv 6) at round end: (80 + 75) x (1 + 0.01 (6 + correction)),
		// +50 for the same element (水: ベラ), -75 for the opposed one (火: アル).
		c = Battle( s => s.divisions.player[ 0 ].tactics = new TacticalData { id = "TAC003", index = 2, user = 1, timing = 2 } );
		c.GetInitiative();
		P( c ).unit[ 0 ].hp.now = 100;
		P( c ).unit[ 1 ].hp.now = 100;
		c.SkillBattleTactics4( 0 );
		Assert.Equal( 100 + 48, P( c ).unit[ 0 ].HP );
		Assert.Equal( 100 + 241, P( c ).unit[ 1 ].HP );
	}

	[Fact]
	public void OpeningCannotKill_ContinuingKills_AndRecoveryRevives()
	{
		// ベラ（黒） opens with 先制射撃 20: HP 520 x 20% x (100 + (POW 55 - DEF) / 2)%: 101 on オーク
		// (DEF 59), 115 on a ゴブリン Lv4 (DEF 32) with 10 HP left.
		var c = Battle( s => s.divisions.player[ 0 ].divs[ 1 ] = 2 );
		var weak = E( c ).unit[ 4 ];
		weak.hp.now = 10;
		int hp = E( c ).unit[ 0 ].HP;
		c.DawnSkillIgnition();
		Assert.Equal( hp - 101, E( c ).unit[ 0 ].HP );
		Assert.Equal( 1, weak.HP );

		// シャーマン's 呪いの波動 20 at round end: HP 540 x 20% x (100 + (WIS 90 - WIS) / 2)%, 138 on
		// アル and 135 on トマ; アル falls, トマ falls and comes back with リカバリ (10% of its HP).
		c = Battle( s => { s.divisions.player[ 0 ].divs[ 1 ] = 5; } );
		var al = P( c ).unit[ 0 ];
		var toma = P( c ).unit[ 1 ];
		al.hp.now = 100;
		toma.hp.now = 100;
		c.EndSkillIgnition();
		Assert.True( al.DEATH );
		Assert.Equal( 1, al.ranking.death );
		Assert.Equal( toma.MAXHPBATTLE / 10, toma.HP );
		Assert.Equal( 0, toma.ranking.death );
		Assert.Equal( 2, Save.forceData.resultNow[ 3 ] );
	}

	[Fact]
	public void Ailment_LandsWithAHit_AndPoisonsAtRoundEnd()
	{
		var c = Battle( s => s.divisions.player[ 0 ].divs[ 1 ] = -1 );
		c.GetInitiative();
		var al = P( c ).unit[ 0 ];
		var shaman = E( c ).unit[ 3 ];
		shaman.skills.skills.Del( "Z002" );
		shaman.skills.AddSkillsId( "I016", 1 );
		Act( c, shaman );
		Assert.Equal( 1, al.skills.skills.GetSkillIdActiveCount( "H103" ) );
		Assert.Contains( "H003", shaman.work.PanelAtt );
		int hp = al.HP;
		c.EndSkillIgnition();
		Assert.Equal( hp - hp * 10 / 100, al.HP );	// 毒化攻撃 10
	}

	[Fact]
	public void Heal_Ailment_AndAbsorption_OnTheirTargetsAlone()
	{
		var c = Battle();
		var al = P( c ).unit[ 0 ];
		// A regression heal whose passive is not in the master still raises the unit to power %.
		al.hp.now = 100;
		c.RegressionHealing( al, al, 50, "なし" );
		Assert.Equal( 100 - al.MAXHPBATTLE / 2, al.work.BattleDamages );

		// 攻撃削減 lands on a ゴブリン but not on a unit of the 超 tribe.
		var orc = E( c ).unit[ 0 ];
		var goblin = E( c ).unit[ 1 ];
		var master = orc.unitDatas;
		string tribe = master.tribe;
		master.tribe += "超";
		al.work.CalcHStatus[ 0 ] = 10;
		List<string> att = new List<string>(), def = new List<string>();
		try {
			foreach ( var ud in new[] { goblin, orc } ) c.SetAilmentBefore( SetInitialize( STR_TAGAILMENT.Count, "" ), 1, al, ud, E( c ), 0, ref att, ref def );
		} finally { master.tribe = tribe; }
		Assert.Equal( new[] { 1, 0 }, new[] { goblin, orc }.Select( a => a.skills.skills.GetSkillIdActiveCount( TAGAILMENTNAME[ "攻撃削減" ] ) ) );

		// Two opening hits on a unit that absorbs: its division holds the sum once.
		orc.work.CalcE008_2[ 0 ] = 50;
		for ( int i = 0 ; i < 2 ; i++ ) c.SkillExecZ1Proc( P( c ), 0, SkillConfig.SkillBase.SkillTiming.開幕, al, "Z001", "", 20, false, E( c ), orc, new List<UnitData> { al } );
		Assert.True( orc.work.Absorption > 0 );
		Assert.Equal( orc.work.Absorption, E( c ).work.Absorption );
	}

	[Fact]
	public void Drops_SellTheRationsOnce_AndAZeroCrushFoodGivesNone()
	{
		var c = Battle( null, 2 );
		// AutoSale sells rations (equipType 13), which no roll gives: the ingots are made rations here.
		Save.itemData.FindAll( a => a.id.StartsWith( "ORE" ) ).ForEach( a => { a.equipType.id = 13; a.price = 400; } );
		P( c ).work.CalcR004[ 0 ] = 10;
		var funds = Save.forceData.resource[ 3 ];
		int before = funds.now;
		List<string> material = new List<string>(), equip = new List<string>();
		int trehun = 0;
		var rate = new List<int>();
		c.CreateDropItems( ref material, ref equip, ref trehun, ref rate );
		// Each of the two enemy divisions adds its rolls; the sale pays half of a quarter of each price once.
		Assert.Equal( before + material.Count( a => a.StartsWith( "ORE" ) ) * 100 / 2, funds.now );
		// A later sale pays for its own items only.
		before = funds.now;
		c.AutoSale( new List<string> { "ORE01" } );
		Assert.Equal( before + 50, funds.now );

		P( c ).unit[ 0 ].skills.AddSkillsId( STR_SKILL_CRUSHFOOD, 0 );
		Assert.Empty( c.CheckFoodStuff1() );
	}

	[Fact]
	public void Result_GradeByTheHPShare_AndWipeOut()
	{
		var c = Battle();
		Assert.False( c.CheckAllDeath() );
		Assert.Equal( 2, c.CheckResult( ENUM_RESULT.戦闘中 ) );	// 1770 of 5740 HP
		Assert.Equal( new List<int> { 0, 2 }, Save.gameData.resultBattle );
		Assert.Equal( new List<int> { 0, 0, 1 }, Save.gameData.missionBattleDatas );

		E( c ).HP0All();
		Assert.True( c.CheckAllDeath() );
		Assert.Equal( -1, c.CheckResult( ENUM_RESULT.戦闘中 ) );
		Assert.Equal( new List<int> { 1, 1, 1 }, Save.gameData.missionBattleDatas );
		P( c ).HP0All();
		Assert.Equal( 2, c.CheckResult( ENUM_RESULT.戦闘中 ) );	// nobody standing
		Assert.All( E( c ).GetUnitData(), a => Assert.Equal( 1, a.HP ) );
		Assert.Equal( 1, c.CheckResult( ENUM_RESULT.戦闘中 ) );

		c = Battle();
		E( c ).GetUnitData().ForEach( a => a.hp.now = 100 );
		Assert.Equal( -2, c.CheckResult( ENUM_RESULT.戦闘中 ) );	// 1770 of 2370
		Assert.Equal( -3, c.CheckResult( ENUM_RESULT.skip勝利 ) );
		Assert.True( E( c ).DEATHALL );
		Assert.Equal( 3, c.CheckResult( ENUM_RESULT.撤退 ) );
	}

	[Fact]
	public void Payment_FromTheUnitsResource_ElseFunds_ElseLoyalty()
	{
		var c = Battle();
		var res = Save.forceData.resource;
		Assert.Equal( new List<int> { 0, 12, 0, 10, 0 }, c.TotalPayment() );
		Assert.Equal( ( 288, 990 ), ( res[ 1 ].now, res[ 3 ].now ) );

		// R005 halves the wages; ベラ's 魔力 runs short and 資金 pays.
		P( c ).unit[ 0 ].skills.AddSkillsId( "R005", 50 );
		res[ 1 ].now = 3;
		Assert.Equal( new List<int> { 0, 0, 0, 11, 0 }, c.TotalPayment() );
		// Neither can pay: loyalty falls and the unit leaves.
		res[ 3 ].now = 0;
		var bella = P( c ).unit[ 1 ];
		Assert.Equal( 1, c.TotalPayment()[ 4 ] );
		Assert.Equal( INIT_UNITDATA_LOYALTY - 15, bella.loyalty );
		Assert.Equal( (int)UnitAvailability.Standby, bella.release );
	}
}
