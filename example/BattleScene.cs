using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BattleSystem;
using DataSet;

/// <summary>
/// The battle scene as the Unity player loads it. Its file holds one object per controller, each
/// serialized reference pointing at the scene's controller of that type or at a part of the
/// object (a child with the Image, text, ... the field names), the lists sized as the scripts
/// index them, and the prefabs the scripts instantiate (templates outside the scene, which know
/// no scene object). Loading wakes the objects; the frames then run BattleControl.Start and its loop.
/// (Also compiled into the tests.)
/// </summary>
public class BattleScene
{
	static readonly Type[] controls = {
		typeof( BattleControl ), typeof( BattleCalc ), typeof( BattleExec ), typeof( BattleView ), typeof( BattleUiHandler ),
		typeof( MainPanelControl ), typeof( FieldPanelControl ), typeof( EncountPanelControl ), typeof( VersusPanelControl ),
		typeof( ViewRoundControl ), typeof( UnitSpriteControl ), typeof( StageData ), typeof( TacticsEffectControl ),
		typeof( ResultControl ), typeof( TagTestController ), typeof( EffectTestController ), typeof( UnitInformationCardControl ),
		typeof( WaitButtonControl ), typeof( StanceInterfaceControl ), typeof( TacticalInterfaceControl ), typeof( CameraFilterPack_3D_Snow ), typeof( CameraFilterPack_Atmosphere_Rain_Pro ), typeof( CameraFilterPack_Blizzard ),
	};
	static readonly Dictionary<string, Type> prefabs = new Dictionary<string, Type> {
		{ "statusUnitPrefab", typeof( UnitStatusControl ) }, { "statusDiviPrefab", typeof( DivisionStatusController ) },
		{ "diviNamePrefab", typeof( DivisionPlateControl ) }, { "toolTipPrefab", typeof( TooltipControl ) },
		{ "panelPrefab", typeof( PlateView ) }, { "UnitStandbyPrefab", typeof( UnitMotionControl ) },
		{ "stancePrefab", typeof( StanceDivisionControl ) }, { "rowPrefab", typeof( VsDivisionDataControl ) }, { "vsDivisionPlafab", typeof( VsDivisionPrefabControl ) },
	};
	/// <summary>List sizes by field name, or class and field name (lists not named are empty).</summary>
	static readonly Dictionary<string, int> sizes = new Dictionary<string, int> {
		{ "assist", 2 }, { "cutin", 2 }, { "MENUs", 5 },
		{ "statusDiviPrefab", 3 }, { "statusUnitPrefab", 2 }, { "unitStatusParent", 6 }, { "divisionStatusParent", 2 }, { "materials", 1 },
		{ "targetCursor", 6 }, { "diviTargetPosX", 6 }, { "diviTargetPosY", 6 },
		{ "policyImage", 4 }, { "alignmentImage", 4 }, { "weekImage", DataSetDef.STR_WEEK.Count }, { "timeImage", 2 },
		{ "forceText", 6 }, { "forceCorrection", 6 }, { "forceGauge", 6 }, { "diviIcon", 6 }, { "policy", 6 }, { "alignment", 6 },
		{ "round", 2 }, { "powerRatioText", 2 }, { "barrier", 2 }, { "wall", 2 }, { "damagePrefab", 6 }, { "panelLocations", 2 },
		{ "flagsImageList", DataSetDef.STR_DOMINIONS_NAME.Count }, { "flags", 2 }, { "tacticalSkillNames", 6 }, { "tacticalSkillCheckMarks", 6 },
		{ "statusTexts", 8 }, { "hp", 2 }, { "hpText", 2 }, { "dominion", 2 },
		{ "vsPanelSprite", 2 }, { "jobSprite", DataSetDef.STR_UNITDATASET_JOB.Count }, { "job", 2 }, { "hpGauge", 2 }, { "VersusPanelControl.status", 8 }, { "unique", 2 },
		{ "value", 10 }, { "counter", 3 }, { "StandbyDrawArea", 2 }, { "effects", 2 },
		{ "jobImage", DataSetDef.STR_UNITDATASET_JOB.Count }, { "divineImage", DataSetDef.STR_DIVINE.Count }, { "divine", 2 }, { "target", 3 }, { "status", 4 },
		{ "units", 6 }, { "leader", 6 }, { "hpGaugePersonal", 6 }, { "cursor", 6 },
		{ "stancePrefab", 2 }, { "stanceParent", 2 }, { "icons", 6 }, { "icon", 2 }, { "lavel", 2 }, { "comment", 2 }, { "choices", 4 }, { "labels", 4 }, { "resultImage", 3 },
	};
	/// <summary>Empty slots for the panels made in play.</summary>
	static readonly Dictionary<string, int> slots = new Dictionary<string, int> { { "statusUnitPanels", 36 }, { "statusDiviPanels", 6 }, { "divisionNamePanels", 6 } };

