using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>A division; divs holds the army indices of its units (-1: empty place).</summary>
	[Serializable]
	public class DivisionData
	{
		public List<int> divs = new List<int>();

		/// <summary>The unit duidx takes the place of suidx in the division, with its state.</summary>
		public void SwitchUnit( int suidx, int duidx )
		{
			int pos = divs.IndexOf( suidx );
			if ( pos < 0 ) return;
			divs[ pos ] = duidx;
			var player = UserDataSet.Save.unitData.player;
			player.Find( a => a.index == duidx ).SetSwitch( player.Find( a => a.index == suidx ) );
		}
	}
}
