using System;
using System.Linq;
using System.Reflection;
using BattleSystem;
using UnityEngine;

/// <summary>
/// The damage check scene: its BattleCalc, BattleExec and BattleCheckDamage on the object the
/// skill engine finds by name, a new game's save, then CreateDivisionData (it puts the battle on
/// division 0 of each side) and CheckDamageCalc with the six numbers. The random draws start
/// from a fixed seed, so a run repeats.
/// </summary>
public static class Damage
{
	public static int Run( string[] args )
	{
		var n = args.Select( int.Parse ).ToArray();
		var check = Load( 1 );
		check.CreateDivisionData( n[0], n[1], n[2], n[3], n[4], n[5] );
		var result = check.CheckDamageCalc();
		Console.WriteLine( "damage: " + result[0] + "  critical: " + result[1] );
		return 0;
	}

	/// <summary>Loads the damage check scene on a new game's save (also used by the tests).</summary>
	public static BattleCheckDamage Load( int seed )
	{
		Engine.Reset();
		UnityEngine.Random.InitState( seed );
		UserDataSet.Save = UserDataSet.NewGame();
		var scene = new GameObject( DataSetDef.STR_BATTLECALC );
		var check = scene.AddComponent<BattleCheckDamage>();
		check.calc = scene.AddComponent<BattleCalc>();
		check.exec = scene.AddComponent<BattleExec>();
		Set( check.calc, "exec", check.exec );
		Set( check.calc, "tagTestCtrl", scene.AddComponent<TagTestController>() );
		Set( check.calc, "view", scene.AddComponent<BattleView>() );
		Set( check.exec, "calc", check.calc );
		return check;
	}

	// What the scene file does: it fills the behaviours' serialized fields (also used by the tests).
	public static void Set( object o, string field, object v ) => o.GetType().GetField( field, BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( o, v );
}
