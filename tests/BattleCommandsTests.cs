/*
 * Drives the battle scene from a fresh new-game save and checks the player's commands, panels and
 * results by pressing buttons, calling the panels' pointer handlers and clicking through
 * CoreModalControl. Load resets the random seed, the save and the options, records the battle with
 * BattleScene.MapBattle, loads the scene and, for a main battle, runs it to the command input.
 * Each test then steps frames with Engine and reads the outcome back from the save's game data,
 * the BattleCalc and the panels. Every Load replaces the static scene, and the shared "save"
 * collection keeps these tests from running in parallel with the other tests on the save.
 */
using System.Collections.Generic;
using System.Linq;
using BattleSystem;
using CoreSystem;
using DataSet;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DataSetDef;

// The player's commands and screens in the battle scene as the example loads it
// (example/BattleScene.cs): buttons pressed through their onClick, the panels' pointer handlers on
// the real panels, clicks on the screen through CoreModalControl.
[Collection( "save" )]
public class BattleCommandsTests
{
	/// <summary>
	/// Set by each Load (or by the targeting test's own setup); the helpers below read through it,
	/// so they work only after one.
	/// </summary>
	static BattleScene scene;
	static GameData gd => UserDataSet.Save.gameData;
	static MainPanelControl main => scene.Get<MainPanelControl>();
	/// <summary>
	/// Its result is asserted false wherever a button must not react, as the win skip above
	/// difficulty 1 or a unit panel before the command input.
	/// </summary>
	static bool Press( GameObject g ) => BattleScene.Press( g );
	/// <summary>
	/// Result codes are offset by MIN_RESULT to index STR_RESULT; a retreat's 3 reads STR_RESULT[3
	/// - MIN_RESULT].
	/// </summary>
	static string Result( int r ) => STR_RESULT[ r - MIN_RESULT ];

	// The save's division 0 (and a second one of its spare units) against table division 16, on field 13.
	static void Load( bool mainBattle = true, int players = 1, int enemies = 1, System.Action prepare = null )
	{
		// The fixed seed makes every roll repeatable, which the exact targets and the HP compared
		// across two loads rely on.
		UnityEngine.Random.InitState( 1 );
		UserDataSet.Save = UserDataSet.NewGame();
		OptionSaveSet.Save = new OptionSaveData();
		// The extra division's divs list names units 2 and 3 and leaves the other four places at
		// -1.
		if ( players > 1 ) UserDataSet.Save.divisions.player.Add( new DivisionData { index = 1, unique = "第二師団", force = 100, divs = new List<int> { 2, 3, -1, -1, -1, -1 } } );
		// Players are division indices 0 to players-1; each enemy division is table entry 16, all
		// on field 13.
		BattleScene.MapBattle( Enumerable.Range( 0, players ).ToList(), Enumerable.Repeat( 16, enemies ).ToList(), 13, mainBattle );
		// Runs after MapBattle but before the scene loads, so option, difficulty and stance
		// changes are in place when the scene reads them.
		prepare?.Invoke();
		scene = BattleScene.Load();
		// Only a main battle is run to the command input; an encounter is played by Play instead.
		if ( mainBattle ) Assert.True( scene.ToCommand() );
	}

	[Fact]
	public void Encounter_PlaysThreeRoundsWithoutCommands_ShowsItsPanelAndTheBanner()
	{
		Load( false );
		Assert.True( scene.Play() );
		Assert.Equal( 3, gd.battleRound );
		Assert.NotEqual( 0, gd.battleData.result );
		Assert.Equal( Result( gd.battleData.result ), scene.Get<ResultControl>().banner.text );
		// The banner carries the result's text while the result panel itself stays hidden.
		Assert.False( scene.Get<ResultControl>().IsShow );
		var panel = scene.Get<EncountPanelControl>();
		Assert.Equal( STR_DOMINIONS_NAME[ 3 ], panel.dominion[ 1 ].text );
		Assert.Contains( "攻：", panel.statusTexts[ 4 ].text );
		Assert.Equal( "Lv.1 火炎陣", panel.tacticalSkillNames[ 3 ].text );
		// The panels took the final state: the encounter's rounds were not shown one by one.
		Assert.Equal( scene.Get<BattleCalc>().BTL_Enemy[ 0 ].GetAliveUnitData().Sum( a => a.HP ) + "/" + scene.Get<BattleCalc>().BTL_Enemy[ 0 ].GetUnitData().Sum( a => a.MAXHPBATTLE ), panel.hpText[ 1 ].text );
	}

