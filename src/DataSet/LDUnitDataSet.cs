using System.Collections.Generic;

namespace DataSet
{
	/// <summary>The unit master table (Resources/units), loaded once.</summary>
	public class LDUnitDataSet : List<UnitDataSet>
	{
		static LDUnitDataSet instance;
		public static LDUnitDataSet Instance { get { return instance ?? ( instance = LDLoader.Load<LDUnitDataSet, UnitDataSet>( "units" ) ); } }
	}
}
