/*
 * Drives the battle scene headlessly from the command line and prints what a player would see on
 * its panels. Run takes the options out of the argument list first, so only the positional
 * division arguments remain. It then prepares the save, loads the scene and runs the chosen steps
 * in a fixed order before Play finishes the battle. Tee copies every console line into `log`; the
 * steps and the final report count or search those lines, often only the ones written after a
 * saved log position. `scene` and `log` are static and shared by every step, so the steps must run
 * after Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BattleSystem;
using CoreSystem;
using DataSet;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The battle scene on a new game's save. With no arguments it starts directly (no battle
/// prepared: the scene's own test battle); with `<player divisions> <enemy divisions> [field]`
/// (comma-separated: the save's divisions, the enemy-division table's) it plays the main battle the
/// map prepares. It presses 戦闘開始 at each command input and closes the result screen, then
/// prints the result, the panels' texts, the final results row and the scene asked for. Options
/// (on the save's division 0 against table division 16 on field 13 unless divisions are given)
/// play one of the player's commands first; see README. The random draws start from a fixed seed,
/// so a run repeats.
/// </summary>
static class Battle
{
	/// <summary>
	/// Set by Run; every step reads its controllers through it.
	/// </summary>
	static BattleScene scene;
	/// <summary>
	/// Grows for the whole run. Steps save log.Count first, then look only at the lines after it.
	/// </summary>
	static readonly List<string> log = new List<string>();
	/// <summary>
	/// Reads UserDataSet.Save each time, so it follows the save that NewGame puts in place.
	/// </summary>
	static GameData gd => UserDataSet.Save.gameData;

	/// <summary>The console, also kept in log.</summary>
	class Tee : StringWriter
	{
		/// <summary>
		/// The real console is captured when Tee is built, before SetOut installs it, so lines go
		/// out without looping back into Tee.
		/// </summary>
		readonly TextWriter o = Console.Out;
		/// <summary>
		/// Only WriteLine(string) is echoed and logged; other writes stay in the StringWriter's own
		/// buffer.
		/// </summary>
		public override void WriteLine( string s ) { o.WriteLine( s ); log.Add( s ); }
	}

	public static int Run( string[] argv )
	{
		// A copy, so Opt can remove what it consumes and leave argv intact for the count test
		// below.
		var a = argv.ToList();
		// Example: with ["0","16","--target","1","2"], Opt("--target",2) returns "1 2" and leaves
		// ["0","16"]. It returns null when the name is absent and "" for a flag with n 0. The
		// option must be followed by n words.
		string Opt( string name, int n ) { int i = a.IndexOf( name ); if ( i < 0 ) return null; var v = string.Join( " ", a.Skip( i + 1 ).Take( n ) ); a.RemoveRange( i, n + 1 ); return v; }
		bool encounter = Opt( "--encounter", 0 ) != null, retreat = Opt( "--retreat", 0 ) != null, winskip = Opt( "--winskip", 0 ) != null, auto = Opt( "--auto", 0 ) != null;
		bool views = Opt( "--views", 0 ) != null, stance = Opt( "--stance", 0 ) != null, collective = Opt( "--collective", 0 ) != null;
		string click = Opt( "--click", 1 ), dialog = Opt( "--dialog", 1 ), target = Opt( "--target", 2 ), hover = Opt( "--hover", 1 ), difficulty = Opt( "--difficulty", 1 );
		// Installed before any output, so every line from the game and this code is logged.
		Console.SetOut( new Tee() );
		// A fixed seed makes the random draws, and so the whole run, repeat.
		UnityEngine.Random.InitState( 1 );
		UserDataSet.Save = UserDataSet.NewGame();
		if ( collective ) {
			// The army screen has formed a second division of the spare units.
			UserDataSet.Save.divisions.player.Add( new DivisionData { index = 1, unique = "第二師団", force = 100, divs = new List<int> { 2, 3, -1, -1, -1, -1 } } );
		}
		// Two or three positional arguments: player list, enemy list and an optional field that
		// defaults to 0. With --encounter, MapBattle gets main false.
		if ( a.Count >= 2 ) BattleScene.MapBattle( Ints( a[0] ), Ints( a[1] ), a.Count > 2 ? int.Parse( a[2] ) : 0, !encounter );
		else if ( a.Count < argv.Length ) BattleScene.MapBattle( new List<int> { 0 }, new List<int> { 16 }, 13, !encounter );
		// Set after MapBattle and before Load, so the scene starts with it.
		if ( difficulty != null ) gd.difficulty = int.Parse( difficulty );
		if ( dialog == "off" ) OptionSaveSet.Save.defaultOption.optionDialog = false;
		if ( stance ) {
			// The stances set on the army screen and the enemy's.
			UserDataSet.Save.divisions.player[0].policy = 0; UserDataSet.Save.divisions.player[0].alignment = 1;
			UserDataSet.Save.divisions.enemy[0].policy = 3; UserDataSet.Save.divisions.enemy[0].alignment = 2;
		}
		// Load runs only after the save is prepared, and it resets the engine.
		scene = BattleScene.Load();
		scene.ctrl.battleView.collective = collective;
		var main = scene.Get<MainPanelControl>();
		if ( target != null ) {
			// Too early: the enemy's panels are shown but take no click before the command input.
			Engine.RunUntil( () => main.statusUnitPanels[18] != null );
			Click( main.statusUnitPanels[18].GetComponent<UnitStatusControl>() );
		}
		if ( !encounter ) {
			// An encounter skips this wait and goes straight on to Play.
			scene.ToCommand();
			Console.WriteLine( "== HP at the first command input: " + string.Join( ", ", Units( main ).Select( u => $"{u.unique.text} {u.hpText.text.Trim()}" ) ) );
		}
		// The steps run in this order, each starting from the state the previous one left.
		if ( click != null ) RoundOne( click == "yes" );
		if ( retreat ) Command( 1, dialog );
		if ( winskip ) Command( 4, dialog );
		if ( auto ) Auto();
		if ( target != null ) Target( int.Parse( target.Split( ' ' )[0] ), int.Parse( target.Split( ' ' )[1] ) );
		if ( views ) Views();
		if ( hover != null ) Hover( int.Parse( hover ) );
		if ( stance ) Stance();
		// Play gives up after its default frame limit, and the run then exits with 1.
		if ( !scene.Play() ) { Console.WriteLine( "the battle did not end" ); return 1; }
		var field = scene.Get<FieldPanelControl>();
		Console.WriteLine( $"== result: {gd.battleData.result} {scene.Get<ResultControl>().banner.text} (battles this turn: {gd.countBattle})" );
		Console.WriteLine( "result screen: " + scene.Get<ResultControl>().resultText.text.Replace( "\n", " / " ) );
		Console.WriteLine( "items held: " + string.Join( ", ", UserDataSet.Save.itemData.Where( i => i.max > 0 ).Select( i => $"{i.name} {i.max}" ) ) );
		foreach ( var u in Units( main ) )
			Console.WriteLine( $"unit {u.name} {u.unique.text}: HP {u.hpText.text} 攻防速知 {Texts( u.status.Take( 4 ) )}{( u.unitImage.material != null ? " (dead)" : "" )}" );
		foreach ( var d in main.statusDiviPanels.Where( x => x != null ).Select( x => x.GetComponent<DivisionStatusController>() ) )
			Console.WriteLine( $"division {d.name} {d.diviName.text}: HP {d.hpTextTotal.text} 攻防速知 {Texts( d.status )} {d.tacticsText.text}" );
		Console.WriteLine( $"field: round {Texts( field.round )} ratio {Texts( field.powerRatioText )} barrier {Texts( field.barrier )} wall {Texts( field.wall )} force {Texts( field.forceText )}" );
		if ( encounter ) {
			var e = scene.Get<EncountPanelControl>();
			// Counts log lines with the given text or prefix that were written during the run.
			Console.WriteLine( $"encounter: {gd.battleRound} rounds, tags not shown {log.Count( x => x.Contains( "エンカウント中につきタグ解析実行処理を行わない" ) )} times, panel shown {log.Count( x => x.StartsWith( "戦術セット[" ) ) > 0}" );
			Console.WriteLine( $"encounter panel: {Texts( e.dominion )} | {Texts( e.statusTexts )} | HP {Texts( e.hpText )} | tactics {Texts( e.tacticalSkillNames )} used {string.Join( " ", e.tacticalSkillCheckMarks.Select( x => x.enabled ? 1 : 0 ) )}" );
		}
		Console.WriteLine( "scene: " + ( SceneManager.requestedScene ?? "(stays)" ) );
		// FinalResults builds the screen on demand. The row's prefab template is left out of the
		// division-row count.
		foreach ( var row in scene.FinalResults().GetComponentsInChildren<VsDivisionDataControl>() )
			Console.WriteLine( $"final results: {row.battleCount.text} {row.battleField.text} {row.winlose.text} (division rows {row.GetComponentsInChildren<VsDivisionPrefabControl>().Count( x => x.gameObject != row.vsDivisionPlafab )})" );
		// The scene requested is printed again after the return press.
		BattleScene.Press( GameObject.Find( "ReturnButton" ) );
		Console.WriteLine( "scene: " + SceneManager.requestedScene );
		return 0;
	}

	/// <summary>A click on an enemy unit's panel (its button calls OnPushEnemyPanel).</summary>
	static void Click( UnitStatusControl u ) { if ( BattleScene.Press( u.button ) ) u.OnPushEnemyPanel(); }

	/// <summary>撤退 (1) or 勝利Skip (4) at the command input, answering the dialog (yes/no) if asked.</summary>
	static void Command( int menu, string answer )
	{
		// Press returns false if the button is hidden or not interactable, and the step then ends
		// there.
		if ( !BattleScene.Press( scene.Get<BattleUiHandler>().MENUs[menu] ) ) return;
		Engine.RunFrames( 2 );
		// Two frames pass before answering. Any answer other than yes or no leaves the dialog
		// unanswered.
		if ( answer == "yes" || answer == "no" ) DialogControl.Answer( answer == "yes" );
		Engine.RunFrames( 60 );
		// Printed after 60 more frames.
		Console.WriteLine( $"== then: {scene.ctrl.battleProc}, result {gd.battleData.result}, waiting for a command: {scene.ctrl.procWaitSwitch == 1}" );
	}

	/// <summary>Round 1 from 戦闘開始 to the next command input, with or without a click on the screen while its attacks play.</summary>
	static void RoundOne( bool click )
	{
		// The frame count measures the round's length; `from` limits the log search to this round.
		int start = Time.frameCount, from = log.Count;
		BattleScene.Press( scene.Get<BattleUiHandler>().MENUs[0] );
		Engine.Step();
		// With a click, frames run until a line with that prefix appears after `from`, and the
		// screen is clicked then.
		if ( click ) { Engine.RunUntil( () => log.Skip( from ).Any( s => s.StartsWith( "行動：" ) ) ); CoreModalControl.Instance.Click(); }
		scene.ToCommand();
		Console.WriteLine( $"== round 1 {( click ? "with a click" : "without a click" )}: {Time.frameCount - start} frames; HP: " + string.Join( ", ", Units( scene.Get<MainPanelControl>() ).Select( u => $"{u.unique.text} {u.hpText.text.Trim()}" ) ) );
	}

	/// <summary>Auto battle from the command input; a click on the screen cancels it when the round counter is at 3.</summary>
	static void Auto()
	{
		// This click comes at the command input, before auto is pressed; the line below shows its
		// effect on isAuto.
		CoreModalControl.Instance.Click();
		Console.WriteLine( $"== talks clicked on (wait button → OnNext): {log.Count( s => s.StartsWith( "会話イベント" ) )}; click at the command input: auto {scene.ctrl.battleView.isAuto}" );
		BattleScene.Press( scene.Get<BattleUiHandler>().MENUs[3] );
		// The indicator is a private field read by reflection. GetField returns null if that field
		// is not there.
		var indicator = (GameObject)typeof( BattleControl ).GetField( "auto", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).GetValue( scene.ctrl );
		// Runs until the round counter reaches 3 while a round is being fought.
		Engine.RunUntil( () => gd.battleCount == 3 && scene.ctrl.isBattling );
		Console.WriteLine( $"== round counter {gd.battleCount}: auto {scene.ctrl.battleView.isAuto}, indicator shown {indicator.activeSelf} alpha {indicator.GetComponent<Image>().color.a:0.00}, command inputs waited: {log.Count( s => s == "コマンド入力待ち" )}" );
		CoreModalControl.Instance.Click();
		// Two frames let the click take effect before isAuto and the indicator are read.
		Engine.RunFrames( 2 );
		Console.WriteLine( $"== click: auto {scene.ctrl.battleView.isAuto}, indicator shown {indicator.activeSelf}" );
		scene.ToCommand();
		Console.WriteLine( $"== round counter {gd.battleCount} waits for a command again: command inputs waited: {log.Count( s => s == "コマンド入力待ち" )}" );
	}

	/// <summary>
	/// The player shows enemy division d (its field icon) and clicks its unit u; then in division
	/// view clicks the same unit on the division's panel. Round 1's hits are printed.
	/// </summary>
	static void Target( int d, int u )
	{
		var calc = scene.Get<BattleCalc>();
		var main = scene.Get<MainPanelControl>();
		Console.WriteLine( "== targets before: " + string.Join( " ", calc.Player2EnemyTargetList ) );
		// Enemy division icons start at 3: d 1 presses icon 4.
		BattleScene.Press( scene.Get<FieldPanelControl>().diviIcon[3 + d] );
		// Six panels per division, so d 1 and u 2 give panel 26.
		var panel = main.statusUnitPanels[( 3 + d ) * 6 + u];
		if ( panel == null ) { Console.WriteLine( $"== no unit {u} in enemy division {d}" ); return; }
		Click( panel.GetComponent<UnitStatusControl>() );
		Console.WriteLine( "== targets: " + string.Join( " ", calc.Player2EnemyTargetList ) + ", cursors on " + string.Join( " ", Units( main ).Where( x => x.target.Any( t => t.enabled ) ).Select( x => $"{x.name}[{string.Join( "", x.target.Select( t => t.enabled ? 1 : 0 ) )}]" ) ) );
		// Switches to division view; the press below switches back.
		BattleScene.Press( GameObject.Find( "StatusViewButton" ) );
		var dp = main.statusDiviPanels[3 + d].GetComponent<DivisionStatusController>();
		// Press only fires the button's listeners, so OnPushPanel is called by hand after a press
		// that succeeds.
		if ( BattleScene.Press( dp.units[u] ) ) dp.OnPushPanel( u );
		Console.WriteLine( "== targets (division view): " + string.Join( " ", calc.Player2EnemyTargetList ) + ", division cursors " + string.Join( " ", main.targetCursor.Select( c => c.GetComponent<Image>().enabled ? c.GetComponent<RectTransform>().localPosition.x + "/" + c.GetComponent<RectTransform>().localPosition.y : "-" ) ) );
		BattleScene.Press( GameObject.Find( "StatusViewButton" ) );
		// Enemy unit panels are picked by the "STE" name prefix, and their HP is kept for
		// comparison.
		var shown = Units( main ).Where( x => x.name.StartsWith( "STE" ) ).ToList();
		var before = shown.Select( x => x.hp ).ToList();
		int from = log.Count;
		BattleScene.Press( scene.Get<BattleUiHandler>().MENUs[0] );
		Engine.Step();
		scene.ToCommand();
		Console.WriteLine( "== round 1, enemy HP: " + string.Join( ", ", shown.Select( ( x, i ) => $"{x.name} {before[i]}→{x.hp}" ) ) );
		// Keeps each attack or hit line's first word without its 3-character prefix. "| " marks
		// where an attack line begins.
		Console.WriteLine( "== round 1's hits: " + string.Join( ", ", log.Skip( from ).Where( s => s.StartsWith( "行動：" ) || s.StartsWith( "被弾：" ) ).Select( s => ( s[0] == '行' ? "| " : "" ) + s.Split( ' ' )[0].Substring( 3 ) ) ) );
	}

	/// <summary>The division icons, the view button and the tactic buttons at the command input.</summary>
	static void Views()
	{
		var main = scene.Get<MainPanelControl>();
		var field = scene.Get<FieldPanelControl>();
		// One digit per unit status parent: 1 shown, 0 hidden.
		string Shown() => string.Join( " ", main.unitStatusParent.Select( p => p.activeSelf ? 1 : 0 ) );
		Console.WriteLine( $"== shown divisions {Shown()}" );
		BattleScene.Press( field.diviIcon[2] );
		BattleScene.Press( field.diviIcon[4] );
		Console.WriteLine( $"== shown divisions {Shown()}, current {string.Join( " ", main.currentDivi )}" );
		BattleScene.Press( GameObject.Find( "StatusViewButton" ) );
		Console.WriteLine( $"== status mode {scene.ctrl.battleView.statusMode}, division panels shown {main.divisionStatusParent.All( p => p.activeSelf )}, plates shown {main.divisionNamePanels.Count( p => p != null && p.activeSelf )}" );
		var enemy = main.statusDiviPanels[3].GetComponent<DivisionStatusController>();
		enemy.OnPushTacticsButton();
		Console.WriteLine( $"== the enemy's tactic button: {enemy.tacticsText.text}" );
		var own = main.statusDiviPanels[0].GetComponent<DivisionStatusController>();
		var tactical = scene.Get<TacticalInterfaceControl>();
		// The button is pushed twice. Whenever the choice window is open, its first choice is
		// pressed.
		for ( int i = 0 ; i < 2 ; i++ ) {
			own.OnPushTacticsButton();
			Console.WriteLine( $"== tactic button: tactic '{own.tacticsText.text}' (save: '{UserDataSet.Save.divisions.player[0].tactics.id}'), choice open {tactical.window.activeSelf}" + ( tactical.window.activeSelf ? ": " + string.Join( ", ", tactical.labels.Where( l => l.text != "" ).Select( l => l.text ) ) : "" ) );
			if ( tactical.window.activeSelf ) { BattleScene.Press( tactical.choices[0] ); Console.WriteLine( $"== chosen: {own.tacticsText.text} (plate {main.divisionNamePanels[0].GetComponent<DivisionPlateControl>().skillname.text})" ); }
		}
		BattleScene.Press( GameObject.Find( "StatusViewButton" ) );
		Console.WriteLine( $"== status mode {scene.ctrl.battleView.statusMode}, shown divisions {Shown()}" );
	}

	/// <summary>The pointer over unit panel n: the card at once, the tooltip after tipWait; out again; once too quickly.</summary>
	static void Hover( int n )
	{
		var main = scene.Get<MainPanelControl>();
		var info = scene.Get<UnitInformationCardControl>();
		var tips = main.versusPanelparent.transform;
		// The newest tooltip is the last child; "none" when there are no children.
		string Tip() => tips.childCount == 0 ? "none" : tips.GetChild( tips.childCount - 1 ).GetComponent<TooltipControl>().text.text.Replace( "\n", " / " );
		// An empty slot gives null through ?. and the step ends.
		var u = main.statusUnitPanels[n]?.GetComponent<UnitStatusControl>();
		if ( u == null ) { Console.WriteLine( $"== no unit panel {n}" ); return; }
		u.OnEnterPanel();
		Engine.RunFrames( 2 );
		Console.WriteLine( $"== enter {u.name}: card {info.card.activeSelf} {info.unique.text} {info.status.text}; tooltip {Tip()}" );
		// 40 frames, then the tooltip is read again next to the tipWait setting.
		Engine.RunFrames( 40 );
		Console.WriteLine( $"== after {scene.ctrl.battleView.tipWait}s: tooltip {Tip()}" );
		u.OnExitPanel();
		Engine.RunFrames( 2 );
		Console.WriteLine( $"== exit: card {info.card.activeSelf}, tooltip {Tip()}" );
		BattleScene.Press( GameObject.Find( "StatusViewButton" ) );
		// n 20 gives division panel 3, slot 2.
		var d = main.statusDiviPanels[n / 6].GetComponent<DivisionStatusController>();
		d.OnEnterPanel( n % 6 );
		// The pointer leaves after 10 frames and is checked 40 frames later.
		Engine.RunFrames( 10 );
		d.OnExitPanel( n % 6 );
		Engine.RunFrames( 40 );
		Console.WriteLine( $"== division view, out before the tooltip: card {info.card.activeSelf}, tooltip {Tip()}" );
		BattleScene.Press( GameObject.Find( "StatusViewButton" ) );
	}

	/// <summary>The stance icons' help, then the stance window (right click closes it).</summary>
	static void Stance()
	{
		var field = scene.Get<FieldPanelControl>();
		var stance = scene.Get<StanceInterfaceControl>();
		field.ViewPolicyHelp( 0 );
		Console.WriteLine( $"== policy help {field.helpPanel.activeSelf}: {field.helpText.text.Trim()}" );
		field.HideStanceHelp();
		field.ViewAlignmentHelp( 3 );
		Console.WriteLine( $"== alignment help {field.helpPanel.activeSelf}: {field.helpText.text.Trim()}" );
		field.HideStanceHelp();
		// Index 1 is printed as an empty place; only whether the help panel is shown is reported.
		field.ViewPolicyHelp( 1 );
		Console.WriteLine( $"== policy help of an empty place: {field.helpPanel.activeSelf}" );
		BattleScene.Press( field.policy[0] );
		// Right click in the same frame as the press, while the window is still opening.
		CoreModalControl.Instance.RightClick();
		Console.WriteLine( $"== right click while it opens: shown {stance.IsShow}" );
		Engine.RunFrames( 30 );
		foreach ( var row in stance.GetComponentsInChildren<StanceDivisionControl>() )
			Console.WriteLine( $"stance {row.name}: {row.lavel[0].text} {row.comment[0].text} | {row.lavel[1].text} {row.comment[1].text} | icons {row.icons.Count( i => i.enabled )}" );
		CoreModalControl.Instance.RightClick();
		Engine.RunFrames( 30 );
		Console.WriteLine( $"== right click: shown {stance.IsShow}, input back to {CoreModalControl.Instance.activeGameObject.name}" );
		BattleScene.Press( field.alignment[3] );
		Engine.RunFrames( 30 );
		Console.WriteLine( $"== opened again: shown {stance.IsShow}, rows {stance.GetComponentsInChildren<StanceDivisionControl>().Length}" );
		CoreModalControl.Instance.RightClick();
		Engine.RunFrames( 30 );
	}

	/// <summary>
	/// Empty slots are skipped.
	/// </summary>
	static IEnumerable<UnitStatusControl> Units( MainPanelControl main ) => main.statusUnitPanels.Where( x => x != null ).Select( x => x.GetComponent<UnitStatusControl>() );
	/// <summary>
	/// "0,2,-1" gives [0, 2, -1]; int.Parse throws on anything else.
	/// </summary>
	static List<int> Ints( string s ) => s.Split( ',' ).Select( int.Parse ).ToList();
	static string Texts( IEnumerable<TMP_Text> t ) => string.Join( " ", t.Select( x => x.text ) );
}
