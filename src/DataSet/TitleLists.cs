using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>A heroine's title pairs: prefix[i] and suffix[i] are TitleDataSet ids.</summary>
	[Serializable]
	public class TitleLists
	{
		public List<string> prefix = new List<string>();
		public List<string> suffix = new List<string>();
	}
}
