using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>
	/// A title's master record; index -1 is no title. pos: 0 either slot, 1 prefix only, 2 suffix
	/// only; medal[0] 99 marks a title no battle hands out. status adds to POW, DEF, SPD and WIS,
	/// and skill (a passive id) is given in battle.
	/// </summary>
	[Serializable]
	public class TitleDataSet
	{
		public string id;
		public string name = "";
		public int index = DataSetDef.NONINDEX;
		public int pos;
		public List<int> medal = new List<int> { 0 };
		public List<int> status = new List<int> { 0, 0, 0, 0 };
		public string skill = "";
	}
}
