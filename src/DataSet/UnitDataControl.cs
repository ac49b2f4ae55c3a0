using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>The save's army: player[i].index == i.</summary>
	[Serializable]
	public class UnitDataControl
	{
		public List<UnitData> player = new List<UnitData>();
	}
}
