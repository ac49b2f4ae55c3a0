using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>
	/// A save: the playthrough's progress, the heroines, the army and its divisions, the army's
	/// resources, the battle's two fields and the items. enemyDivisions is the enemy-division
	/// table, the same one as UserDataSet.enemyDivisions (not kept in the save).
	/// </summary>
	[Serializable]
	public class SaveData
	{
		public GameData gameData = new GameData();
		public HeroineDataControl heroineData = new HeroineDataControl();
		public UnitDataControl unitData = new UnitDataControl();
		public DivisionDataControl divisions = new DivisionDataControl();
		public ForceData forceData = new ForceData();
		public List<DivisionDataField> divisionField = DataSetDef.SetInitialize<DivisionDataField>( DataSetDef.BATTLECALC_BATTLESIDE );
		public ItemDataControl itemData = new ItemDataControl();

		public LDDivisionDataSet enemyDivisions
		{
			get { return UserDataSet.enemyDivisions; }
			set { UserDataSet.enemyDivisions = value; }
		}
	}
}
