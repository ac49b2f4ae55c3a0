using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>
	/// A heroine's record in the save; index is her master record (HeroineDataSet.index). exchange
	/// lists the master records of the forms this record can take, its own first, and status is
	/// the position of the current one. mother is the record she branched from (-1 for a root).
	/// </summary>
	[Serializable]
	public class HeroineData
	{
		public int index;
		public string advId = "";
		public int origin;
		public int mother = -1;
		public List<int> exchange = new List<int>();
		public int status;
		public int love;
		public bool joinedAdv;
		public int lockModeInt;
		public bool lockMode;
		public bool gotTitleLow;
		public bool scenarioSelectable = true;
		public string lastScenario = "";

		/// <summary>The master record of form n (exchange[n]).</summary>
		public HeroineDataSet SetStatusData( int n )
		{
			return LDHeroineDataSet.Instance.Find( a => a.index == exchange[n] );
		}
	}
}
