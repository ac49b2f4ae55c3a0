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

		/// <summary>
		/// One drop of the enemy division: the rarity is the highest whose rate (DROP14, raised by
		/// dd's R003 treasure hunt in percent; given back in rate) beats a roll; an equipment item
		/// on sale at that rarity (flg true), else an ingot of it.
		/// </summary>
		public string GetDrop(DivisionData dd, DivisionData enemy, ref List<int> rate, ref bool flg) {
			rate = ExtraConstants.DROP14.ConvertAll(a => a * (100 + dd.work.CalcR003[0]) / 100);
			int rare = 0;
			for (int i = rate.Count - 1; i > 0; i--) {
				if (rate[i] > DataSetDef.Rand100()) { rare = i; break; }
			}
			var item = UserDataSet.Save.itemData.Find(a => a.rare == rare && a.open && a.equipType.id < (int)DataSetDef.ENUM_EQUIPTYPE_ID.道具);
			flg = item != null;
			return flg ? item.id : MakeIngotID(rare + 1);
		}
		/// <summary>Puts every item of the rarity on sale.</summary>
		public static void OpenRankItems(int rare) {
			UserDataSet.Save.itemData.FindAll(a => a.rare == rare).ForEach(a => a.open = true);
		}
	}
}
