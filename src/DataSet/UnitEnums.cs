namespace DataSet
{
	/// <summary>A heroine's kind (HeroineDataSet.type).</summary>
	public enum UnitType { Main, Sub }

	/// <summary>Whether a unit is in the army (UnitData.release); OtherUnit: replaced by another form of its family.</summary>
	public enum UnitAvailability { Null, Standby, Exist, OtherUnit }

	/// <summary>Whether a unit can be put in a division (UnitData.standby).</summary>
	public enum UnitStandbyStatus { Null, Standby }
}
