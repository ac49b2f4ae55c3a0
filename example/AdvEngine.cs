/*
 * Plays an adventure script against a fresh new-game save and prints the resulting game state. Run
 * reads the script one trimmed line at a time and routes engine steps itself; any other first word
 * goes to Call, which finds the user class's method by reflection and invokes it. The `stopped`
 * flag links Run, Call and EndFile: a command answering 0 turns it on, and the rest of the cut
 * file is then skipped and left out of the scene log. Nodes are kept in `shown` as they appear, so
 * PrintState can dump their final choices and window after the whole script has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CoreSystem;
using CoreSystem.Advance;
using CoreSystem.RootManager;
using DataSet;

/// <summary>
/// The adventure engine's part: plays a script of cut files on a new game's save. "== file.xml"
/// starts a cut file (a finished one goes into the scene log), ": label a|b|c" shows a node with
/// its choices, "flag key value", "set variable value", "vars" and "recollection on|off" are
/// engine steps; any other line calls the user command of that exact name, its text arguments
/// converted to the parameter types. A command that answers 0 stops the cut file.
/// </summary>
static class AdvEngine
{
	public static int Run( string path )
	{
		// The save is replaced first, so PrintState at the end reads only what this script did.
		UserDataSet.Save = UserDataSet.NewGame();
		// The user class is the first type in the base class's assembly that carries the
		// attribute; First throws if no type has it.
		var type = typeof( AdvEventUserBase ).Assembly.GetTypes().First( t => t.IsDefined( typeof( AdvEventUserClassAttribute ) ) );
		var user = (AdvEventUserBase)Activator.CreateInstance( type );
		// These four flags are false before any script line runs, so they always appear in the
		// final flag dump.
		foreach ( var key in new[] { "clearLaw", "clearChaos", "clearTrue", "unitUnchanging" } ) user._Flg[ key ] = false;
		var shown = new List<ViewControlData>();
		// Starting as true skips lines before the first "==", and makes the first EndFile log
		// nothing.
		bool stopped = true;
		// Lines starting with '#' are comments; blank lines are dropped after trimming.
		foreach ( var line in File.ReadAllLines( path ).Select( a => a.Trim() ).Where( a => a != "" && a[0] != '#' ) )
		{
			// Engine steps read w[1] and w[2] without checks, so those words must be present.
			var w = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
			if ( w[0] == "==" )
			{
				// The previous cut file is closed with its own stop state before _cuts is
				// replaced.
				EndFile( user, stopped );
				user._cuts = new AdvCutsData { fileName = w[1] };
				user._stage = new ViewControlData();
				stopped = false;
				Console.WriteLine( "== " + w[1] );
				continue;
			}
			if ( stopped ) continue;
			switch ( w[0] )
			{
				case ":":
					// ": n1 a|b" makes node n1 with choices a and b; ": n2" makes a node with no
					// choices.
					user._stage = new ViewControlData { labelname = w[1], select_enable = w.Length > 2 };
					if ( w.Length > 2 ) user._stage.select = w[2].Split( '|' ).Select( a => new ViewSelectData { text = a } ).ToList();
					// The same object goes into the cut file and `shown`, so later changes to
					// _stage appear in the final dump.
					user._cuts.cuts.Add( user._stage );
					shown.Add( user._stage );
					break;
				case "flag": user._Flg[ w[1] ] = Value( w[2] ); break;
				case "set": user.ParameterGetter( w[1], Value( w[2] ) ); break;
				case "recollection": GameDataSaveSet.Instance.advDataControlUser.RecollectionMode = w[1] == "on"; break;
				case "vars":
					var pam = new Dictionary<string, object>();
					// ParameterSetter fills the dictionary, which is then printed as key=value
					// pairs.
					user.ParameterSetter( pam );
					Console.WriteLine( "  vars: " + string.Join( " ", pam.Select( a => a.Key + "=" + a.Value ) ) );
					break;
				default: stopped = Call( user, w, line ); break;
			}
		}
		// The last cut file has no following "==", so it is closed here.
		EndFile( user, stopped );
		PrintState( user, shown );
		return 0;
	}

	static object Value( string s )
	{
		// Int is tried first, so "1" becomes an int. bool.TryParse ignores case, so "True" becomes
		// a bool. "1.5" stays a string.
		if ( int.TryParse( s, out int i ) ) return i;
		if ( bool.TryParse( s, out bool b ) ) return b;
		return s;
	}

	static void EndFile( AdvEventUserBase user, bool stopped )
	{
		// "a01.xml" is logged as "a01".
		if ( !stopped ) DefaultNodeEventClass.sceneLog.Add( user._cuts.fileName.Replace( ".xml", "" ) );
	}

	// Returns whether the command stopped the cut file.
	static bool Call( AdvEventUserBase user, string[] w, string line )
	{
		// Only methods whose parameters are all string, int or bool can be called from a script
		// line.
		var kinds = new[] { typeof( string ), typeof( int ), typeof( bool ) };
		// DeclaredOnly limits the search to methods declared on the user class itself. If several
		// overloads fit, the first one found is used.
		var m = user.GetType().GetMethods( BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly )
			.FirstOrDefault( a => a.Name == w[0] && a.GetParameters().All( p => kinds.Contains( p.ParameterType ) ) );
		if ( m == null )
		{
			Console.WriteLine( line + "  -> no script command of that name" );
			// An unknown command is reported but does not stop the cut file.
			return false;
		}
		// For Foo(string a, int b, string c), "Foo x 2 y z" gives "x", 2, "y z", and "Foo x" gives
		// "x", 0, "". A non-number such as "abc" for an int makes Convert.ChangeType throw.
		var ps = m.GetParameters();
		// Missing arguments are empty; the last string parameter takes the rest of the line.
		var args = ps.Select( ( p, i ) =>
			i + 1 >= w.Length ? ( p.ParameterType == typeof( string ) ? "" : Activator.CreateInstance( p.ParameterType ) )
			: p.ParameterType == typeof( string ) && i == ps.Length - 1 ? string.Join( " ", w.Skip( i + 1 ) )
			: Convert.ChangeType( w[i + 1], p.ParameterType ) ).ToArray();
		var result = m.Invoke( user, args );
		Console.WriteLine( line + "  -> " + ( m.ReturnType == typeof( void ) ? "done" : result ) );
		// Only an int 0 stops the cut file; false, a string or any other number does not.
		if ( result is int r && r == 0 )
		{
			Console.WriteLine( "   (event stopped)" );
			return true;
		}
		return false;
	}

	static void PrintState( AdvEventUserBase user, List<ViewControlData> shown )
	{
		var save = UserDataSet.Save;
		var g = save.gameData;
		Console.WriteLine( $"-- state\nlaw {g.law}  chaos {g.chaos}  route {g.route}  difficulty {g.difficulty}/{g.difficulty2}  clear {g.clear}" );
		// A heroine is listed only if her love or status is above 0, or if she has joined or is in
		// lock mode.
		foreach ( var h in save.heroineData.Where( a => a.love > 0 || a.joinedAdv || a.lockMode || a.status > 0 ) )
			Console.WriteLine( $"heroine [{h.index}] {h.advId}: love {h.love} joined {h.joinedAdv} lockMode {h.lockMode} status {h.status}" );
		foreach ( var u in save.unitData.player )
			Console.WriteLine( $"unit {u.id} {u.unique}: {(UnitAvailability)u.release}/{(UnitStandbyStatus)u.standby} exp {u.levelData.exp} valor {u.valor} titles {string.Join( "", u.titles.Select( a => a.name ) )} equip [{string.Join( ",", u.equip )}] division {u.division}" );
		Console.WriteLine( "divisions: " + string.Join( " ", save.divisions.player.Select( a => "[" + string.Join( ",", a.divs ) + "]" ) ) );
		Console.WriteLine( "flags: " + string.Join( " ", user._Flg.Select( a => a.Key + "=" + a.Value ) ) );
		Console.WriteLine( "system flags: " + string.Join( " ", user._sFlg.Select( a => a.Key + "=" + a.Value ) ) );
		Console.WriteLine( "scenes seen: " + string.Join( " ", DefaultNodeEventClass.sceneLog ) );
		// Choices print as their index, then + or - for enabled, then their text, e.g. "0+yes
		// 1-no".
		foreach ( var n in shown )
			Console.WriteLine( $"node {n.labelname}: {string.Join( " ", n.select.Select( ( a, i ) => i + ( a.enable ? "+" : "-" ) + a.text ) )}  window \"{n.window.name}\" \"{n.window.text}\" face {n.window.faceimage_enable}" );
	}
}
