/*
 * Dispatches the command line: the first argument picks a tool, which gets the remaining
 * arguments, and its exit code is returned; anything else prints the usage and returns 1.
 */
using System;
using System.Linq;

// The host's part: what the Unity player and its engines do for the game's scripts.
static class Program
{
	static int Main( string[] args )
	{
		// With no arguments FirstOrDefault gives null, which matches no case and falls through to
		// the usage.
		switch ( args.FirstOrDefault() )
		{
			case "adv": return AdvEngine.Run( args[1] );
			case "missions": return MissionScreen.Run( args.Skip( 1 ).ToArray() );
			case "damage": return Damage.Run( args.Skip( 1 ).ToArray() );
			case "battle": return Battle.Run( args.Skip( 1 ).ToArray() );
			// Both modes share one runner, which is passed the mode word to choose its path.
			case "effecttest": case "tagtest": return EffectTest.Run( args[0], args.Skip( 1 ).ToArray() );
		}
		Console.WriteLine( "usage: adv <script file> | missions [last=<scene>] [open[=false]] [chapter=<n>] [seen=<scene>,...] [love=<advId>:<n>,...] [join=<slot>,...] [hlast=<advId>:<scene>,...] [debug=<n>] | damage <pIdx> <pLv> <pHP%> <eIdx> <eLv> <eHP%> | battle [options] [<player divisions> <enemy divisions> <field>] | effecttest [...] | tagtest <mode>   (see README)" );
		return 1;
	}
}
