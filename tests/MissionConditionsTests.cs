/*
 * Checks which mission rows MissionConditions.GetConditions accepts for a given save state.
 * Conditions builds a fresh save, clears and refills the static scene log, creates the condition
 * class from its full type name, and seeds the lastMainScenario and openIndeviScenario flags.
 * Offered then tests one made-up row. Because the save, debug level and scene log are static, each
 * test resets them through Conditions first.
 */
using System.Linq;
using CoreSystem;
using CoreSystem.Conditions;
using CoreSystem.RootManager;
using DataSet;
using Xunit;

// Which rows of the mission table the mission screen offers.
[Collection( "save" )]
public class MissionConditionsTests
{
	/// <summary>
	/// last and open are written to the flags only when non-null, so tests can cover the
	/// absent-flag case; seen names count as already viewed scenes.
	/// </summary>
	static ConditionsBase Conditions( string last, bool? open = null, params string[] seen )
	{
		UserDataSet.Save = UserDataSet.NewGame();
		GameDatas.debugLevel = 0;
		DefaultNodeEventClass.sceneLog.Clear();
		DefaultNodeEventClass.sceneLog.UnionWith( seen );
		// Looked up by name in the assembly that declares ConditionsBase; if the name is not
		// found, CreateInstance throws.
		var c = (ConditionsBase)System.Activator.CreateInstance( typeof( ConditionsBase ).Assembly.GetType( "CoreSystem.Conditions.MissionConditions" ) );
		if ( last != null ) c._Flg[ "lastMainScenario" ] = last;
		if ( open != null ) c._Flg[ "openIndeviScenario" ] = open.Value;
		return c;
	}

	static bool Offered( ConditionsBase c, string display, string pre = "", string open = "", string ident = "M99" )
	{
		// Only ident, display, preScenario and openScenario are set; ident defaults to M99.
		return c.GetConditions( new MissionDataSet { ident = ident, display = display, preScenario = pre, openScenario = open } );
	}

	[Fact]
	public void MissionScreen_OffersTheRowsOfTheSaveState()
	{
		var c = Conditions( "s0102_0", true, "xb01_0", "xh01_0", "sSLG05", "zb01h" );
		UserDataSet.Save.gameData.chapter = 2;
		UserDataSet.Save.heroineData[ 1 ].lastScenario = "zb01h";
		// The expected idents follow the table's own order, since Where keeps it.
		Assert.Equal( new[] { "M01", "M02", "M03", "M05", "M06", "M09" }, UserDataSet.missionDataSet.Where( a => c.GetConditions( a ) ).Select( a => a.ident ) );
	}

	[Fact]
	public void EarlyGates_IdentAndDisplayFirstThenTheDebugRowThenTheLastMainScenario()
	{
		var c = Conditions( null );
		GameDatas.debugLevel = 1;
		// Even at debug level 1, an oDebug row with ident M is refused, as is an empty display.
		Assert.False( Offered( c, "oDebug", ident: "M" ) );
		Assert.False( Offered( c, "" ) );
		Assert.True( Offered( c, "oDebug" ) );
		// osystem needs the lastMainScenario flag and is offered once it is set.
		Assert.False( Offered( c, "osystem" ) );
		c._Flg[ "lastMainScenario" ] = "s0101_0";
		Assert.True( Offered( c, "osystem" ) );
		GameDatas.debugLevel = 0;
		Assert.False( Offered( c, "oDebug" ) );
		Assert.False( Offered( c, "qSLG01" ) );
	}

	[Fact]
	public void StoryRows_FollowPreScenarioAndAreNotOfferedOnceSeen()
	{
		var c = Conditions( "s0102_0" );
		// sSLG07 is offered only when its preScenario matches lastMainScenario.
		Assert.True( Offered( c, "sSLG07", "s0102_0" ) );
		Assert.False( Offered( c, "sSLG07", "s0101_0" ) );
		Assert.False( Offered( c, "send" ) );
		DefaultNodeEventClass.sceneLog.UnionWith( new[] { "sSLG07", "sendroot" } );
		Assert.False( Offered( c, "sSLG07", "s0102_0" ) );
		// Adding sendroot to the scene log turns send on.
		Assert.True( Offered( c, "send" ) );
	}

