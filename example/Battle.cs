using System;
using System.Collections.Generic;
using System.Linq;
using BattleSystem;
using DataSet;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// The battle scene on a new game's save. With no arguments it starts directly (no battle
/// prepared: the scene's own test battle); with `<player divisions> <enemy divisions> [field]`
/// (comma-separated: the save's divisions, the enemy-division table's) it plays the main battle the
/// map prepares. It presses 戦闘開始 at each command input and closes the result screen, then
/// prints the result, the panels' texts and the scene asked for. The random draws start from a
/// fixed seed, so a run repeats.
/// </summary>
static class Battle
{
	public static int Run( string[] args )
	{
		UnityEngine.Random.InitState( 1 );
		UserDataSet.Save = UserDataSet.NewGame();
		if ( args.Length >= 2 ) BattleScene.MapBattle( Ints( args[0] ), Ints( args[1] ), args.Length > 2 ? int.Parse( args[2] ) : 0 );
		var scene = BattleScene.Load();
		var main = scene.Get<MainPanelControl>();
		UnityEngine.Engine.RunUntil( () => scene.ctrl.procWaitSwitch == 1 );
		Console.WriteLine( "== HP at the first command input: " + string.Join( ", ", Units( main ).Select( u => $"{u.unique.text} {u.hpText.text.Trim()}" ) ) );
		if ( !scene.Play() ) { Console.WriteLine( "the battle did not end" ); return 1; }
		var gd = UserDataSet.Save.gameData;
		var field = scene.Get<FieldPanelControl>();
		Console.WriteLine( $"== result: {gd.battleData.result} {scene.Get<ResultControl>().resultText.text} (battles this turn: {gd.countBattle})" );
		foreach ( var u in Units( main ) )
			Console.WriteLine( $"unit {u.name} {u.unique.text}: HP {u.hpText.text} 攻防速知 {Texts( u.status.Take( 4 ) )}{( u.unitImage.material != null ? " (dead)" : "" )}" );
		foreach ( var d in main.statusDiviPanels.Where( a => a != null ).Select( a => a.GetComponent<DivisionStatusController>() ) )
			Console.WriteLine( $"division {d.name} {d.diviName.text}: HP {d.hpTextTotal.text} 攻防速知 {Texts( d.status )} {d.tacticsText.text}" );
		Console.WriteLine( $"field: round {Texts( field.round )} ratio {Texts( field.powerRatioText )} barrier {Texts( field.barrier )} wall {Texts( field.wall )} force {Texts( field.forceText )}" );
		Console.WriteLine( "scene: " + ( SceneManager.requestedScene ?? "(stays)" ) );
		return 0;
	}

	static IEnumerable<UnitStatusControl> Units( MainPanelControl main ) => main.statusUnitPanels.Where( a => a != null ).Select( a => a.GetComponent<UnitStatusControl>() );
	static List<int> Ints( string s ) => s.Split( ',' ).Select( int.Parse ).ToList();
	static string Texts( IEnumerable<TMP_Text> t ) => string.Join( " ", t.Select( a => a.text ) );
}
