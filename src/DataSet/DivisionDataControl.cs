using System;
using System.Collections.Generic;
using System.Linq;

namespace DataSet
{
	/// <summary>The save's divisions: player[i] is division i; enemy holds the battle's enemy divisions.</summary>
	[Serializable]
	public class DivisionDataControl
	{
		public List<DivisionData> player = new List<DivisionData>();
		public List<DivisionData> enemy = new List<DivisionData>();

		/// <summary>
		/// The players' share of the HP still standing on both sides: 1 all enemies down, 0 all
		/// players down, -1 nobody standing.
		/// </summary>
		public double GetDifference( List<DivisionData> players, List<DivisionData> enemys )
		{
			double p = players.Sum( a => a.GetAliveUnitData().Sum( u => u.HP ) ), e = enemys.Sum( a => a.GetAliveUnitData().Sum( u => u.HP ) );
			return p + e == 0 ? -1 : p / ( p + e );
		}

		/// <summary>
		/// Builds the enemy units of the divisions from their templates (UserDataSet.enemyDivisions
		/// at the division's index) into the enemy army from place start on.
		/// </summary>
		public void CreateEnemyUnits( List<DivisionData> divs, int start )
		{
			var army = UserDataSet.Save.unitData.enemy;
			army.RemoveRange( start, army.Count - start );
			foreach ( var dd in divs ) CreateEnemyUnits( dd );
		}
		public void CreateEnemyUnits( DivisionData dd, int start )
		{
			CreateEnemyUnits( new List<DivisionData> { dd }, start );
		}
		void CreateEnemyUnits( DivisionData dd )
		{
			var army = UserDataSet.Save.unitData.enemy;
			for ( int k = 0 ; k < dd.divs.Count ; k++ ) {
				var us = UserDataSet.enemyDivisions[ dd.index ].divs[ k ];
				dd.divs[ k ] = DataSetDef.NONINDEX;
				if ( string.IsNullOrEmpty( us.id ) ) continue;
				var ud = new UnitData( LDUnitDataSet.Instance.Find( a => a.id == us.id ), army.Count, dd.index ) { dominion = dd.dominion, EnemyDivision = true };
				ud.levelData.SetExp( us.level );
				ud.hp.now = ud.hp.max = ud.MAXHPBATTLE;
				dd.divs[ k ] = ud.index;
				army.Add( ud );
			}
		}
	}
}