	readonly Dictionary<Type, Component> parts = new Dictionary<Type, Component>();
	readonly List<Component> cutins = new List<Component>();
	readonly GameObject assets = new GameObject( "Prefabs" );
	public T Get<T>() where T : Component { return (T)parts[ typeof( T ) ]; }
	public BattleControl ctrl => Get<BattleControl>();

	/// <summary>Loads the scene (a new one: the engine forgets the last scene's objects).</summary>
	public static BattleScene Load()
	{
		Engine.Reset();
		var s = new BattleScene();
		var root = new GameObject( "BattleScene" );
		root.SetActive( false );
		s.assets.SetActive( false );
		foreach ( var t in controls ) s.parts[ t ] = Add( Child( root, t.Name ), t );
		for ( int i = 0 ; i < 2 ; i++ ) s.cutins.Add( Add( Child( root, "AssistCutin" + i ), typeof( AssistCutinControl2 ) ) );
		foreach ( var c in s.parts.Values.Concat( s.cutins ) ) s.Wire( c, false );
		// The parts that are more than a pressable image: the stage's backdrop, the round effect,
		// the auto indicator's label, and the buttons of the menu and of the result screen.
		s.Get<StageData>().Scenery.AddComponent<SpriteRenderer>();
		s.Get<ViewRoundControl>().effect.AddComponent<ParticleSystem>();
		var auto = (GameObject)typeof( BattleControl ).GetField( "auto", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( s.ctrl );
		Child( auto, "label" ).AddComponent<TextMeshProUGUI>();
		var ui = s.Get<BattleUiHandler>();
		Button( ui.MENUs[ 0 ], () => ui.OnCommand( (int)BattleUiHandler.CommandMode.戦闘開始 ) );
		Button( ui.MENUs[ 1 ], () => ui.OnCommand( (int)BattleUiHandler.CommandMode.撤退 ) );
		Button( ui.MENUs[ 3 ], ui.OnAuto );
		Button( ui.MENUs[ 4 ], () => ui.OnCommand( (int)BattleUiHandler.CommandMode.勝利Skip ) );
		Button( s.Get<ResultControl>().window, s.Get<ResultControl>().Close );
		s.Get<WaitButtonControl>().gameObject.AddComponent<Button>().onClick.AddListener( s.ctrl.OnNext );
		// The field's division icons show a division's units; its stance icons open the stance window; the
		// view button switches units and divisions; the tactics choices; the selector's return button.
		var field = s.Get<FieldPanelControl>();
		var stance = s.Get<StanceInterfaceControl>();
		for ( int i = 0 ; i < 6 ; i++ ) {
			int d = i;
			Button( field.diviIcon[ i ], () => s.Get<MainPanelControl>().DivisionSelect( d ) );
			foreach ( var g in new[] { field.policy[ i ], field.alignment[ i ] } ) Button( g, stance.View );
			// Until the field shows a division there, its icons take no press.
			foreach ( var g in new[] { field.diviIcon[ i ], field.policy[ i ], field.alignment[ i ] } ) g.GetComponent<Button>().interactable = false;
		}
		Child( root, "StatusViewButton" ).AddComponent<Button>().onClick.AddListener( s.Get<MainPanelControl>().statusViewSelect );
		var tactical = s.Get<TacticalInterfaceControl>();
		for ( int i = 0 ; i < tactical.choices.Count ; i++ ) { int c = i; Button( tactical.choices[ i ], () => tactical.Select( c ) ); }
		Child( root, "ReturnButton" ).AddComponent<Button>().onClick.AddListener( () => s.ctrl.ReturnSelect( null ) );
		tactical.window.SetActive( false );
		root.SetActive( true );
		return s;
	}

	/// <summary>
	/// A main battle as the map prepares it before it loads the scene: the save's player divisions
	/// (indices into its divisions, -1 an empty place), the enemy divisions drawn from the
	/// enemy-division table into the save, the battlefield, a main battle or an encounter; the game's root has started.
	/// </summary>
	public static void MapBattle( List<int> player, List<int> enemy, int field, bool main = true )
	{
		var save = UserDataSet.Save;
		save.divisions.enemy = enemy.Select( i => UserDataSet.enemyDivisions[ i ] ).Select( e => new DivisionData {
			force = e.force, leader = e.leader, dominion = e.dominion, index = e.index, unique = e.unique } ).ToList();
		save.divisions.CreateEnemyUnits( save.divisions.enemy, 0 );
		var bd = save.gameData.battleData;
		bd.player = player;
		bd.enemy = Enumerable.Range( 0, enemy.Count ).ToList();
		bd.battleField = field;
		bd.baseName = UserDataSet.geographDataSet[ field ].name;
		bd.mode = main;
		CoreSystem.RootManager.RootManager.isStart = true;
	}

	/// <summary>
	/// Plays the battle as a player does: runs frames, presses 戦闘開始 each time the battle waits
	/// for a command, clicks on through a talk, and closes the result screen after reading it, until the battle is over
	/// (counted in the turn). False if it is not over within maxFrames.
	/// </summary>
	public bool Play( int maxFrames = 100000 )
	{
		var gd = UserDataSet.Save.gameData;
		int count = gd.countBattle, shown = 0;
		var ui = Get<BattleUiHandler>();
		var start = ui.MENUs[ 0 ].GetComponent<Button>();
		var result = Get<ResultControl>();
		var wait = Get<WaitButtonControl>().gameObject;
		return Engine.RunUntil( () => {
			if ( ctrl.procWaitSwitch == 1 && ui.commandMode == BattleUiHandler.CommandMode.NULL && start.interactable ) {
				Debug.Log( "== 戦闘開始" );
				start.onClick.Invoke();
			}
			if ( wait.activeInHierarchy ) wait.GetComponent<Button>().onClick.Invoke();
			if ( result.IsShow && ++shown == 60 ) result.window.GetComponent<Button>().onClick.Invoke();
			return gd.countBattle > count;
		}, maxFrames );
	}

	/// <summary>Runs on to the next command input (or the battle's result), clicking on through a talk.</summary>
	public bool ToCommand()
	{
		var wait = Get<WaitButtonControl>().gameObject;
		var start = Get<BattleUiHandler>().MENUs[ 0 ].GetComponent<Button>();
		return Engine.RunUntil( () => {
			if ( wait.activeInHierarchy ) wait.GetComponent<Button>().onClick.Invoke();
			return ctrl.procWaitSwitch == 1 && start.interactable || UserDataSet.Save.gameData.battleData.result != 0;
		}, 20000 );
	}

	/// <summary>A player's press: only on a shown, interactable button; false (and why) if not.</summary>
	public static bool Press( GameObject g )
	{
		var b = g.GetComponent<Button>();
		if ( !g.activeInHierarchy || !b.interactable ) { Debug.Log( $"== {g.name} cannot be pressed ({( g.activeInHierarchy ? "not interactable" : "hidden" )})" ); return false; }
		Debug.Log( "== press " + g.name );
		b.onClick.Invoke();
		return true;
	}

	/// <summary>The final results screen (a scene of its own): one row per battle of the turn.</summary>
	public FinalResultControl FinalResults()
	{
		var f = (FinalResultControl)Add( new GameObject( "FinalResult" ), typeof( FinalResultControl ) );
		f.rows = Child( f.gameObject, "rows" ).transform;
		Wire( f, false );
		Engine.Step();
		return f;
	}

	static void Button( GameObject g, UnityEngine.Events.UnityAction a ) { g.GetComponent<Button>().onClick.AddListener( a ); }
	static GameObject Child( GameObject parent, string name ) { var g = new GameObject( name ); g.transform.SetParent( parent.transform ); return g; }
	static Component Add( GameObject g, Type t ) => (Component)typeof( GameObject ).GetMethod( "AddComponent" ).MakeGenericMethod( t ).Invoke( g, null );

	/// <summary>Sets the serialized fields of a script (public or [SerializeField]) that its code leaves unset.</summary>
	void Wire( Component c, bool prefab )
	{
		for ( var t = c.GetType() ; t.Assembly != typeof( MonoBehaviour ).Assembly ; t = t.BaseType )
			foreach ( var f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) {
				if ( f.IsInitOnly || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null ) continue;
				var v = f.GetValue( c );
				if ( v != null && !( v is IList l && l.Count == 0 ) ) continue;
				var ft = f.FieldType;
				if ( !ft.IsGenericType || ft.GetGenericTypeDefinition() != typeof( List<> ) ) {
					if ( !ft.IsValueType ) f.SetValue( c, Make( ft, c.gameObject, f.Name, prefab, 0 ) );
					continue;
				}
				var list = (IList)Activator.CreateInstance( ft );
				var et = ft.GetGenericArguments()[ 0 ];
				if ( slots.TryGetValue( f.Name, out int n ) ) { for ( int i = 0 ; i < n ; i++ ) list.Add( null ); }
				else {
					if ( !sizes.TryGetValue( t.Name + "." + f.Name, out n ) ) n = sizes.GetValueOrDefault( f.Name );
					// Numbers are the cursor positions, 60 apart.
					for ( int i = 0 ; i < n ; i++ ) list.Add( et == typeof( int ) ? i * 60 : Make( et, c.gameObject, f.Name + i, prefab, i ) );
				}
				f.SetValue( c, list );
			}
	}

	/// <summary>A field's value: the scene's controller of its type (none in a prefab), an asset, or a part of the object (a prefab for a prefab field).</summary>
	object Make( Type t, GameObject owner, string name, bool prefab, int i )
	{
		if ( t == typeof( AssistCutinControl2 ) ) return prefab ? null : cutins[ i ];
		if ( parts.ContainsKey( t ) ) return prefab ? null : parts[ t ];
		if ( t == typeof( Sprite ) || t == typeof( Material ) ) { var o = (UnityEngine.Object)Activator.CreateInstance( t ); o.name = name; return o; }
		if ( t != typeof( GameObject ) && !( typeof( Component ).IsAssignableFrom( t ) && t.Assembly == typeof( Component ).Assembly ) ) return null;
		var key = prefabs.Keys.FirstOrDefault( name.StartsWith );
		var g = Child( key != null && !prefab ? assets : owner, name );
		if ( t != typeof( GameObject ) && t != typeof( Image ) && t != typeof( Button ) ) return Add( g, t );
		// A UI object: an image that may be pressed.
		g.AddComponent<Image>();
		g.AddComponent<Button>();
		if ( key != null ) Wire( Add( g, prefabs[ key ] ), true );
		return t == typeof( GameObject ) ? g : g.GetComponents<Component>().First( t.IsInstanceOfType );
	}
}