	[Fact]
	public void RetreatAndWinSkip_AskFirst_NoChangesNothing_WinSkipHiddenAboveDifficulty1()
	{
		// Menu 1 is the retreat: answering no leaves the result at 0 and the battle returns to the
		// command input, answering yes ends it with result 3.
		Load();
		var menus = scene.Get<BattleUiHandler>().MENUs;
		Assert.True( Press( menus[ 1 ] ) );
		Engine.RunFrames( 60 );
		Assert.True( DialogControl.Answer( false ) );
		Engine.RunFrames( 60 );
		Assert.Equal( 0, gd.battleData.result );
		Assert.True( scene.ToCommand() );
		Assert.Equal( BattleControl.BattleProc.コマンド入力, scene.ctrl.battleProc );
		Assert.True( Press( menus[ 1 ] ) );
		Engine.RunFrames( 2 );
		Assert.True( DialogControl.Answer( true ) );
		Assert.True( scene.Play() );
		Assert.Equal( 3, gd.battleData.result );
		// No drops for a retreat.
		Assert.Equal( Result( 3 ), scene.Get<ResultControl>().resultText.text );

		// At difficulty 2 the win skip (menu 4) does not take the press.
		Load( prepare: () => gd.difficulty = 2 );
		Assert.False( Press( scene.Get<BattleUiHandler>().MENUs[ 4 ] ) );

		// With the option dialog off nothing is asked, so Answer finds no dialog and returns
		// false; the skip sets result -3 with every enemy at 0 HP.
		Load( prepare: () => OptionSaveSet.Save.defaultOption.optionDialog = false );
		Assert.True( Press( scene.Get<BattleUiHandler>().MENUs[ 4 ] ) );
		Assert.True( scene.Play() );
		Assert.False( DialogControl.Answer( true ) );
		Assert.Equal( -3, gd.battleData.result );
		Assert.Equal( 0, scene.Get<BattleCalc>().BTL_Enemy[ 0 ].GetUnitData().Sum( a => a.HP ) );
	}

	[Fact]
	public void AutoBattle_SkipsTheCommandInput_UntilAClickCancelsIt()
	{
		Load();
		// The auto indicator is private, so it is read by reflection.
		var auto = (GameObject)typeof( BattleControl ).GetField( "auto", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).GetValue( scene.ctrl );
		// A click before auto is on leaves isAuto false.
		CoreModalControl.Instance.Click();
		Assert.False( scene.ctrl.battleView.isAuto );
		Assert.True( Press( scene.Get<BattleUiHandler>().MENUs[ 3 ] ) );
		// Auto plays rounds with no command input; the wait ends once battleCount is 3 and a round
		// is under way.
		Assert.True( Engine.RunUntil( () => gd.battleCount == 3 && scene.ctrl.isBattling ) );
		Assert.True( auto.activeSelf );
		Assert.True( scene.ctrl.battleView.isAuto );
		// The click cancels auto: the round under way finishes, the battle returns to the command
		// input and battleCount stays 3.
		CoreModalControl.Instance.Click();
		Engine.RunFrames( 2 );
		Assert.False( scene.ctrl.battleView.isAuto );
		Assert.False( auto.activeSelf );
		Assert.True( scene.ToCommand() );
		Assert.Equal( 1, scene.ctrl.procWaitSwitch );
		Assert.Equal( 3, gd.battleCount );
	}

