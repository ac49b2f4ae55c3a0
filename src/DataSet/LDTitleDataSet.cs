using System.Collections.Generic;

namespace DataSet
{
	/// <summary>The title master table (Resources/titles), loaded once.</summary>
	public class LDTitleDataSet : List<TitleDataSet>
	{
		static LDTitleDataSet instance;
		public static LDTitleDataSet Instance { get { return instance ?? ( instance = LDLoader.Load<LDTitleDataSet, TitleDataSet>( "titles" ) ); } }
	}
}
