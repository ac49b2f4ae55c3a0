using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>
	/// A division template of the master (Resources/MasterData/Divisions): the dominion it fights
	/// for (0 the player's), its talk script (-1 none), assist use, force, leader place, its place
	/// in the table (index) and name, and its units by place (unit master id, "" empty; level).
	/// </summary>
	[Serializable]
	public class DivisionDataSet
	{
		public int index;
		public string unique = "";
		public int dominion;
		public int script = -1;
		public int useAssist;
		public int force;
		public int leader;
		public List<DivisionUnitSet> divs = DataSetDef.SetInitialize<DivisionUnitSet>( DataSetDef.DIVISIONDATASET_DIVS );
	}

	[Serializable]
	public class DivisionUnitSet
	{
		public string id = "";
		public int level = 1;
	}

	public class LDDivisionDataSet : List<DivisionDataSet>
	{
		static LDDivisionDataSet instance;
		public static LDDivisionDataSet Instance { get { return instance ?? ( instance = LDLoader.Load<LDDivisionDataSet, DivisionDataSet>( "MasterData/Divisions" ) ); } }
	}
}