	[Fact]
	public void AClickSkipsTheRoundsAnimations_WithTheSameHP_AHealShowsAsARecovery()
	{
		var frames = new List<int>();
		var hp = new List<string>();
		var log = new System.IO.StringWriter();
		var console = System.Console.Out;
		// The same seeded battle runs twice, first unclicked with the console captured, then
		// clicked once the round fight starts.
		foreach ( bool click in new[] { false, true } ) {
			Load();
			int start = Time.frameCount;
			Assert.True( Press( scene.Get<BattleUiHandler>().MENUs[ 0 ] ) );
			Engine.Step();
			if ( click ) {
				Assert.True( Engine.RunUntil( () => scene.ctrl.battleView.isWarfare && scene.ctrl.battleProc == BattleControl.BattleProc.ラウンド戦闘 ) );
				CoreModalControl.Instance.Click();
			} else System.Console.SetOut( log );
			Assert.True( scene.ToCommand() );
			// The console is restored after each run, so the log holds the unclicked run's output
			// alone.
			System.Console.SetOut( console );
			frames.Add( Time.frameCount - start );
			// The HP of every panel present, in panel order, so equal strings mean each unit ended
			// with the same HP.
			hp.Add( string.Join( " ", main.statusUnitPanels.Where( a => a != null ).Select( a => a.GetComponent<UnitStatusControl>().hp ) ) );
		}
		Assert.True( frames[ 1 ] < frames[ 0 ] );
		Assert.Equal( hp[ 0 ], hp[ 1 ] );
		// ベラ's heal (F001) among the round's continuing effects reached her panel as a recovery.
		Assert.Contains( "ベラ ＋＋＋再生", log.ToString() );
	}

	[Fact]
	public void Targeting_AnEnemyUnitOrItsDivisionPanel_AllDivisionsWhenCollective_TheRoundHitsIt()
	{
		// Set up here without running to the command input, so the panels can be tried before it;
		// two enemy divisions of entry 16.
		UnityEngine.Random.InitState( 1 );
		UserDataSet.Save = UserDataSet.NewGame();
		BattleScene.MapBattle( new List<int> { 0 }, new List<int> { 16, 16 }, 13 );
		scene = BattleScene.Load();
		var calc = scene.Get<BattleCalc>();
		// Waits for unit panel 26 to exist before taking its control.
		Engine.RunUntil( () => main.statusUnitPanels[ 26 ] != null );
		var unit = main.statusUnitPanels[ 26 ].GetComponent<UnitStatusControl>();
		// Before the command input the panels take no click.
		Assert.False( Press( unit.button ) );
		Assert.True( scene.ToCommand() );
		// Shows the enemy division whose units include panel 26 before its unit is chosen.
		Assert.True( Press( scene.Get<FieldPanelControl>().diviIcon[ 4 ] ) );
		Assert.True( Press( unit.button ) );
		unit.OnPushEnemyPanel();
		Assert.Equal( new List<int> { 26 }, calc.Player2EnemyTargetList );
		Assert.True( unit.target[ 0 ].enabled );
		Assert.False( main.statusUnitPanels[ 18 ].GetComponent<UnitStatusControl>().target[ 0 ].enabled );
		// Enemy panels are those from index 18 on; their HP is kept to measure each unit's loss
		// over one round.
		var before = main.statusUnitPanels.Skip( 18 ).Where( a => a != null ).Select( a => a.GetComponent<UnitStatusControl>().hp ).ToList();
		Assert.True( Press( scene.Get<BattleUiHandler>().MENUs[ 0 ] ) );
		Engine.Step();
		Assert.True( scene.ToCommand() );
		var lost = main.statusUnitPanels.Skip( 18 ).Where( a => a != null ).Select( ( a, i ) => before[ i ] - a.GetComponent<UnitStatusControl>().hp ).ToList();
		// Entry 8 is the targeted unit's panel in this list; it must have lost the most.
		Assert.Equal( lost.Max(), lost[ 8 ] );

		Load( players: 2, enemies: 2 );
		// With the collective view on, choosing a unit on an enemy division panel targets panel 26
		// for both player divisions, and both cursors move to the same place.
		scene.ctrl.battleView.collective = true;
		Assert.True( Press( GameObject.Find( "StatusViewButton" ) ) );
		var division = main.statusDiviPanels[ 4 ].GetComponent<DivisionStatusController>();
		Assert.True( Press( division.units[ 2 ] ) );
		division.OnPushPanel( 2 );
		Assert.Equal( new List<int> { 26, 26 }, scene.Get<BattleCalc>().Player2EnemyTargetList );
		Assert.Equal( main.targetCursor[ 3 ].GetComponent<RectTransform>().localPosition, main.targetCursor[ 4 ].GetComponent<RectTransform>().localPosition );
		Assert.True( main.targetCursor[ 4 ].GetComponent<Image>().enabled );
	}

