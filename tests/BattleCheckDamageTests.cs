using System.Collections.Generic;
using System.Reflection;
using BattleSystem;
using DataSet;
using UnityEngine;
using Xunit;
using static DataSetDef;

// The damage check on its scene object (BattleCalc, BattleExec, BattleCheckDamage) on a
// new game's save; CreateDivisionData points the battle at division 0 of each side.
[Collection( "save" )]
public class BattleCheckDamageTests : System.IDisposable
{
	// CreateDivisionData replaces the enemy-division table; the other tests read the master one.
	public void Dispose() => UserDataSet.enemyDivisions = LDDivisionDataSet.Instance;

	static BattleCheckDamage Scene() => Damage.Load( 5 );

	[Fact]
	public void Damage_ByTheGivenUnitsAndLevels()
	{
		// アル Lv1 (POW 60) at 50% of 600 HP on アル Lv5 (DEF 56, 840 HP): 60 x 300 / 600 x
		// (100 + 4 / 2) / 100 = 30; it takes the counter, 84 x 810 / 840 x 122% = 98. The new
		// game's save points the battle at no division; CreateDivisionData points it at its own.
		var c = Scene();
		Assert.Equal( new List<int> { -1 }, UserDataSet.Save.gameData.battleData.player );
		c.CreateDivisionData( 0, 1, 50, 0, 5, 100 );
		Assert.Equal( new List<int> { 30, 0 }, c.CheckDamageCalc() );
		Assert.Equal( 300 - 98, c.calc.BTL_Player[ 0 ].unit[ 0 ].HP );
		// At 100% HP it hits twice as hard: 60 x 102% = 61.
		c = Scene();
		c.CreateDivisionData( 0, 1, 100, 0, 5, 100 );
		Assert.Equal( new List<int> { 61, 0 }, c.CheckDamageCalc() );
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
