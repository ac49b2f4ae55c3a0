using System;
using System.Linq;
using BattleSystem;
using DataSet;
using UnityEngine;

/// <summary>
/// The battle scene's test tools on a new game's save, its battle started directly and waiting at
/// the first command input. `effecttest [range] [protection] [display] [particle,particle]
/// [sound,sound]` sets the EffectTestController's values and the scene's test state (テスト入力)
/// and presses 戦闘開始: the loop plays エフェクトテスト and テスト終了 and waits in テスト入力
/// again. `tagtest <mode>` presses the tag test panel's button (ActionTagTest; mode 1 adds a
/// graphic cut-in). Both print the battle's log, then what the view played: the versus panel's HP,
/// the particles loaded, the cut-ins and the unit panels' HP. The random draws start from a fixed
/// seed, so a run repeats.
/// </summary>
static class EffectTest
{
	public static int Run( string mode, string[] args )
	{
		UnityEngine.Random.InitState( 1 );
		UserDataSet.Save = UserDataSet.NewGame();
		var scene = BattleScene.Load();
		var ctrl = scene.ctrl;
		// The player clicks on through the opening talk.
		var wait = scene.Get<WaitButtonControl>().gameObject;
		Engine.RunUntil( () => { if ( wait.activeInHierarchy ) wait.GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); return ctrl.procWaitSwitch == 1; } );
		Console.WriteLine( "== test at " + ctrl.battleProc );
		if ( mode == "effecttest" ) {
			var e = scene.Get<EffectTestController>();
			if ( args.Length > 0 ) e.range = int.Parse( args[0] );
			if ( args.Length > 1 ) e.protection = bool.Parse( args[1] );
			if ( args.Length > 2 ) e.display = int.Parse( args[2] );
			if ( args.Length > 3 ) e.particleFiles = args[3].Split( ',' );
			if ( args.Length > 4 ) e.soundFiles = args[4].Split( ',' );
			ctrl.battleProc = BattleControl.BattleProc.テスト入力;
			scene.Get<BattleUiHandler>().MENUs[ 0 ].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			if ( !Engine.RunUntil( () => ctrl.battleProc == BattleControl.BattleProc.テスト終了, 10000 ) || !Engine.RunUntil( () => ctrl.procWaitSwitch == 1, 10000 ) ) { Console.WriteLine( "the test did not end" ); return 1; }
		} else {
			scene.Get<TagTestController>().OnActionTagTest( int.Parse( args[0] ) );
			if ( !Engine.RunUntil( () => ctrl.tagExec, 10000 ) ) { Console.WriteLine( "the test did not end" ); return 1; }
		}
		Engine.RunFrames( 60 );
		var vs = scene.Get<VersusPanelControl>();
		Console.WriteLine( $"== played; now {ctrl.battleProc} (step {ctrl.procWaitSwitch})" );
		Console.WriteLine( $"versus: HP {string.Join( " / ", vs.hpText.Select( a => a.text ) )}" );
		Console.WriteLine( "particles: " + string.Join( " ", EffectData.effectCache.Select( a => a.name ) ) );
		for ( int i = 0 ; i < 2 ; i++ ) Console.WriteLine( $"cut-in {i}: {GameObject.Find( "AssistCutin" + i ).GetComponent<AssistCutinControl2>().text.text}" );
		foreach ( var u in scene.Get<MainPanelControl>().statusUnitPanels.Where( a => a != null ).Select( a => a.GetComponent<UnitStatusControl>() ) )
			Console.WriteLine( $"unit {u.name} {u.unique.text}: HP {u.hpText.text}" );
		return 0;
	}
}