	[Fact]
	public void Views_DivisionIcons_UnitOrDivisionView_TacticButtonChoosesOrClears()
	{
		Load( enemies: 2 );
		var field = scene.Get<FieldPanelControl>();
		// Of the two enemy divisions only icon 4 takes a press; it shows that division's units and
		// hides those of division 3.
		Assert.False( Press( field.diviIcon[ 2 ] ) );
		Assert.True( Press( field.diviIcon[ 4 ] ) );
		Assert.True( main.unitStatusParent[ 4 ].activeSelf );
		Assert.False( main.unitStatusParent[ 3 ].activeSelf );
		// The status view button switches to the division view (statusMode 1) and hides the
		// division name plates.
		Assert.True( Press( GameObject.Find( "StatusViewButton" ) ) );
		Assert.Equal( 1, scene.ctrl.battleView.statusMode );
		Assert.True( main.divisionStatusParent[ 0 ].activeSelf );
		Assert.False( main.divisionNamePanels[ 0 ].activeSelf );

		var enemy = main.statusDiviPanels[ 3 ].GetComponent<DivisionStatusController>();
		// An enemy division's tactics button only shows its tactic, with no window.
		enemy.OnPushTacticsButton();
		Assert.Equal( "Lv.1 火炎陣", enemy.tacticsText.text );
		var own = main.statusDiviPanels[ 0 ].GetComponent<DivisionStatusController>();
		var tactical = scene.Get<TacticalInterfaceControl>();
		// The own division's button opens the window listing its two learned tactics; a right
		// click closes it and clears the chosen tactic.
		own.OnPushTacticsButton();
		Assert.True( tactical.window.activeSelf );
		Assert.Equal( new[] { "Lv.1 火炎陣", "Lv.3 癒しの雨" }, tactical.labels.Where( a => a.text != "" ).Select( a => a.text ) );
		Assert.False( tactical.choices[ 2 ].activeSelf );
		CoreModalControl.Instance.RightClick();
		Assert.False( tactical.window.activeSelf );
		Assert.Equal( "", UserDataSet.Save.divisions.player[ 0 ].tactics.id );
		own.OnPushTacticsButton();
		// Choice 1 sets TAC003, writes its name on the division panel and the name plate, and
		// hands the modal focus back to the battle controller.
		Assert.True( Press( tactical.choices[ 1 ] ) );
		Assert.Equal( "TAC003", UserDataSet.Save.divisions.player[ 0 ].tactics.id );
		Assert.Equal( "Lv.3 癒しの雨", own.tacticsText.text );
		Assert.Equal( "Lv.3 癒しの雨", main.divisionNamePanels[ 0 ].GetComponent<DivisionPlateControl>().skillname.text );
		Assert.Same( scene.ctrl.gameObject, CoreModalControl.Instance.activeGameObject );
		// With a tactic set, the button clears it instead of opening the window.
		own.OnPushTacticsButton();
		Assert.False( tactical.window.activeSelf );
		Assert.Equal( "", UserDataSet.Save.divisions.player[ 0 ].tactics.id );
		Assert.True( string.IsNullOrEmpty( own.tacticsText.text ) );
	}

	[Fact]
	public void Hover_ShowsTheCard_ThenTheTooltipAfterTipWait_LeavingHidesBoth()
	{
		Load();
		var info = scene.Get<UnitInformationCardControl>();
		var tips = main.versusPanelparent.transform;
		var unit = main.statusUnitPanels[ 19 ].GetComponent<UnitStatusControl>();
		// Entering shows the card at once; the tooltip joins the versus panel parent only after
		// the wait, and leaving removes both.
		unit.OnEnterPanel();
		Assert.True( info.card.activeSelf );
		Assert.Contains( "ゴブリン", info.unique.text );
		Assert.Equal( 0, tips.childCount );
		Engine.RunFrames( 40 );
		Assert.Equal( 1, tips.childCount );
		Assert.StartsWith( "Lv.6　ゴブリン\nHP:600/600", tips.GetChild( 0 ).GetComponent<TooltipControl>().text.text );
		unit.OnExitPanel();
		Assert.False( info.card.activeSelf );
		Assert.Equal( 0, tips.childCount );

		var division = main.statusDiviPanels[ 3 ].GetComponent<DivisionStatusController>();
		division.OnEnterPanel( 1 );
		Assert.True( info.card.activeSelf );
		Engine.RunFrames( 10 );
		// Leaving after 10 frames, before the wait ends, means no tooltip ever appears.
		division.OnExitPanel( 1 );
		Engine.RunFrames( 40 );
		Assert.Equal( 0, tips.childCount );
	}