	[Fact]
	public void IndividualRows_NeedTheOpenFlagOrThePostEndingRoute()
	{
		var c = Conditions( "s0102_0", null, "s0706_0" );
		// With the open flag absent, individual rows are refused.
		Assert.False( Offered( c, "xf03_0" ) );
		c._Flg[ "openIndeviScenario" ] = false;
		Assert.False( Offered( c, "zb07h" ) );
		c._Flg[ "lastMainScenario" ] = "sendroot";
		// With the open flag false, zb07h is offered on the sendroot route, but not with
		// preScenario zb06h.
		Assert.True( Offered( c, "zb07h" ) );
		Assert.False( Offered( c, "zb07h", "zb06h" ) );
		Assert.False( Offered( c, "xf03_0" ) );

		c._Flg[ "openIndeviScenario" ] = true;
		Assert.True( Offered( c, "xf03_0" ) );
		Assert.True( Offered( c, "zb07h" ) );
		Assert.False( Offered( c, "xf03_0", "", "s0102_0" ) );
		Assert.False( Offered( c, "xf03_0", "xf01_0" ) );
		UserDataSet.Save.heroineData[ 5 ].lastScenario = "xf01_0";
		// The preScenario xf01_0 is met once heroine 5's lastScenario equals it.
		Assert.True( Offered( c, "xf03_0", "xf01_0" ) );
		UserDataSet.Save.heroineData[ 5 ].scenarioSelectable = false;
		// Clearing heroine 5's scenarioSelectable refuses xf03_0 even with no preScenario.
		Assert.False( Offered( c, "xf03_0" ) );
		Assert.False( Offered( c, "xz01_0" ) );
	}

	[Fact]
	public void PostEndingScenes_AreOfferedUntilSeen_ByTheSameTermsOnBothRoutes()
	{
		foreach ( bool open in new[] { false, true } ) {
			// open false puts the flag on the sendroot route; open true uses s0102_0 with the flag
			// set.
			var c = Conditions( open ? "s0102_0" : "sendroot", open, "s0755_2", "xd54_0", "zc12h", "xl08_0", "xl09_0" );
			Assert.True( Offered( c, "zd12h" ) && Offered( c, "zl05h" ) );
			DefaultNodeEventClass.sceneLog.UnionWith( new[] { "zd12h", "zl05h" } );
			Assert.False( Offered( c, "zd12h" ) || Offered( c, "zl05h" ) );
		}
	}

	[Fact]
	public void IndividualRows_ChapterWindowsAndSceneTerms()
	{
		var c = Conditions( "s0102_0", true, "sSLG05" );
		UserDataSet.Save.gameData.chapter = 1;
		// Chapter 1 is outside xc01_0's window and chapter 4 is inside it; seeing s0404_3 blocks
		// the row until s0501_2 is also seen.
		Assert.False( Offered( c, "xc01_0" ) );
		UserDataSet.Save.gameData.chapter = 4;
		Assert.True( Offered( c, "xc01_0" ) );
		DefaultNodeEventClass.sceneLog.Add( "s0404_3" );
		Assert.False( Offered( c, "xc01_0" ) );
		DefaultNodeEventClass.sceneLog.Add( "s0501_2" );
		Assert.True( Offered( c, "xc01_0" ) );
	}

	[Fact]
	public void LoveAndJoins_ChangeTheRowsOffered()
	{
		var c = Conditions( "s0102_0", true, "sSLG09", "sSLG14", "xc07_0", "s0603_1" );
		UserDataSet.Save.gameData.chapter = 4;
		string Offer() => string.Join( " ", UserDataSet.missionDataSet.Where( a => c.GetConditions( a ) ).Select( a => a.ident ) );
		Assert.Equal( "M02 M03 M09 M13", Offer() );
		// Love 9 together with joinedAdv on heroine 2 replaces M13 with M12 and M15.
		UserDataSet.Save.heroineData[ 2 ].love = 9;
		UserDataSet.Save.heroineData[ 2 ].joinedAdv = true;
		Assert.Equal( "M02 M03 M09 M12 M15", Offer() );
	}

	[Fact]
	public void SystemRows_OnlyTheSystemMenuUntilThePostEndingRoute()
	{
		var c = Conditions( "s0102_0" );
		Assert.True( Offered( c, "osystem" ) );
		Assert.False( Offered( c, "oextra" ) );
		DefaultNodeEventClass.sceneLog.Add( "sendroot" );
		// Once sendroot has been seen, the system menu row is no longer offered.
		Assert.False( Offered( c, "osystem" ) );
	}
}
