using System.Collections.Generic;
using System.Reflection;
using BattleSystem;
using DataSet;
using UnityEngine;
using Xunit;
using static DataSetDef;

// Issue 8: the damage check on its scene object (BattleCalc, BattleExec, BattleCheckDamage), the
// battle on division 0 of each side as the direct launch sets it.
[Collection( "save" )]
public class BattleCheckDamageTests : System.IDisposable
{
	// CreateDivisionData replaces the enemy-division table; the other tests read the master one.
	public void Dispose() => UserDataSet.enemyDivisions = LDDivisionDataSet.Instance;

	static BattleCheckDamage Scene() => Damage.Load( 5 );

	[Fact]
	public void Damage_ByTheGivenUnitsAndLevels()
	{
		// アル Lv1 (POW 60) on アル Lv5 (DEF 56): 60 x (100 + 4 / 2) / 100 = 61; it went in at 50%
		// of 600 HP and takes the counter, 84 x 122% = 102.
		var c = Scene();
		c.CreateDivisionData( 0, 1, 50, 0, 5, 100 );
		Assert.Equal( new List<int> { 61, 0 }, c.CheckDamageCalc() );
		Assert.Equal( 300 - 102, c.calc.BTL_Player[ 0 ].unit[ 0 ].HP );
		// Lv10: POW 114 x 129% = 147.
		c = Scene();
		c.CreateDivisionData( 0, 10, 50, 0, 5, 100 );
		Assert.Equal( new List<int> { 147, 0 }, c.CheckDamageCalc() );
		// クオ Lv10 (POW 95, SPD 104) on アル Lv1 (DEF 40, SPD 30): 120, a critical +50%.
		c = Scene();
		c.CreateDivisionData( 4, 10, 100, 0, 1, 100 );
		Assert.Equal( new List<int> { 180, 1 }, c.CheckDamageCalc() );
	}

	[Fact]
	public void IndexOutOfRange_LeavesTheSavesUnits()
	{
		var c = Scene();
		c.CreateDivisionData( 0, 99, 20, 50 );
		Assert.Equal( new List<string> { "500/100", "300/100", "0/100", "0/100", "0/100", "0/100" },
			UserDataSet.Save.unitData.player.ConvertAll( a => a.levelData.exp + "/" + a.hp.per ) );
		Assert.Equal( 0, UserDataSet.Save.divisions.player[ 0 ].CheckUnit() );
	}
}
