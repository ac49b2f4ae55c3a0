using System.Collections.Generic;
using System.Linq;
using BattleSystem;
using DataSet;
using UnityEngine;
using Xunit;
using static DataSetDef;

// A main battle plays in the battle scene as the example loads it (example/BattleScene.cs),
// and BattleView plays the tags it is handed.
[Collection( "save" )]
public class BattleSceneTests
{
	static BattleScene scene;
	static BattleView View => scene.ctrl.battleView;
	static string Result( int r ) => STR_RESULT[ r - MIN_RESULT ];

	[Fact]
	public void DirectStart_PlaysAMainBattleToTheResultScreen()
	{
		UnityEngine.Random.InitState( 1 );
		UserDataSet.Save = UserDataSet.NewGame();
		scene = BattleScene.Load();
		Assert.True( scene.Play() );
		var gd = UserDataSet.Save.gameData;
		// The scene's own test battle: division 10 against 16 on field 13, main mode.
		Assert.Equal( new List<int> { 0 }, gd.battleData.player );
		Assert.Equal( "魔獣軍団", UserDataSet.Save.divisions.enemy[ 0 ].unique );
		Assert.Equal( 5, gd.battleRound );
		Assert.NotEqual( 0, gd.battleData.result );
		Assert.Equal( new List<int> { 0, gd.battleData.result }, gd.resultBattle );
		Assert.Single( gd.finalViewList );
		// A win: its drops are on the result screen, and the save holds them.
		var lines = scene.Get<ResultControl>().resultText.text.Split( '\n' );
		Assert.Equal( Result( -1 ), lines[ 0 ] );
		Assert.NotEmpty( lines.Skip( 1 ) );
		Assert.All( lines.Skip( 1 ), n => Assert.True( UserDataSet.Save.itemData.Find( i => i.name == n ).max > 0 ) );
		Assert.False( scene.Get<ResultControl>().IsShow );
		// Both sides lost HP, and the unit panels show it.
		var panels = scene.Get<MainPanelControl>().statusUnitPanels.Where( a => a != null ).Select( a => a.GetComponent<UnitStatusControl>() ).ToList();
		Assert.Contains( panels, a => a.name.StartsWith( "STP" ) && a.hp < a._maxhp );
		Assert.Contains( panels, a => a.name.StartsWith( "STE" ) && a.hp < a._maxhp );
	}

	// The map's battle (the save's division 0 against enemy template 16) set up by BattleExec in the
	// loaded scene, its opening tags played; BattleControl is kept asleep so that only the test
	// drives the view.
	static void SetUp()
	{
		UnityEngine.Random.InitState( 1 );
		UserDataSet.Save = UserDataSet.NewGame();
		BattleScene.MapBattle( new List<int> { 0 }, new List<int> { 16 }, 13 );
		UserDataSet.Save.gameData.battleRound = 5;
		scene = BattleScene.Load();
		scene.ctrl.gameObject.SetActive( false );
		Engine.Step();
		Play( scene.Get<BattleExec>().InitBattleUnit().ToArray() );
	}

	// Queues the tags as BattleControl.TagExec does and runs frames until the callback; it must come once.
	static void Play( params string[] tags )
	{
		int calls = 0, frames = 0;
		View.ResetCue();
		foreach ( var t in tags ) View.AddCue( t );
		View.ExecCue( () => calls++ );
		for ( ; calls == 0 && frames < 1000 ; frames++ ) Engine.Step();
		Engine.RunFrames( 30 );
		Assert.Equal( 1, calls );
	}

	[Fact]
	public void Cue_PlaysInOrderOverFrames_CallsBackOnce_EvenEmpty_AndAResetDropsTheCallback()
	{
		SetUp();
		var banner = scene.Get<ResultControl>().banner;
		View.ResetCue();
		View.AddCue( "viewResult 1" );
		View.AddCue( "viewResult -1" );
		int first = 0, second = 0;
		View.ExecCue( () => first++ );
		Engine.RunFrames( 2 );
		Assert.Equal( Result( 1 ), banner.text );
		Assert.True( View.isWarfare );
		// A reset stops the cue: its callback never comes; the next cue's comes once.
		View.ResetCue();
		View.ExecCue( () => second++ );
		Engine.RunFrames( 100 );
		Assert.Equal( 0, first );
		Assert.Equal( 1, second );
		Assert.Equal( Result( 1 ), banner.text );
		Assert.False( View.isWarfare );
		Play( "viewResult 1", "viewResult -1" );
		Assert.Equal( Result( -1 ), banner.text );
	}

