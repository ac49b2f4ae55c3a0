using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>
	/// A unit's master record: its level-1 status, tribe and special characters, divine elements
	/// (STR_DIVINE, -1 none), the resource its wage is paid from (pay, STR_PAY; -1 none) and the
	/// wage (cost), its base skills (passive ids) and leader skill, and its art: image1[0] the
	/// sprite, effects the attack particle and sound, attack the attack names, assist the assist
	/// cut-in line. job is its ENUM_JOB, range its attack's reach (1 one unit, 2 its column, 3
	/// its row, 4 both, 6 the whole division), tactics the tactics ids it can lead.
	/// </summary>
	[Serializable]
	public class UnitDataSet
	{
		public string id;
		public string name = "";
		public int hp = 100;
		public int pow = 10;
		public int def = 10;
		public int spd = 10;
		public int wis = 10;
		public string tribe = "";
		public string special = "";
		public List<int> divine = new List<int> { DataSetDef.NON_DIVINE, DataSetDef.NON_DIVINE };
		public int pay = -1;
		public int cost;
		public int job;
		public int range = 1;
		public List<string> tactics = new List<string>();
		public int policy = -1;
		public int alignment = -1;
		public List<string> skills = new List<string>();
		public string leader = "";
		public List<string> image1 = DataSetDef.SetInitialize( DataSetDef.UNITDATASET_IMAGE1, "" );
		public List<string> effects = DataSetDef.SetInitialize( DataSetDef.UNITDATASET_EFFECTS, "" );
		public List<string> attack = DataSetDef.SetInitialize( DataSetDef.UNITDATASET_ATTACK, "" );
		public List<AssistDataSet> assist = new List<AssistDataSet> { new AssistDataSet() };
	}

	/// <summary>An assist cut-in's line.</summary>
	[Serializable]
	public class AssistDataSet
	{
		public string name = "";
	}
}
