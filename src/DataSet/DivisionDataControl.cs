using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>The save's divisions: player[i] is division i.</summary>
	[Serializable]
	public class DivisionDataControl
	{
		public List<DivisionData> player = new List<DivisionData>();
	}
}
