using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>
	/// A heroine's master record: her SLG unit (unitId), the family she belongs to (origin; exchange
	/// lists the family's forms by index), her UnitType and the titles she can take.
	/// </summary>
	[Serializable]
	public class HeroineDataSet
	{
		public int index;
		public string advId = "";
		public string unitId;
		public int origin;
		public int type;
		public List<int> exchange = new List<int>();
		public TitleLists titleLists = new TitleLists();
	}
}
