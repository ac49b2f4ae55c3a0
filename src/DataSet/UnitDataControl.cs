using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>The save's army: player[i].index == i; enemy holds the battle's enemy units.</summary>
	[Serializable]
	public class UnitDataControl
	{
		public List<UnitData> player = new List<UnitData>();
		public List<UnitData> enemy = new List<UnitData>();

		public UnitData GetPlayer( int unitIndex ) { return player[ unitIndex ]; }
	}
}
