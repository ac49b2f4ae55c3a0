using System.Collections.Generic;

namespace DataSet
{
	/// <summary>The heroine master table (Resources/heroines), loaded once.</summary>
	public class LDHeroineDataSet : List<HeroineDataSet>
	{
		static LDHeroineDataSet instance;
		public static LDHeroineDataSet Instance { get { return instance ?? ( instance = LDLoader.Load<LDHeroineDataSet, HeroineDataSet>( "heroines" ) ); } }
	}
}
