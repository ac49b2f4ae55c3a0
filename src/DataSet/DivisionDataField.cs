using System;

namespace DataSet {
	/// <summary>One side's field in a battle: its wall and its barrier.</summary>
	[Serializable]
	public partial class DivisionDataField {
		public int wall;
		public int barrier;
	}
}
