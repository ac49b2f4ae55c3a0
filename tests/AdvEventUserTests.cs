/*
 * Tests the adventure-script command object against a new game's save. Each test builds that
 * object through User, which replaces the static save, clears the scene log and turns recollection
 * mode off, then calls script commands and checks the save, the flags and the choice nodes. Show
 * gives a command a choice node to edit, and Enabled renders that node's enable states as a
 * string. Gate commands are expected to answer 0 or -1, as the test names state. The class sits in
 * the "save" xUnit collection, so its tests never run in parallel with others that share the
 * static save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CoreSystem;
using CoreSystem.Advance;
using CoreSystem.AdvSystem;
using CoreSystem.RootManager;
using DataSet;
using Xunit;

// The adventure commands on a new game's save, set up as the example's engine does.
[Collection( "save" )]
public class AdvEventUserTests
{
	static SaveData Save => UserDataSet.Save;

	static AdvEventUser User( string file = "s0101_0.xml" )
	{
		UserDataSet.Save = UserDataSet.NewGame();
		DefaultNodeEventClass.sceneLog.Clear();
		GameDataSaveSet.Instance.advDataControlUser.RecollectionMode = false;
		// Single requires exactly one type in the assembly to carry the attribute; it throws when
		// there are none or several.
		var type = typeof( AdvEventUserBase ).Assembly.GetTypes().Single( t => t.IsDefined( typeof( AdvEventUserClassAttribute ) ) );
		var u = (AdvEventUser)System.Activator.CreateInstance( type );
		u._cuts.fileName = file;
		// The route-clear and unchanging flags are reset to false so that no test inherits them
		// from an earlier one.
		foreach ( var k in new[] { "clearLaw", "clearChaos", "clearTrue", "unitUnchanging" } ) u._Flg[ k ] = false;
		return u;
	}

	static ViewControlData Show( AdvEventUser u, string label, int choices )
	{
		// The choice texts are numbered placeholders: three choices give c1, c2 and c3, all
		// enabled.
		u._stage = new ViewControlData { labelname = label, select_enable = true, select = Enumerable.Range( 1, choices ).Select( i => new ViewSelectData { text = "c" + i } ).ToList() };
		u._cuts.cuts.Add( u._stage );
		return u._stage;
	}

	/// <summary>
	/// Enable states true, false and true render as "+-+".
	/// </summary>
	static string Enabled( ViewControlData n ) => string.Concat( n.select.Select( a => a.enable ? "+" : "-" ) );
	static UnitData Unit( string id ) => Save.unitData.player.Find( a => a.id == id );
	static HeroineData Heroine( string advId ) => Save.heroineData.Find( a => a.advId == advId );

	[Fact]
	public void Parameters_ChangeTheSaveAndBridgeTheRoute()
	{
		var u = User();
		Assert.Equal( -1, u.AddParam( "law", 3, true ) );
		u.AddPar( "chaos", 2 );
		u.AddPar( "love", 1 );
		u.AddParam( "love_f1", 5, false );
		Assert.Equal( ( 3, 2, 1 ), ( Save.gameData.law, Save.gameData.chaos, Heroine( "f1" ).love ) );

		u.ParameterGetter( "route", 2 );
		u.ParameterGetter( "selectRoute", "law" );
		// A name that is not a known flag must not come back out of ParameterSetter, while route
		// and selectRoute do.
		u.ParameterGetter( "notAFlag", 1 );
		var pam = new Dictionary<string, object>();
		u.ParameterSetter( pam );
		Assert.Equal( 2, Save.gameData.route );
		Assert.Equal( 2, pam[ "route" ] );
		Assert.Equal( "law", pam[ "selectRoute" ] );
		Assert.False( pam.ContainsKey( "notAFlag" ) );
	}

	[Fact]
	public void Gates_AnswerZeroToStopAndMinusOneToRunOn()
	{
		var u = User( "s0205_1.xml" );
		Assert.Equal( 0, u.chkallroute( "" ) );
		u._Flg[ "clearChaos" ] = u._Flg[ "clearTrue" ] = true;
		// With clearChaos and clearTrue set the gate answers -1, even though clearLaw is still
		// false.
		Assert.Equal( -1, u.chkallroute( "" ) );

		Assert.Equal( 0, u.ChkHeroine( "ISHTAR_LAW" ) );
		Assert.Equal( -1, u.ChkHeroine( "ERESHKIGA" ) );
		Assert.Equal( 0, u.ChkHeroine( "HERO" ) );
		Save.heroineData[ 1 ].joinedAdv = Save.heroineData[ 16 ].joinedAdv = Save.heroineData[ 3 ].joinedAdv = true;
		Assert.Equal( new[] { -1, 0, -1 }, new[] { u.ChkHeroine( "ISHTAR_LAW" ), u.ChkHeroine( "ERESHKIGA" ), u.ChkHeroine( "HERO" ) } );

		Save.gameData.route = 1;
		Assert.Equal( new[] { 0, -1, -1 }, new[] { u.IsRoute( "law" ), u.IsRoute( "chaos" ), u.NotPassedRoute( "2" ) } );

		Assert.Equal( -1, u.UniqueCondition( "" ) );
		DefaultNodeEventClass.sceneLog.Add( "s0305_2" );
		// The logged scene "s0305_2" does not count for checkSceneLog("s0305"), yet it still flips
		// UniqueCondition to 0.
		Assert.False( u.checkSceneLog( "s0305" ) );
		Assert.Equal( 0, u.UniqueCondition( "" ) );

		Assert.Equal( -1, u.IsRMode( "" ) );
		GameDataSaveSet.Instance.advDataControlUser.RecollectionMode = true;
		Assert.Equal( 0, u.IsRMode( "" ) );
	}

	/// <summary>
	/// Choices two and three follow bits 0 and 1 of lockModeInt: 2 (binary 10) enables only the
	/// third. Face images are expected only at 3.
	/// </summary>
	[Theory]
	[InlineData( "b", 0, "+--" )]
	[InlineData( "b", 1, "++-" )]
	[InlineData( "b", 2, "+-+" )]
	[InlineData( "b", 3, "+++" )]
	[InlineData( "f", 0, "+-" )]
	public void ConfigAdvSelect_ContinueChoicesFollowLockModeInt( string entry, int lockModeInt, string expected )
	{
		var u = User( "ocontinue.xml" );
		var node = Show( u, "continue", expected.Length );
		node.select.ForEach( a => a.enable = false );
		Save.heroineData[ entry == "b" ? 1 : 5 ].lockModeInt = lockModeInt;
		Assert.Equal( -1, u.ConfigAdvSelect( entry ) );
		// The first character is cut from both strings, so the state of the first choice is not
		// checked.
		Assert.Equal( expected.Substring( 1 ), Enabled( node ).Substring( 1 ) );
		Assert.Equal( lockModeInt == 3, node.window.faceimage_enable );
	}

	[Fact]
	public void ConfigAdvSelect_EntryAKeepsChoicesOffAndTheSystemMenuShowsTheDifficulty()
	{
		var u = User( "ocontinuedeus.xml" );
		var node = Show( u, "continue", 3 );
		node.select[ 2 ].enable = false;
		Save.heroineData[ 0 ].lockModeInt = 2;
		// Entry "a" is expected to leave the second and third choices off, whatever lockModeInt
		// holds.
		u.ConfigAdvSelect( "a" );
		Assert.Equal( "+--", Enabled( node ) );

		u = User( "osystem.xml" );
		node = Show( u, "difficulty", 6 );
		node.select[ 3 ].enable = false;
		// Difficulty 5 is expected to disable the fifth choice and name the sixth choice's text in
		// the window; the test itself turned the fourth off.
		u.setDifficulty( 5 );
		u.ConfigAdvSelect( "x" );
		Assert.Equal( "+++--+", Enabled( node ) );
		Assert.Equal( "現在の難易度はc6です。", node.window.text );

		node = Show( u, "menu", 2 );
		GameDataSaveSet.Instance.advDataControlUser.RecollectionMode = true;
		u.ConfigAdvSelect( "a" );
		Assert.Equal( "++", Enabled( node ) );
		GameDataSaveSet.Instance.advDataControlUser.RecollectionMode = false;
		u.ConfigAdvSelect( "a" );
		Assert.Equal( "+-", Enabled( node ) );
		// OpenAdvSelecter is expected to re-enable the second menu choice, set the window text and
		// hide the face image.
		u.OpenAdvSelecter( true, 1, "ok" );
		Assert.Equal( ( "++", "ok", false ), ( Enabled( node ), node.window.text, node.window.faceimage_enable ) );
	}

	[Fact]
	public void AddSlgUnit_SwapsAReleasedSiblingOrReleasesWithTheHerosExperience()
	{
		var u = User();
		u.AddParam( "love_f1", 0, false );
		u.changechara( "f1" );
		Assert.Equal( (int)UnitAvailability.Null, Unit( "U40" ).release );
		// Eight love_f1 calls in all are made before f1 joins; the seventh changechara still
		// leaves U40 unreleased.
		for ( int i = 0; i < 6; i++ ) u.AddParam( "love_f1", 0, false );
		u.changechara( "f1" );
		Assert.Equal( (int)UnitAvailability.Null, Unit( "U40" ).release );	// love 7: f1 joins at 8
		u.AddParam( "love_f1", 0, false );
		u.changechara( "f1" );
		Assert.Equal( (int)UnitAvailability.OtherUnit, Unit( "U05" ).release );
		Assert.Equal( ( (int)UnitAvailability.Exist, 300, 0 ), ( Unit( "U40" ).release, Unit( "U40" ).levelData.exp, Unit( "U40" ).division ) );
		// The first two division slots of the first player division are expected to be 0 and 2.
		Assert.Equal( new[] { 0, 2 }, Save.divisions.player[ 0 ].divs.Take( 2 ) );
		Assert.Equal( ( 1, true ), ( Heroine( "f" ).status, Heroine( "f1" ).joinedAdv ) );

		u.AddSlgUnit( "k" );
		Assert.Equal( ( (int)UnitAvailability.Exist, (int)UnitStandbyStatus.Standby, 500 ), ( Unit( "U10" ).release, Unit( "U10" ).standby, Unit( "U10" ).levelData.exp ) );

		// While unchanging is on, AddSlgUnit marks the heroine joined without releasing U27, and
		// RemoveSlgUnit keeps U40's equipment; once it is off, the equipment is cleared.
		u.UnitUnchanging( true );
		u.AddSlgUnit( "t" );
		Assert.True( Heroine( "t" ).joinedAdv );
		Assert.Equal( (int)UnitAvailability.Null, Unit( "U27" ).release );
		u.ChangeSlgUnit( Unit( "U40" ), Unit( "U27" ) );
		Assert.Equal( ( (int)UnitAvailability.OtherUnit, (int)UnitAvailability.Exist ), ( Unit( "U27" ).release, Unit( "U40" ).release ) );
		u.RemoveSlgUnit( "f1" );
		Assert.Equal( new[] { "E01" }, Unit( "U40" ).equip );
		u.UnitUnchanging( false );
		u.RemoveSlgUnit( "f1" );
		Assert.Empty( Unit( "U40" ).equip );
	}

	[Fact]
	public void AddBonusUnit_GatesOnRouteAndDifficulty()
	{
		var u = User();
		// On a new save the law and difficulty gates answer 0; at route 3 the "true" gate releases
		// U27 with 500 experience, and a later call with "" answers 0.
		Assert.Equal( 0, u.AddBonusUnit( "law", 0, "U27" ) );
		Assert.Equal( 0, u.AddBonusUnit( "difficulty", 1, "U27" ) );
		Save.gameData.route = 3;
		Assert.Equal( -1, u.AddBonusUnit( "true", 0, "U27" ) );
		Assert.Equal( ( (int)UnitAvailability.Exist, 500 ), ( Unit( "U27" ).release, Unit( "U27" ).levelData.exp ) );
		Assert.Equal( 0, u.AddBonusUnit( "", 0, "U27" ) );

		u.unitflagset( 3, true );
		u.unitflagsuball( "" );
		// After these two calls, only the heroine entries with index 3 and 5 are expected to be in
		// lock mode.
		Assert.Equal( new[] { 3, 5 }, Save.heroineData.Where( a => a.lockMode ).Select( a => a.index ) );
	}

	[Fact]
	public void TitleSelector_NumbersTheShownTitlesAndFiltersThemByRoute()
	{
		var u = User( "s0501_0.xml" );
		var node = Show( u, "titleSelecter_f", 6 );
		// At route 1 the first three choices get numbered titles and the rest stay placeholders;
		// at route 2 only the last three do.
		Save.gameData.route = 1;
		Assert.Equal( -1, u.AddUnitTitle( "f", 1 ) );
		Assert.Equal( ( "疾風の", "騎士", 100 ), ( Unit( "U05" ).titles[ 0 ].name, Unit( "U05" ).titles[ 1 ].name, Unit( "U05" ).valor ) );
		u.SetNewTitleSelector( "f" );
		Assert.Equal( new[] { "１．鋼の剣士", "２．疾風の騎士【会得中】", "３．静寂の守護者", "c4", "c5", "c6" }, node.select.Select( a => a.text ) );
		Assert.Equal( "+++---", Enabled( node ) );

		u._cuts.cuts.Clear();
		node = Show( u, "titleSelecter", 6 );
		Save.gameData.route = 2;
		u.SetNewTitleSelector( "f" );
		Assert.Equal( new[] { "c1", "c2", "c3", "１．黒炎の魔剣士", "２．深淵の闇騎士", "３．冥府の破壊者" }, node.select.Select( a => a.text ) );
		Assert.Equal( "---+++", Enabled( node ) );

		u._cuts.cuts.Clear();
		node = Show( u, "titleSelecter", 6 );
		Save.gameData.route = 1;
		// With clearChaos set, a route-1 list also numbers the sixth choice with a route-2 title.
		u._Flg[ "clearChaos" ] = true;
		u.SetNewTitleSelector( "f" );
		Assert.Equal( "６．冥府の破壊者", node.select[ 5 ].text );

		// A blank pair is skipped; the others stay paired, and the master list keeps its blank.
		var k = LDHeroineDataSet.Instance.Find( a => a.advId == "k" );
		var master = k.titleLists;
		var titles = new TitleLists { prefix = new List<string> { "", "k001" }, suffix = new List<string> { "", "k051" } };
		k.titleLists = titles;
		u._cuts.cuts.Clear();
		node = Show( u, "titleSelecter", 2 );
		// The finally block puts back the shared master data before any assertion can fail, so
		// later tests see the original titles.
		try { u.SetNewTitleSelector( "k" ); } finally { k.titleLists = master; }
		Assert.Equal( ( 2, "１．小さな見張り" ), ( titles.prefix.Count, node.select[ 1 ].text ) );
	}

	[Fact]
	public void BonusTitles_GoToJoinedSubUnitsOnce()
	{
		var u = User();
		// AddBonusTitle answers 0 until k has joined, then -1 once, then 0 again.
		Assert.Equal( 0, u.AddBonusTitle( "" ) );
		u.AddSlgUnit( "k" );
		Assert.Equal( -1, u.AddBonusTitle( "" ) );
		Assert.Equal( 0, u.AddBonusTitle( "" ) );
		// The first title is blanked so that AddUnitTitleVbs has to fill it in again.
		Unit( "U10" ).titles[ 0 ] = new TitleDataSet();
		u.AddUnitTitleVbs( "" );
		Assert.Equal( "小さな見張り", Unit( "U10" ).titles[ 0 ].name + Unit( "U10" ).titles[ 1 ].name );
	}

	[Fact]
	public void Clears_SetTheRouteFlagsAndKeepTheHighestDifficulty()
	{
		var u = User();
		Save.gameData.route = 3;
		u.setDifficulty( 2 );
		Save.gameData.difficulty2 = 4;
		u.SetClearData( "" );
		u.SetClearDiff( "" );
		Assert.Equal( ( true, true, false, 1 ), ( (bool)u._Flg[ "clearTrue" ], (bool)u._Flg[ "clearLaw" ], (bool)u._Flg[ "clearChaos" ], Save.gameData.clear ) );
		Assert.Equal( ( true, 2, 4 ), ( (bool)u._sFlg[ "sysClearTrue" ], (int)u._Flg[ "clearMaxDiff" ], (int)u._sFlg[ "sysClearMaxBerserk" ] ) );

		// Setting difficulty 2 again keeps difficulty2 at 4, while difficulty 1 resets it to 0.
		u.setDifficulty( 2 );
		Assert.Equal( 4, Save.gameData.difficulty2 );
		u.setDifficulty( 1 );
		Assert.Equal( 0, Save.gameData.difficulty2 );
		u.SetClearDiff( "" );
		Assert.Equal( 2, (int)u._Flg[ "clearMaxDiff" ] );
		// At route 4, clearing at difficulty 3 leaves clearMaxDiff at 2.
		Save.gameData.route = 4;
		u.setDifficulty( 3 );
		u.SetClearDiff( "" );
		Assert.Equal( 2, (int)u._Flg[ "clearMaxDiff" ] );

		u.ChkAllRoute();
		Assert.Equal( (int)UnitAvailability.Null, Unit( "U26" ).release );
		// U26 is released only after route 1 is set and clearChaos joins the clearLaw and
		// clearTrue flags that SetClearData set earlier.
		Save.gameData.route = 1;
		u._Flg[ "clearChaos" ] = true;
		u.ChkAllRoute();
		Assert.Equal( (int)UnitAvailability.Exist, Unit( "U26" ).release );
	}
}
