using System;
using System.Collections.Generic;
using System.Linq;
using CoreSystem;
using CoreSystem.Conditions;
using CoreSystem.RootManager;
using DataSet;

/// <summary>
/// The mission screen: builds a save state from the command line (the flags lastMainScenario
/// and openIndeviScenario, the scenes seen, the chapter, heroines' love, joined slots and last
/// scenarios, the debug level) and asks the mission table's conditions for each row.
/// </summary>
static class MissionScreen
{
	public static int Run( string[] args )
	{
		UserDataSet.Save = UserDataSet.NewGame();
		var save = UserDataSet.Save;
		var cond = (ConditionsBase)Activator.CreateInstance( typeof( ConditionsBase ).Assembly.GetType( "CoreSystem.Conditions.MissionConditions" ) );
		foreach ( var arg in args )
		{
			var kv = arg.Split( '=', 2 );
			var v = kv.Length > 1 ? kv[1] : "true";
			var items = v.Split( ',' ).Select( a => a.Split( ':' ) ).ToList();
			switch ( kv[0] )
			{
				case "last": cond._Flg[ "lastMainScenario" ] = v; break;
				case "open": cond._Flg[ "openIndeviScenario" ] = bool.Parse( v ); break;
				case "chapter": save.gameData.chapter = int.Parse( v ); break;
				case "seen": DefaultNodeEventClass.sceneLog.UnionWith( v.Split( ',' ) ); break;
				case "love": items.ForEach( a => save.heroineData.Find( h => h.advId == a[0] ).love = int.Parse( a[1] ) ); break;
				case "join": items.ForEach( a => save.heroineData[ int.Parse( a[0] ) ].joinedAdv = true ); break;
				case "hlast": items.ForEach( a => save.heroineData.Find( h => h.advId == a[0] ).lastScenario = a[1] ); break;
				case "debug": GameDatas.debugLevel = int.Parse( v ); break;
				default: Console.WriteLine( "unknown setting " + arg ); return 1;
			}
		}
		var rows = UserDataSet.missionDataSet.ToLookup( a => cond.GetConditions( a ) );
		Console.WriteLine( "offered:     " + string.Join( "  ", rows[true].Select( Row ) ) );
		Console.WriteLine( "not offered: " + string.Join( "  ", rows[false].Select( Row ) ) );
		return 0;
	}

	static string Row( MissionDataSet m )
	{
		return m.ident + ":" + ( m.display == "" ? "(no display)" : m.display );
	}
}
