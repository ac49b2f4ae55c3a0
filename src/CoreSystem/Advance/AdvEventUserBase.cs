using System;
using System.Collections.Generic;
using DataSet;

namespace CoreSystem.Advance
{
	/// <summary>Marks the class of user commands that the adventure engine creates for event scripts.</summary>
	[AttributeUsage( AttributeTargets.Class )]
	public class AdvEventUserClassAttribute : Attribute { }

	/// <summary>
	/// Base of the user commands. The engine hands over the flags (_Flg for the playthrough, _sFlg
	/// for the system), the cut file being played (_cuts) and the node on screen (_stage);
	/// _userData is the save in play. The flags are the script's variables: ParameterSetter lists
	/// them before the script reads variables, ParameterGetter takes each variable the script
	/// writes and keeps it when a flag of that name exists.
	/// </summary>
	public class AdvEventUserBase
	{
		public Dictionary<string, object> _Flg = new Dictionary<string, object>();
		public Dictionary<string, object> _sFlg = new Dictionary<string, object>();
		public AdvCutsData _cuts = new AdvCutsData();
		public ViewControlData _stage = new ViewControlData();

		protected SaveData _userData { get { return UserDataSet.Save; } }

		public virtual void ParameterSetter( Dictionary<string, object> pam )
		{
			foreach ( var flg in _Flg )
				if ( !pam.ContainsKey( flg.Key ) ) pam.Add( flg.Key, flg.Value );
		}

		public virtual void ParameterGetter( string name, object value )
		{
			if ( _Flg.ContainsKey( name ) ) _Flg[ name ] = value;
		}
	}
}
