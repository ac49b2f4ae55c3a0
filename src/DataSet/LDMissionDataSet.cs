using System.Collections.Generic;

namespace DataSet
{
	/// <summary>The mission table (Resources/missions).</summary>
	public class LDMissionDataSet : List<MissionDataSet> { }
}
