using System.Linq;
using BattleSystem;
using DataSet;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The battle scene's effect and tag tests, in the scene as the example loads it
// (example/BattleScene.cs), its battle started directly and waiting at the first command input.
[Collection( "save" )]
public class BattleTestToolsTests
{
	static BattleScene Scene()
	{
		UnityEngine.Random.InitState( 1 );
		UserDataSet.Save = UserDataSet.NewGame();
		var scene = BattleScene.Load();
		var wait = scene.Get<WaitButtonControl>().gameObject;
		Assert.True( Engine.RunUntil( () => { if ( wait.activeInHierarchy ) wait.GetComponent<Button>().onClick.Invoke(); return scene.ctrl.procWaitSwitch == 1; } ) );
		return scene;
	}

	// The units' panels that show the test's made-up HP (out of 100) after it played.
	static int Tested( BattleScene scene, string side ) => scene.Get<MainPanelControl>().statusUnitPanels.Where( a => a != null )
		.Select( a => a.GetComponent<UnitStatusControl>() ).Count( a => a.name.StartsWith( side ) && a._maxhp == 100 );

	[Fact]
	public void ActionTagTest_PlaysAnActionThroughTheView_Mode1WithAGraphicCutin()
	{
		var scene = Scene();
		var cutin = GameObject.Find( "AssistCutin0" ).GetComponent<AssistCutinControl2>().text;
		scene.Get<TagTestController>().OnActionTagTest( 0 );
		Assert.True( Engine.RunUntil( () => scene.ctrl.tagExec, 10000 ) );
		Assert.Equal( "", cutin.text );
		Assert.Equal( 1, Tested( scene, "STP" ) );
		Assert.InRange( Tested( scene, "STE" ), 1, 6 );
		scene.Get<TagTestController>().OnActionTagTest( 1 );
		Assert.True( Engine.RunUntil( () => scene.ctrl.tagExec, 10000 ) );
		Assert.Equal( "超必殺戦術スキル攻撃！", cutin.text );
		// The battle still waits for its command.
		Assert.Equal( BattleControl.BattleProc.コマンド入力, scene.ctrl.battleProc );
		Assert.Equal( 1, scene.ctrl.procWaitSwitch );
	}

	[Fact]
	public void TestStates_PlayTheEffectTestWithItsValues_ThenWaitForInputAgain()
	{
		var scene = Scene();
		var e = scene.Get<EffectTestController>();
		e.range = 6;
		e.particleFiles = new[] { "", "fx_test" };
		scene.ctrl.battleProc = BattleControl.BattleProc.テスト入力;
		scene.Get<BattleUiHandler>().MENUs[ 0 ].GetComponent<Button>().onClick.Invoke();
		Assert.True( Engine.RunUntil( () => scene.ctrl.battleProc == BattleControl.BattleProc.テスト終了, 10000 ) );
		Assert.True( Engine.RunUntil( () => scene.ctrl.procWaitSwitch == 1, 10000 ) );
		Assert.Equal( BattleControl.BattleProc.テスト入力, scene.ctrl.battleProc );
		Assert.False( scene.ctrl.isBattling );
		// Range 6 hits the whole enemy division, each with the defender's particle file.
		Assert.Equal( 6, Tested( scene, "STE" ) );
		Assert.Contains( EffectData.effectCache, a => a.name == "fx_test" );
	}
}
