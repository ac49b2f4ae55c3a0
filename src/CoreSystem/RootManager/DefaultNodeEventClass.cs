using System.Collections.Generic;

namespace CoreSystem.RootManager
{
	/// <summary>
	/// The node engine's scene events. sceneLog holds the scenes already seen (cut files without
	/// ".xml", mission displays); the engine adds each scene it finishes.
	/// </summary>
	public class DefaultNodeEventClass
	{
		public static HashSet<string> sceneLog = new HashSet<string>();

		/// <summary>Whether the scene is in the log (exact match).</summary>
		public static bool checkSceneLog( string t )
		{
			return sceneLog.Contains( t );
		}
	}
}
