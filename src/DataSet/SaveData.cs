using System;

namespace DataSet
{
	/// <summary>A save: the playthrough's progress, the heroines, the army and its divisions.</summary>
	[Serializable]
	public class SaveData
	{
		public GameData gameData = new GameData();
		public HeroineDataControl heroineData = new HeroineDataControl();
		public UnitDataControl unitData = new UnitDataControl();
		public DivisionDataControl divisions = new DivisionDataControl();
	}
}
