using System;

namespace DataSet
{
	/// <summary>A title's master record; index -1 is no title.</summary>
	[Serializable]
	public class TitleDataSet
	{
		public string id;
		public string name = "";
		public int index = -1;
	}
}
