using System.Collections.Generic;
using DataSet;

namespace CoreSystem.Conditions
{
	/// <summary>
	/// Base of the availability rules a list screen asks for each row. _Flg is the flag store the
	/// adventure commands use; _userData is the save in play.
	/// </summary>
	public class ConditionsBase
	{
		public Dictionary<string, object> _Flg = new Dictionary<string, object>();

		protected SaveData _userData { get { return UserDataSet.Save; } }

		/// <summary>Whether the row can be offered; without rules every row is.</summary>
		public virtual bool GetConditions( object id )
		{
			return true;
		}
	}
}
