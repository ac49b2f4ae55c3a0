using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>
	/// A unit of the army. id names its master record (unitDatas); index is its position in the
	/// army list and division the division it serves in (DIVISION; NONINDEX: none). release and
	/// standby hold UnitAvailability and UnitStandbyStatus; titles[0] and [1] are its prefix and
	/// suffix title.
	/// </summary>
	[Serializable]
	public class UnitData
	{
		public string id;
		public string unique = "";
		public int index;
		public int release;
		public int standby;
		public int division = DataSetDef.NONINDEX;
		public int dominion;
		public int valor;
		public LevelData levelData = new LevelData();
		public List<TitleDataSet> titles = new List<TitleDataSet> { new TitleDataSet(), new TitleDataSet() };
		public List<string> equip = new List<string>();

		UnitDataSet master;
		public UnitDataSet unitDatas
		{
			get
			{
				if ( master == null || master.id != id ) master = LDUnitDataSet.Instance.Find( a => a.id == id );
				return master;
			}
		}

		public DivisionData DIVISION { get { return UserDataSet.Save.divisions.player[ division ]; } }

		/// <summary>Sets the dominion the unit's status is computed for; the status values are the battle's.</summary>
		public void GetStatusRefresh( int dominion )
		{
			this.dominion = dominion;
		}

		/// <summary>Swaps the state of the army place with fud: experience, valor, titles, equipment, division, release and standby.</summary>
		public void SetSwitch( UnitData fud )
		{
			var lv = levelData; levelData = fud.levelData; fud.levelData = lv;
			var ti = titles; titles = fud.titles; fud.titles = ti;
			var eq = equip; equip = fud.equip; fud.equip = eq;
			int v = valor; valor = fud.valor; fud.valor = v;
			v = division; division = fud.division; fud.division = v;
			v = release; release = fud.release; fud.release = v;
			v = standby; standby = fud.standby; fud.standby = v;
		}

		public void RemoveEquipAll()
		{
			equip.Clear();
		}

		/// <summary>Puts the title in slot pos (0 prefix, 1 suffix).</summary>
		public void SetSkillTitleSkill( int pos, int titleIndex, TitleDataSet tds )
		{
			titles[ pos ] = tds;
		}

		public void SetValor( int value )
		{
			valor = value;
		}
	}
}
