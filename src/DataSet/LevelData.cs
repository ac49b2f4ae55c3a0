using System;

namespace DataSet
{
	/// <summary>
	/// A unit's experience. Level n takes (n-1)^2 * LEVELUP_COEFFICIENT experience (the step
	/// TRIAL_MAX_LEVELDATA_GROWTH counts in); growth is the highest level it may reach.
	/// </summary>
	[Serializable]
	public class LevelData
	{
		public int exp;
		public int growth = DataSetDef.MAX_LEVELDATA_RANK;

		public int level { get { return Math.Min( growth, 1 + (int)Math.Sqrt( exp / ExtraConstants.LEVELUP_COEFFICIENT ) ); } }

		public void SetGrowthExp( int g ) { growth = g; }
		/// <summary>The experience of level lvl.</summary>
		public void SetExp( int lvl ) { exp = ( lvl - 1 ) * ( lvl - 1 ) * ExtraConstants.LEVELUP_COEFFICIENT; }
	}
}
