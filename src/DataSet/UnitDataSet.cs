using System;

namespace DataSet
{
	/// <summary>A unit's master record.</summary>
	[Serializable]
	public class UnitDataSet
	{
		public string id;
	}
}
