using System;

namespace DataSet
{
	/// <summary>A unit's experience.</summary>
	[Serializable]
	public class LevelData
	{
		public int exp;
	}
}
