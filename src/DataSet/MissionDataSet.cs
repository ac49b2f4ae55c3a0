using System;

namespace DataSet
{
	/// <summary>
	/// A row of the mission table: ident, the scene it plays (display), the main scenario it must
	/// follow (preScenario) and a scene that must have been seen first (openScenario).
	/// </summary>
	[Serializable]
	public class MissionDataSet
	{
		public string ident = "";
		public string display = "";
		public string preScenario = "";
		public string openScenario = "";
	}
}
