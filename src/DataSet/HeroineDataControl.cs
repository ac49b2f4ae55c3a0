using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>The save's heroines, one per master slot (heroineData[i] is slot i).</summary>
	[Serializable]
	public class HeroineDataControl : List<HeroineData>
	{
		/// <summary>Every heroine when all is true, otherwise those who have joined.</summary>
		public List<HeroineData> GetHeroine( bool all )
		{
			return all ? new List<HeroineData>( this ) : FindAll( a => a.joinedAdv );
		}
	}
}