	[Fact]
	public void Stance_HelpForASetStance_WindowRowsPerDivision_RightClickClosesOnceShown()
	{
		Load( prepare: () => {
			UserDataSet.Save.divisions.player[ 0 ].policy = 0;
			UserDataSet.Save.divisions.player[ 0 ].alignment = 1;
			UserDataSet.Save.divisions.enemy[ 0 ].policy = 3;
			UserDataSet.Save.divisions.enemy[ 0 ].alignment = 2;
		} );
		var field = scene.Get<FieldPanelControl>();
		// Policy help for place 0 shows the player's policy 0; alignment help for place 3 shows
		// the enemy's alignment 2; place 1 shows no help.
		field.ViewPolicyHelp( 0 );
		Assert.True( field.helpPanel.activeSelf );
		Assert.Equal( ExtraConstants.policyComm[ 0 ] + "\n", field.helpText.text );
		field.HideStanceHelp();
		Assert.False( field.helpPanel.activeSelf );
		field.ViewAlignmentHelp( 3 );
		Assert.Equal( ExtraConstants.alignmentComm[ 2 ] + "\n", field.helpText.text );
		field.HideStanceHelp();
		field.ViewPolicyHelp( 1 );
		Assert.False( field.helpPanel.activeSelf );

		var stance = scene.Get<StanceInterfaceControl>();
		// The battle made the window's rows, once.
		Assert.Equal( 2, stance.stanceParent.Sum( a => a.transform.childCount ) );
		Assert.True( Press( field.policy[ 0 ] ) );
		// A right click while it opens is ignored.
		CoreModalControl.Instance.RightClick();
		// The right click during the opening frames is ignored, so the window is still shown.
		Engine.RunFrames( 30 );
		Assert.True( stance.IsShow );
		var rows = stance.GetComponentsInChildren<StanceDivisionControl>().Where( a => a.gameObject.activeInHierarchy ).ToList();
		Assert.Equal( new[] { "第一師団", "魔獣軍団" }, rows.Select( a => a.name ) );
		Assert.Equal( new[] { STR_UNITDATASET_POLICY[ 0 ], STR_UNITDATASET_ALIGNMENT[ 1 ] }, rows[ 0 ].lavel.Select( a => a.text ) );
		Assert.Equal( new[] { STR_UNITDATASET_POLICY[ 3 ], STR_UNITDATASET_ALIGNMENT[ 2 ] }, rows[ 1 ].lavel.Select( a => a.text ) );
		CoreModalControl.Instance.RightClick();
		Engine.RunFrames( 30 );
		Assert.False( stance.IsShow );
		Assert.Same( scene.ctrl.gameObject, CoreModalControl.Instance.activeGameObject );
		Assert.True( Press( field.alignment[ 3 ] ) );
		// Opening it again adds no rows.
		Assert.Equal( 2, stance.stanceParent.Sum( a => a.transform.childCount ) );
		// Closed by Close, then opened again: a right click while it opens is still ignored.
		Engine.RunFrames( 30 );
		stance.Close();
		Engine.RunFrames( 30 );
		stance.View();
		CoreModalControl.Instance.RightClick();
		Engine.RunFrames( 30 );
		Assert.True( stance.IsShow );
	}

	[Fact]
	public void FinalResults_ShowTheBattlesRow_ReturnGoesToTheSelector()
	{
		// A retreat with no dialog gives a finished battle whose single row the final results
		// show; Return requests the BattleSelecter scene.
		Load( prepare: () => OptionSaveSet.Save.defaultOption.optionDialog = false );
		Assert.True( Press( scene.Get<BattleUiHandler>().MENUs[ 1 ] ) );
		Assert.True( scene.Play() );
		var row = scene.FinalResults().GetComponentInChildren<VsDivisionDataControl>();
		Assert.Equal( "第1戦", row.battleCount.text );
		Assert.Equal( $"【{UserDataSet.geographDataSet[ 13 ].name}】に『第一師団』が侵攻！", row.battleField.text );
		Assert.Equal( "撤退", row.winlose.text );
		Assert.True( Press( GameObject.Find( "ReturnButton" ) ) );
		Assert.Equal( "BattleSelecter", UnityEngine.SceneManagement.SceneManager.requestedScene );
	}
}
