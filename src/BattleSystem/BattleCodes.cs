using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BattleSystem {
	/// <summary>
	/// A tag code: what BattleCalc and BattleExec tell BattleView, handed over as a string. Encode
	/// gives the class name, ':' and the fields as JSON, e.g. CutinCode:{"divi":0,...}. Literal tags
	/// ("modal", "restore", "viewResult 3", ...) are plain words without ':' and decode to null.
	/// </summary>
	public abstract class TagCode {
		static readonly Dictionary<string, Type> codes = typeof(TagCode).Assembly.GetTypes()
			.Where(t => t.IsSubclassOf(typeof(TagCode))).ToDictionary(t => t.Name);

		public string Encode() {
			return GetType().Name + ":" + JsonUtility.ToJson(this);
		}

		/// <summary>
		/// The code a tag was encoded from, or null for a literal tag, e.g.
		/// switch( TagCode.Decode(tag) ) { case ActionCode a: ...; case null: (literal) ... }.
		/// </summary>
		public static TagCode Decode(string tag) {
			int i = tag.IndexOf(':');
			if( i <= 0 || !codes.TryGetValue(tag.Substring(0, i), out Type t) ) return null;
			return (TagCode)JsonUtility.FromJson(tag.Substring(i + 1), t);
		}
	}

	/// <summary>One unit's action: type 0 attacker, 1 defender.</summary>
	public class ActionCode : TagCode {
		public int type;
		public int locate;			// side * 6 + slot
		public int division;		// battle division 0-5
		public int num;				// division * 6 + slot
		public string image;
		public string mode;			// "Hit" / "normal"
		public string value;
		public List<int> target;
		public bool range;
		public string particle;
		public string sound;
		public PanelsCode panels = new PanelsCode();
		public List<string> script;	// unique, attack name, ""
		public string life;			// "" / "Recovery"
		public List<int> hp;		// now, max
		public bool cutin;
		public bool protect;
		public bool typeExplosion;
		public bool friendlyFire;
		public bool dawn;
	}

	/// <summary>Skill ids shown on the attack, defence and environment panels.</summary>
	public class PanelsCode {
		public List<string> att;
		public List<string> def;
		public List<string> env;
	}

	/// <summary>A cut-in: type 0 unit, 1 graphic.</summary>
	public class CutinCode : TagCode {
		public int divi;
		public int unit;
		public int type;
		public string id;
		public string image;
		public string voice;
		public string text;
	}

	public class VersusPanelCode : TagCode {
		public bool delete;
		public int side;
		public List<VsUnitInfo> units = new List<VsUnitInfo>();
		public bool cutin;

		public class VsUnitInfo {
			public int job;
			public List<int> hp;		// now, max
			public List<int> status;	// pow, def, spd, wis
			public string unique;
		}
	}

	public class UnitUpdateCode : TagCode {
		public int num;
		public int locate;
		public int division;
		public List<int> hp;		// now, max
		public List<int> status;	// pow, def, spd, wis
		public List<int> recovery = new List<int>();	// now, max, or empty
		public string life;			// "Death"
		public int cursor = -1;		// 0 red, 1 yellow, -1 none
		public bool cutin;
	}

	public class DiviUpdateCode : TagCode {
		public int division;
		public List<int> locate = new List<int>();
		public List<HP> hp = DataSetDef.SetInitialize<HP>(DataSetDef.DIVISIONDATASET_DIVS);
		public List<int> status = DataSetDef.SetInitialize(4, 0);
		public List<HP> recovery = new List<HP>();
		public int att = -1;		// attacking slot, -1 none
		public List<int> def = new List<int>();	// defending slots
		public List<string> life = DataSetDef.SetInitialize(DataSetDef.DIVISIONDATASET_DIVS, "");
		public bool cutin;

		public class HP {
			public int loc = -1;	// gauge slot, -1 none
			public int now;
			public int max;
			public float GetHpPer => max > 0 ? (float)now / max : 0f;
		}
	}

	public class AssistCutinCode : TagCode {
		public int side;
		public List<int> unit = new List<int>();
		public List<string> image = new List<string>();
		public List<string> voice = new List<string>();
		public List<string> text = new List<string>();
	}

	/// <summary>The result screen: a won battle's drops (item ids), treasure hunt value and drop rates.</summary>
	public class ResultCode : TagCode {
		public List<string> material = new List<string>();
		public List<string> equip = new List<string>();
		public int trehun;
		public List<int> rate = new List<int>();
	}

	public class FinalResultBattleCode : TagCode {
		public int side;
		public int index;
		public string field;
		public string invader;
		public int result;
		public List<Divisions> players;
		public List<Divisions> enemys;

		public class Divisions {
		}
	}

	public class FieldDatacode : TagCode {
		public List<int> round;		// count, max
		public int week;
		public int time;
		public float ratio;			// -1: even
		public List<int> barrier;
		public List<int> wall;
		public List<int> barrierDamage;
		public List<FieldDivisionCode> division;
		public List<string>[] panelLists;
	}

	public class FieldDivisionCode {
		public int num;
		public string icon;
		public int policy;			// -1 none
		public int alignment;		// -1 none
		public int force;			// -1 none
		public int correction;
	}

	public class DiviPlateCode : TagCode {
		public int legion;
		public int dominion;
		public string name;
		public string tactical;		// "" none
		public int level;
	}

	public class UnitSpriteCode : TagCode {
		public int num;				// 0-35
		public int dominion;
		public bool remake;
		public string scenery;
		public string icon;
		public string name;
		public int job;
		public List<int> hp;		// now, max
		public List<int> status;	// pow, def, spd, wis
		public List<int> divine;	// -1 none
		public bool leader;
	}
}