	[Fact]
	public void EachCode_ReachesItsPanel()
	{
		SetUp();
		var main = scene.Get<MainPanelControl>();
		var calc = scene.Get<BattleCalc>();
		var unit = main.statusUnitPanels[ 0 ].GetComponent<UnitStatusControl>();
		var ud = calc.BTL_Player[ 0 ].unit[ 0 ];
		// The opening tags: field, plates, unit panels and sprites.
		Assert.Equal( "5", scene.Get<FieldPanelControl>().round[ 0 ].text );
		Assert.Equal( "bg_13", scene.Get<StageData>().Scenery.GetComponent<SpriteRenderer>().sprite.name );
		Assert.Equal( "第一師団", main.divisionNamePanels[ 0 ].GetComponent<DivisionPlateControl>().diviname.text );
		Assert.Equal( "魔獣軍団", main.statusDiviPanels[ 3 ].GetComponent<DivisionStatusController>().diviName.text );
		Assert.Equal( ud.unique, unit.unique.text );
		Assert.Equal( 8, main.statusUnitPanels.Count( a => a != null ) );
		Assert.Same( unit.motion, scene.Get<UnitSpriteControl>().standby[ 0 ].GetComponent<UnitMotionControl>() );

		ud.hp.now -= 100;
		Play( scene.Get<BattleExec>().TagUpdate( 0, ud, false ).ToArray() );
		Assert.Equal( $"{ud.HP,4}/{ud.MAXHPBATTLE,4}", unit.hpText.text );
		Assert.Equal( calc.BTL_Player[ 0 ].GetAliveUnitData().Sum( a => a.HP ).ToString(), main.statusDiviPanels[ 0 ].GetComponent<DivisionStatusController>().hpTextTotal.text );

		var vs = new VersusPanelCode { side = 1, units = Enumerable.Range( 0, 2 ).Select( i => new VersusPanelCode.VsUnitInfo { hp = new List<int> { 5, 9 }, status = new List<int> { 1, 2, 3, 4 }, unique = "u" + i } ).ToList() };
		Play( vs.Encode() );
		Assert.Equal( "u1", scene.Get<VersusPanelControl>().unique[ 1 ].text );

		var act = new ActionCode { type = 0, num = 0, division = 0, mode = "normal", hp = new List<int> { 0, 1 } };
		View.ResetCue();
		View.AddCue( act.Encode() );
		View.ExecCue( () => { } );
		Engine.Step();
		Assert.Equal( "attack", unit.motion.motion );
		Assert.Equal( 1, View.isAction );
		Engine.RunFrames( 30 );
		Assert.Equal( "death", unit.motion.motion );
		Assert.Equal( 0, View.isAction );

		var cutin = new CutinCode { divi = 3, text = "斬！", image = "", voice = "" };
		var assist = new AssistCutinCode { side = 0, unit = { 0 }, image = { "" }, voice = { "" }, text = { "行くぞ！" } };
		View.ResetCue();
		View.AddCue( assist.Encode() );
		View.AddCue( cutin.Encode() );
		View.ExecCue( () => { } );
		Engine.RunFrames( 2 );
		Assert.Equal( 2, View.isSurprise );
		Assert.Equal( "行くぞ！", GameObject.Find( "AssistCutin0" ).GetComponent<AssistCutinControl2>().text.text );
		Assert.Equal( "斬！", GameObject.Find( "AssistCutin1" ).GetComponent<AssistCutinControl2>().text.text );
		Engine.RunFrames( 60 );
		Assert.Equal( 0, View.isSurprise );

		var effects = new TacticsEffectCode { panel = { new Dictionary<string, int> { { "攻", 10 }, { "防", 0 } } } };
		Play( effects.Encode(), "unitOut" );
		Assert.Equal( "攻10", scene.Get<TacticsEffectControl>().effects[ 0 ].text );
		Assert.True( scene.ctrl.stageStatus );
		Assert.Equal( 0, View.isMove );

		UserDataSet.Save.gameData.battleData.result = -2;
		Play( "nextRound", new ResultCode().Encode() );
		Assert.False( scene.ctrl.stageStatus );
		Assert.True( scene.Get<ResultControl>().IsShow );
		Assert.Equal( Result( -2 ), scene.Get<ResultControl>().resultText.text );
	}
}
