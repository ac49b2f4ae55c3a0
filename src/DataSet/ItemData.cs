using System;
using System.Collections.Generic;
using System.Linq;

namespace DataSet {
	/// <summary>
	/// An item the army can hold. equipType.id indexes STR_EQUIPTYPE_NAME (14 鉱石, 15 食材,
	/// 17 メダル); max is the count held, -1 while never obtained; open: its rank is on sale.
	/// </summary>
	[Serializable]
	public class ItemData {
		public string id = DataSetDef.NULL;
		public string name = DataSetDef.NULL;
		public EquipTypeData equipType = new EquipTypeData();
		public int rare;
		public bool open;
		public int max = DataSetDef.NONINDEX;
		public int price;
	}

	[Serializable]
	public class EquipTypeData {
		public int id;
	}

	/// <summary>The save's items; DicId finds them by id.</summary>
	public class ItemDataControl : List<ItemData> {
		public Dictionary<string, ItemData> DicId { get { return this.ToDictionary(a => a.id); } }
	}

	/// <summary>Item ids of the battle's rewards.</summary>
	public partial class ItemDrop {
		// Ingot (鉱石) and foodstuff (食材) ids carry their rarity 1..ITEM_RARE_COUNT.
		public string MakeIngotID(int rareNo) {
			return string.Format("ORE{0:D2}", rareNo);
		}
		public string MakeFoodStuffID(int rareNo) {
			return string.Format("FOOD{0:D2}", rareNo);
		}
	}
}
