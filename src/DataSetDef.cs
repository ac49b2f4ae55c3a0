/*
 * Holds shared tables as static members of one class. It pairs label lists by position with nested
 * enums, derives bounds from enum values or list counts, and fixes slot counts. It also provides
 * small generic helpers for building, padding, copying, clamping and combining lists, plus random
 * rolls. Static field initializers run top to bottom, so any field that reads a list or another
 * constant must stay below it. A readonly modifier fixes only the reference: list contents, the
 * TAGAILMENTNAME dictionary and Trial stay writable and are shared by every caller.
 */
using System;
using System.Collections.Generic;

public class DataSetDef {
	//--------------------------------------------------
	// const var
	//--------------------------------------------------
	public static int Trial = 0;

	/// <summary>
	/// These serve as the exclusive upper bounds for Rand100 and Rand1000 below.
	/// UnityEngine.Random.Range with int arguments never returns its maximum, so the rolls fall in
	/// 0–99 and 0–999.
	/// </summary>
	public static readonly int RATE100 = 100;
	public static readonly int RATE1000 = 1000;

	// インデックス初期値
	public static readonly int NONINDEX = -1;

	// インデックス最小値
	public static readonly int MININDEX = 0;

	// インデックス最大値
	public static readonly int MAXINDEX = 99999;

	public static readonly int ENDLESS = -1;

    public static readonly string NULL = "";
    /// <summary>
    /// Six labels in the same order as ENUM_WEEK. MAX_WEEK is derived from this count (6 − 1 = 5),
    /// so adding a label widens the range by itself, but ENUM_WEEK has to be extended by hand.
    /// STR_DIVINE further down refers to this same list object.
    /// </summary>
    public static readonly List<string> STR_WEEK = new List<string>() { "火", "水", "風", "土", "光", "闇" };
	public static readonly List<string> STR_TIME = new List<string>() { "昼", "夜" };
	public static readonly int MIN_WEEK = 0;
	public static readonly int MAX_WEEK = (STR_WEEK.Count - 1);
	public static readonly int MIN_TIME = 0;
	public static readonly int MAX_TIME = (STR_TIME.Count - 1);
	/// <summary>
	/// DEG_WEEK is computed from ENH_WEEK, so editing the 25 keeps the pair symmetric at +25 and
	/// −25.
	/// </summary>
	public static readonly int ENH_WEEK = 25;
	public static readonly int DEG_WEEK = -ENH_WEEK;

	/// <summary>
	/// Thirteen labels in ENUM_TYPE order, so an ENUM_TYPE value cast to int is a valid index here;
	/// the two must be edited together.
	/// </summary>
	public static readonly List<string> STR_UNITDATASET_TYPE = new List<string>(){
		"亜人"
		, "魔獣"
		, "精霊"
		, "妖怪"
		, "悪魔"
		, "不死"
		, "造魔"
		, "竜族"
		, "蟲族"
		, "人間"
		, "神族"
		, "混沌"
		, "英雄"
	};
	public static readonly List<string> STR_UNITDATASET_CATEGORY = new List<string>(){
		"武将兵"
		, "人間兵"
		, "魔族兵"
	};
	/// <summary>
	/// Nine labels in ENUM_UNITDATASET_RANK order. LIST_UNITDATASET_RANK holds one number per label
	/// at the same index, so both lists must keep nine entries.
	/// </summary>
	public static readonly List<string> STR_UNITDATASET_RANK = new List<string>(){
		"G"
		, "F"
		, "E"
		, "D"
		, "C"
		, "B"
		, "A"
		, "S"
		, "Z"
	};
    /// <summary>
    /// Ascending values paired by index with STR_UNITDATASET_RANK. For example,
    /// ENUM_UNITDATASET_RANK.C is 4, so its label is "C" and its value here is 16.
    /// </summary>
    public static readonly List<int> LIST_UNITDATASET_RANK = new List<int>(){
        0
        , 2
        , 6
        , 10
        , 16
        , 24
        , 32
        , 40
        , 48
	};
	/// <summary>
	/// Same nine labels as the rank list but a separate list object, so editing one does not change
	/// the other.
	/// </summary>
	public static readonly List<string> STR_UNITDATASET_GROWTHLEVEL = new List<string>(){
		"G"
		, "F"
		, "E"
		, "D"
		, "C"
		, "B"
		, "A"
		, "S"
		, "Z"
	};
    /// <summary>
    /// Paired by index with STR_UNITDATASET_GROWTHLEVEL and rising by 10 from 80, so index 4 ("C")
    /// gives 120 and index 8 ("Z") gives 160.
    /// </summary>
    public static readonly List<int> LIST_UNITDATASET_GROWTHLEVEL = new List<int>(){
        80
        , 90
        , 100
        , 110
        , 120
        , 130
        , 140
        , 150
        , 160
	};
    /// <summary>
    /// The codes here and the names in STR_UNITDATASET_JOBNAME share ENUM_JOB's order, seven each,
    /// so one job index reads both lists. MAX_JOB comes from the name list and MAX_UNITDATA_JOB
    /// from this code list; both are 6, but only while the counts match.
    /// </summary>
    public static readonly List<string> STR_UNITDATASET_JOB = new List<string>(){
		"B"
		, "L"
		, "S"
		, "C"
		, "G"
		, "D"
		, "H"
	};
    public static readonly List<string> STR_UNITDATASET_JOBNAME = new List<string>(){
		"ブレイダー"
		, "ランサー"
		, "シューター"
		, "キャスター"
		, "ガーダー"
		, "デストロイヤー"
		, "ヒーラー"
	};
    /// <summary>
    /// Four labels at indexes 0–3. ENUM_PAY starts at 無し = −1, which has no entry here, so a −1
    /// must be tested before indexing. MAX_PAY is this count minus one, 3.
    /// </summary>
    public static readonly List<string> STR_PAY = new List<string>(){
		 "食料"
		, "魔力"
		, " 資源"
        , "資金"
	};
	/// <summary>
	/// Same object as STR_WEEK, not a copy, so an edit to either list shows in both. MAX_DIVINE (5)
	/// follows its count, while MIN_DIVINE is −1 from ENUM_DIVINE.無し.
	/// </summary>
	public static readonly List<string> STR_DIVINE = STR_WEEK;
    /// <summary>
    /// Twenty-one labels in ENUM_TRIBE order. Positions 6 and 7 are 樹 then 陸 here, while
    /// STR_SPECIAL and STR_GEOGRAPHDATASET_EFFECT put 陸 before 樹, so an index taken from
    /// ENUM_SPECIAL or ENUM_GEOGRAPHDATASET_EFFECT reads the wrong label at those two slots.
    /// </summary>
    public static readonly List<string> STR_TRIBE = new List<string>(){
		"男"
		, "女"
		, "人"
		, "魔"
		, "神"
		, "獣"
		, "樹"
		, "陸"
		, "海"
		, "器"
		, "竜"
		, "死"
		, "蟲"
		, "炎"
		, "雷"
		, "氷"
		, "毒"
		, "飛"
		, "騎"
		, "夜"
		, "超"
	};
    /// <summary>
    /// A list with one element: all the tribe characters joined into a single string. Its Count is
    /// 1, and a single character is reached as STR_TRIBE_ALL[0][k]; the characters follow
    /// STR_SPECIAL's order without the final 全.
    /// </summary>
    public static readonly List<string> STR_TRIBE_ALL = new List<string>() { "男女人魔神獣陸樹海器竜死蟲炎雷氷毒飛騎夜超" };
    /// <summary>
    /// The same twenty-one characters as STR_GEOGRAPHDATASET_EFFECT plus 全 at index 21, matching
    /// ENUM_SPECIAL member for member.
    /// </summary>
    public static readonly List<string> STR_SPECIAL = new List<string>(){
		"男"
		, "女"
		, "人"
		, "魔"
		, "神"
		, "獣"
		, "陸"
		, "樹"
		, "海"
		, "器"
		, "竜"
		, "死"
		, "蟲"
		, "炎"
		, "雷"
		, "氷"
		, "毒"
		, "飛"
		, "騎"
		, "夜"
		, "超"
		, "全"
	};
    /// <summary>
    /// Four labels at indexes 0–3. ENUM_UNITDATASET_POLICY puts 無し = −1 before them, which is why
    /// MIN_UNITDATASET_POLICY is −1 and MAX_UNITDATASET_POLICY is this count minus one, 3.
    /// </summary>
    public static readonly List<string> STR_UNITDATASET_POLICY = new List<string>(){
		"進撃"
		, "防備"
		, "計略"
		, "乱戦"
	};
    /// <summary>
    /// Sixteen values, each 1000, 1125 or 1250. The count is fixed in the literal and is four times
    /// that of STR_UNITDATASET_POLICY, so adding a policy label does not resize this table.
    /// </summary>
    public static readonly List<int> LIST_UNITDATASET_POLICY_ATTACK = new List<int>(){
		 1250
		,1000
		,1000
		,1000
		,1000
		,1250
		,1000
		,1000
		,1000
		,1000
		,1250
		,1000
		,1125
		,1125
		,1125
		,1125
	};
    /// <summary>
    /// Sixteen values like the attack table, here only 1000 or 1250, with 1250 at indexes 2, 4 and
    /// 9.
    /// </summary>
    public static readonly List<int> LIST_UNITDATASET_POLICY_DEFENCE = new List<int>(){
		 1000
		,1000
		,1250
		,1000
		,1250
		,1000
		,1000
		,1000
		,1000
		,1250
		,1000
		,1000
		,1000
		,1000
		,1000
		,1000
	};
    /// <summary>
    /// Four labels at 0–3 after ENUM_UNITDATASET_ALIGNMENT.無し = −1. The defence table below has
    /// sixteen entries, with 1250 at indexes 1, 4, 11 and 14 and 1000 elsewhere.
    /// </summary>
    public static readonly List<string> STR_UNITDATASET_ALIGNMENT = new List<string>(){
		"秩序"
		, "混沌"
		, "破滅"
		, "自由"
	};
    public static readonly List<int> LIST_UNITDATASET_ALIGNMENT_DEFENCE = new List<int>(){
		 1000
		,1250
		,1000
		,1000
		,1250
		,1000
		,1000
		,1000
		,1000
		,1000
		,1000
		,1250
		,1000
		,1000
		,1250
		,1000
	};
    /// <summary>
    /// One value per policy label, four entries at the same indexes as STR_UNITDATASET_POLICY. The
    /// 無し value −1 has no slot, so it cannot index this list.
    /// </summary>
    public static readonly List<int> LIST_UNITDATASET_POLICY_BONUS = new List<int>(){
		3
		, 5
		, 4
		, 1
	};
    /// <summary>
    /// ENUM_UNITDATASET_MOTHER has the single member 一般雇用 = −1, so this minimum is −1 and the
    /// accepted range runs from −1 to 99.
    /// </summary>
    public static readonly int MIN_UNITDATASET_MOTHER = (int)ENUM_UNITDATASET_MOTHER.一般雇用;
	public static readonly int MAX_UNITDATASET_MOTHER = 99;
	public static readonly int MIN_UNITDATASET_RANK = 0;
	public static readonly int MAX_UNITDATASET_RANK = 999;
	public static readonly int MIN_UNITDATASET_COST = 0;
	public static readonly int MAX_UNITDATASET_COST = 999;
	public static readonly int MIN_JOB = 0;
	public static readonly int MAX_JOB = (STR_UNITDATASET_JOBNAME.Count - 1);
	/// <summary>
	/// The range is −1 to 3: ENUM_PAY.無し at −1 plus STR_PAY's four indexes.
	/// </summary>
	public static readonly int MIN_PAY = (int)ENUM_PAY.無し;
	public static readonly int MAX_PAY = (STR_PAY.Count - 1);
	/// <summary>
	/// NON_DIVINE and MIN_DIVINE hold the same −1, so the "none" value lies inside the MIN..MAX
	/// range rather than outside it.
	/// </summary>
	public static readonly int NON_DIVINE = (int)ENUM_DIVINE.無し;
	public static readonly int MIN_DIVINE = (int)ENUM_DIVINE.無し;
	public static readonly int MAX_DIVINE = (STR_DIVINE.Count - 1);
	public static readonly int MIN_UNITDATASET_EQUIPSLOT = 0;
	public static readonly int MAX_UNITDATASET_EQUIPSLOT = 2;
	public static readonly int MIN_UNITDATASET_EQUIPID = 0;
	/// <summary>
	/// ENUM_EQUIPTYPE_ID.糧食 is 13, so this range accepts ids 0–13, while the enum continues to メダル
	/// = 17 and MAX_EQUIPTYPE_ID uses the full count.
	/// </summary>
	public static readonly int MAX_UNITDATASET_EQUIPID = (int)ENUM_EQUIPTYPE_ID.糧食;
	public static readonly int MIN_UNITDATASET_POLICY = (int)ENUM_UNITDATASET_POLICY.無し;
	public static readonly int MAX_UNITDATASET_POLICY = (STR_UNITDATASET_POLICY.Count - 1);
	public static readonly int MIN_UNITDATASET_ALIGNMENT = (int)ENUM_UNITDATASET_ALIGNMENT.無し;
	public static readonly int MAX_UNITDATASET_ALIGNMENT = (STR_UNITDATASET_POLICY.Count - 1);
	public static readonly int MIN_UNITDATASET_EFFECTTYPE = (int)ENUM_UNITDATASET_EFFECTTYPE.通常表示;
	public static readonly int MAX_UNITDATASET_EFFECTTYPE = (int)ENUM_UNITDATASET_EFFECTTYPE.ユニットエリア中央単体表示;
	public static readonly int MIN_UNITDATASET_SIZE = (int)ENUM_UNITDATASET_SIZE.通常サイズ;
	public static readonly int MAX_UNITDATASET_SIZE = (int)ENUM_UNITDATASET_SIZE.大サイズ;
	public static readonly int MIN_UNITDATASET_POLICYBONUS = 1;
	public static readonly int MAX_UNITDATASET_POLICYBONUS = 255;
	public static readonly int RATE_UNITDATASET_ALIGNMENTBONUS = 0;
	/// <summary>
	/// From here to UNITDATASET_OFFSET the values are fixed counts with no MIN_/MAX_ pair.
	/// UNITDATA_DIVINE further down copies UNITDATASET_DIVINE, so the two stay equal at 2.
	/// </summary>
	public static readonly int UNITDATASET_DIVINE = 2;
	public static readonly int UNITDATASET_SKILLBASE = 8;
	public static readonly int UNITDATASET_LEADER = 2;
	public static readonly int UNITDATASET_ADMINISTRATION = 1;
	public static readonly int UNITDATASET_MOVEMENT = 1;
	public static readonly int UNITDATASET_ASSIST = 1;
	public static readonly int UNITDATASET_TACTICS = 5;
	public static readonly int UNITDATASET_EQUIPID = 3;
	public static readonly int UNITDATASET_ATTACK = 3;
	public static readonly int UNITDATASET_SCRIPT = 5;
	public static readonly int UNITDATASET_WINCOMM = 5;
	public static readonly int UNITDATASET_EFFECTS = 2;
	public static readonly int UNITDATASET_IMAGE1 = 8;
	public static readonly int UNITDATASET_OFFSET = 2;
	/// <summary>
	/// MAGNA holds the same 41 as FORCEDATA_MEDALS, but the two are separate fields, so changing
	/// one leaves the other as it is.
	/// </summary>
	public static readonly int MAGNA = 41;
	public static readonly int MOTHER = 13;
	public static readonly int MIN_MAGNA = 0;
	public static readonly int MIN_MOTHER = 0;
	/// <summary>
	/// Each ability stat has an INIT, MIN and MAX triple. All five start at 0 and share the
	/// symmetric range −9999..9999, so negative stats pass the bounds.
	/// </summary>
	public static readonly int INIT_ABILITYDATA_POW = 0;
    public static readonly int MIN_ABILITYDATA_POW = -9999;
    public static readonly int MAX_ABILITYDATA_POW = 9999;
	public static readonly int INIT_ABILITYDATA_DEF = 0;
    public static readonly int MIN_ABILITYDATA_DEF = -9999;
    public static readonly int MAX_ABILITYDATA_DEF = 9999;
	public static readonly int INIT_ABILITYDATA_SPD = 0;
    public static readonly int MIN_ABILITYDATA_SPD = -9999;
    public static readonly int MAX_ABILITYDATA_SPD = 9999;
	public static readonly int INIT_ABILITYDATA_WIS = 0;
    public static readonly int MIN_ABILITYDATA_WIS = -9999;
    public static readonly int MAX_ABILITYDATA_WIS = 9999;
	public static readonly int INIT_ABILITYBASE_HP = 0;
    public static readonly int MIN_ABILITYBASE_HP =	-9999;
    public static readonly int MAX_ABILITYBASE_HP = 9999;
	/// <summary>
	/// Skill power and skill value are not symmetric: they run from −999 up to 1000.
	/// </summary>
	public static readonly int INIT_SKILLDATA_POWER = 0;
	public static readonly int MIN_SKILLDATA_POWER = -999;
	public static readonly int MAX_SKILLDATA_POWER = 1000;
	public static readonly int INIT_SKILLDATA_VALUE = 0;
	public static readonly int MIN_SKILLDATA_VALUE = -999;
	public static readonly int MAX_SKILLDATA_VALUE = 1000;
	public static readonly int MAX_UNITDATA_PARENT = 999;
	/// <summary>
	/// The NON_ value sits one below MIN_, so an unassigned −1 fails a MIN..MAX check. The same
	/// pattern repeats for LOCATION and for the division positions further down.
	/// </summary>
	public static readonly int NON_UNITDATA_DIVISION = -1;
	public static readonly int MIN_UNITDATA_DIVISION = 0;
	public static readonly int MAX_UNITDATA_DIVISION = 36;
	public static readonly int NON_UNITDATA_LOCATION = -1;
	public static readonly int MIN_UNITDATA_LOCATION = 0;
	public static readonly int MAX_UNITDATA_LOCATION = 5;
	/// <summary>
	/// ENUM_UNITDATASET_CATEGORY numbers its three members 0–2, so this range is 0..2.
	/// </summary>
	public static readonly int MIN_UNITDATA_CATEGORY = (int)ENUM_UNITDATASET_CATEGORY.武将兵;
	public static readonly int MAX_UNITDATA_CATEGORY = (int)ENUM_UNITDATASET_CATEGORY.魔族兵;
	public static readonly int MIN_UNITDATA_COST = 1;
	public static readonly int MAX_UNITDATA_COST = 99;
	public static readonly int MIN_UNITDATA_JOB = (int)ENUM_JOB.ブレイダー;
	public static readonly int MAX_UNITDATA_JOB = (STR_UNITDATASET_JOB.Count - 1);
	public static readonly int MIN_UNITDATA_LOYALTY = 0;
	/// <summary>
	/// Loyalty and valor both start at 25 inside a 0..100 range.
	/// </summary>
	public static readonly int INIT_UNITDATA_LOYALTY = 25;
	public static readonly int MAX_UNITDATA_LOYALTY = 100;
	public static readonly int MIN_UNITDATA_VALOR = 0;
	public static readonly int INIT_UNITDATA_VALOR = 25;
	public static readonly int MAX_UNITDATA_VALOR = 100;
	public static readonly int MIN_UNITDATA_ASSESS = 0;
	public static readonly int MAX_UNITDATA_ASSESS = 4;
	/// <summary>
	/// Magnitude starts at 100 inside a 0..1000 range.
	/// </summary>
	public static readonly int INIT_UNITDATA_MAGNITUDE = 100;
	public static readonly int MIN_UNITDATA_MAGNITUDE = 0;
	public static readonly int MAX_UNITDATA_MAGNITUDE = 1000;
	/// <summary>
	/// ENUM_STANDBY runs from 雇用前 = −1 to 行動済 = 3, so the range is −1..3. ENUM_RELEASE gives −1..2
	/// the same way. Adding a member after the last one needs these MAX fields changed by hand.
	/// </summary>
	public static readonly int MIN_STANDBY = (int)ENUM_STANDBY.雇用前;
	public static readonly int MAX_STANDBY = (int)ENUM_STANDBY.行動済;
	public static readonly int MIN_RELEASE = (int)ENUM_RELEASE.未解放;
	public static readonly int MAX_RELEASE = (int)ENUM_RELEASE.離脱中;
	public static readonly int INIT_EMPLOY = 0;
	public static readonly int UNITDATA_DIVINE = UNITDATASET_DIVINE;
	public static readonly int UNITDATA_SCRIPT = 5;
	public static readonly int UNITDATA_ATTACK = 3;
	public static readonly int UNITDATA_WINCOMM = 3;
	public static readonly int UNITDATA_SKILLITEM = 6;
	public static readonly int UNITDATA_EQUIPS = 3;
	public static readonly int UNITDATA_SKILLTITLE = 2;
	public static readonly int UNITDATA_TITLES = 2;
	public static readonly int UNITDATA_ASSIST = 1;
	public static readonly int UNITDATA_TACTICS = 5;
	public static readonly int MIN_HP = 0;
	public static readonly int MAX_HP = 9999;
	/// <summary>
	/// 999,999,999 is below int.MaxValue (2,147,483,647), so the bound fits an int, but the sum of
	/// three maxed values would not.
	/// </summary>
	public static readonly int MIN_RANKINGDATA_ATTACK = 0;
	public static readonly int MAX_RANKINGDATA_ATTACK = 999999999;
	public static readonly int MIN_RANKINGDATA_STRIKE = 0;
	public static readonly int MAX_RANKINGDATA_STRIKE = 999999999;
	public static readonly int MIN_RANKINGDATA_KILL = 0;
	public static readonly int MAX_RANKINGDATA_KILL = 999999;
	public static readonly int MIN_RANKINGDATA_DEATH = 0;
	public static readonly int MAX_RANKINGDATA_DEATH = 999999;
	public static readonly int MIN_RANKINGDATA_BATTLES = 0;
	public static readonly int MAX_RANKINGDATA_BATTLES = 999999;
	public static readonly int MIN_RANKINGDATA_WINNER = 0;
	public static readonly int MAX_RANKINGDATA_WINNER = 999999;
	/// <summary>
	/// Unlike MAX_EQUIPTYPE_ID, this maximum stops at 糧食 (13), and −1 marks no equipment.
	/// </summary>
	public static readonly int NON_EQUIPDATA_EQUIPID = -1;
	public static readonly int MIN_EQUIPDATA_EQUIPID = 0;
	public static readonly int MAX_EQUIPDATA_EQUIPID = (int)ENUM_EQUIPTYPE_ID.糧食;
	public static readonly int MIN_LEVELDATA_LEVEL = 0;
	public static readonly int MAX_LEVELDATA_LEVEL = 99999;
	public static readonly int MIN_LEVELDATA_RANK = 0;
	public static readonly int MAX_LEVELDATA_RANK = 999;
	public static readonly int TRIAL_MAX_LEVELDATA_GROWTH_LEVEL = 20;
    /// <summary>
    /// Computed on every read, not stored. For a level L above 1 it returns (L − 1)² ×
    /// ExtraConstants.LEVELUP_COEFFICIENT, so the 20 above gives 361 times that coefficient. For L
    /// of 1 or less it returns 0.
    /// </summary>
    public static int TRIAL_MAX_LEVELDATA_GROWTH
	{
		get {
			// The ≤ 1 test matters for 0 and below as well: without it, L = 0 would square −1 and
			// give one coefficient instead of 0.
			return (
				TRIAL_MAX_LEVELDATA_GROWTH_LEVEL <= 1 ? 0 :
				(TRIAL_MAX_LEVELDATA_GROWTH_LEVEL - 1) * (TRIAL_MAX_LEVELDATA_GROWTH_LEVEL - 1) * ExtraConstants.LEVELUP_COEFFICIENT);
		}
	}
	/// <summary>
	/// ENUM_DOMINION.自軍勢力 is 0.
	/// </summary>
	public static readonly int PLYER_DOMINION = (int)ENUM_DOMINION.自軍勢力;

    /// <summary>
    /// Three labels in ENUM_DIVISIONDATASET_ROLE order, which makes MIN_ and
    /// MAX_DIVISIONDATASET_ROLE 0 and 2.
    /// </summary>
    public static readonly List<string> STR_DIVISIONDATASET_ROLE = new List<string>(){
		"攻撃"
		, "防衛"
		, "支援"
	};
    /// <summary>
    /// ENUM_MENU_INDEX.作戦 is 0, so positions run 0..5 with −1 as none. The LEADER,
    /// TACTICALDATA_USER and DIVISIONDATA position fields below copy these three values at
    /// initialization, so editing them here moves all of those ranges.
    /// </summary>
    public static readonly int NON_DIVISIONDATASET_POSITION = NONINDEX;
    public static readonly int MIN_DIVISIONDATASET_POSITION = (int)ENUM_MENU_INDEX.作戦;
    public static readonly int MAX_DIVISIONDATASET_POSITION = 5;
    /// <summary>
    /// ENUM_DOMINION spans −1 (未所属中立) to 99 (敵軍勢力最大).
    /// </summary>
    public static readonly int MIN_DOMINION = (int)ENUM_DOMINION.未所属中立;
	public static readonly int MAX_DOMINION = (int)ENUM_DOMINION.敵軍勢力最大;
	public static readonly int NON_DIVISIONDATASET_LEADER = NON_DIVISIONDATASET_POSITION;
	public static readonly int MIN_DIVISIONDATASET_LEADER = MIN_DIVISIONDATASET_POSITION;
	public static readonly int MAX_DIVISIONDATASET_LEADER = MAX_DIVISIONDATASET_POSITION;
	public static readonly int MIN_DIVISIONDATASET_ROLE = (int)ENUM_DIVISIONDATASET_ROLE.攻撃;
	public static readonly int MAX_DIVISIONDATASET_ROLE = (int)ENUM_DIVISIONDATASET_ROLE.支援;
	/// <summary>
	/// The default 0 sits midway between 高コスト優先最大値 (−100) and リーダー優先最大値 (100). The enum names only
	/// the endpoints, ±1 and 0, so any int from −100 to 100 passes these bounds.
	/// </summary>
	public static readonly int INIT_DIVISIONDATASET_USESKILL = (int)ENUM_DIVISIONDATASET_USESKILL.均等抽選;
    public static readonly int MIN_DIVISIONDATASET_USESKILL = (int)ENUM_DIVISIONDATASET_USESKILL.高コスト優先最大値;
    public static readonly int MAX_DIVISIONDATASET_USESKILL = (int)ENUM_DIVISIONDATASET_USESKILL.リーダー優先最大値;
	/// <summary>
	/// The range is −6..5 with 0 as the starting value; the enum names only four points in it.
	/// </summary>
	public static readonly int INIT_DIVISIONDATASET_AI = (int)ENUM_DIVISIONDATASET_AI.行動変化無し;
	public static readonly int MIN_DIVISIONDATASET_AI = (int)ENUM_DIVISIONDATASET_AI.侵攻率加算なし;
	public static readonly int MAX_DIVISIONDATASET_AI = (int)ENUM_DIVISIONDATASET_AI.攻撃指向最大値;
	/// <summary>
	/// Reinforcements and script ids allow −1 below their 0-based ranges; progress is a plain
	/// 0..100.
	/// </summary>
	public static readonly int MIN_DIVISIONDATASET_REINFORCEMENTS = -1;
	public static readonly int MAX_DIVISIONDATASET_REINFORCEMENTS = 99;
	public static readonly int MIN_DIVISIONDATASET_PROGRESS = 0;
	public static readonly int MAX_DIVISIONDATASET_PROGRESS = 100;
	public static readonly int MIN_DIVISIONDATASET_SCRIPT = -1;
	public static readonly int MAX_DIVISIONDATASET_SCRIPT = 999999;
	/// <summary>
	/// The starting value equals the maximum, リーダー = 1, and the range is just 0..1.
	/// </summary>
	public static readonly int MIN_DIVISIONDATASET_USEASSIST = (int)ENUM_DIVISIONDATASET_USEASSIST.使用しない;
    public static readonly int INIT_DIVISIONDATASET_USEASSIST = (int)ENUM_DIVISIONDATASET_USEASSIST.リーダー;
    public static readonly int MAX_DIVISIONDATASET_USEASSIST = (int)ENUM_DIVISIONDATASET_USEASSIST.リーダー;
	/// <summary>
	/// Front and back split the six slots counted by DIVISIONDATASET_DIVS into 0–2 and 3–5, the
	/// same numbers as the BATTLECALC player and enemy ranges further down.
	/// </summary>
	public static readonly int MIN_DIVISIONDATASET_FRONT = 0;
	public static readonly int MAX_DIVISIONDATASET_FRONT = 2;
	public static readonly int MIN_DIVISIONDATASET_BACK = 3;
	public static readonly int MAX_DIVISIONDATASET_BACK = 5;
	public static readonly int DIVISIONDATASET_DIVS = 6;
    public static readonly int DIVISIONDATASET_DOMINION_COUNT = 3;
    public static readonly int DIVISIONDATASET_IMAGE1 = 5;
	/// <summary>
	/// Division levels start at 1, while MIN_LEVELDATA_LEVEL starts at 0.
	/// </summary>
	public static readonly int MIN_DIVIDATA_LEVEL = 1;
	public static readonly int MAX_DIVIDATA_LEVEL = 99999;
	public static readonly int MIN_DIVIDATA_ITEMS = -1;
	public static readonly int MAX_DIVIDATA_ITEMS = 999;
	public static readonly int DIVIDATA_ITEMS = 3;

	/// <summary>
	/// These two lists run parallel, three labels each, in ENUM_DIVISIONDATA_TARGET order. The low
	/// values of FLAGS_TARGET (0, 1, 2) follow the same order.
	/// </summary>
	public static readonly List<string> STR_DIVISIONDATA_TARGET = new List<string>(){
		"ＤＥＦＨＰ低順"
		, "リーダー優先"
		, "コスト高順"
	};
	public static readonly List<string> STR_DIVISIONDATA_TARGET_STR = new List<string>(){
		"トドメ狙い"
		, "リーダー狙い"
		, "高コスト狙い"
	};
    public static readonly List<string> STR_DIVISIONDATA_STRATEGY = new List<string>(){
		"攻撃重視"
		, "防御重視"
		, "速度重視"
	};
    /// <summary>
    /// Four labels matching ENUM_DIVISIONDATA_STATE, hence MIN_ and MAX_DIVISIONDATA_STATE of 0 and
    /// 3.
    /// </summary>
    public static readonly List<string> STR_DIVISIONDATA_STATE = new List<string>(){
		"攻撃[防衛戦未参加]"
		, "防衛[攻撃戦未参加]"
		, "要撃[両戦闘参加]"
		, "待機[戦闘不参加]"
	};
    public static readonly List<string> STR_DIVISIONDATA_STATE_STR = new List<string>(){
		"配置"
		, "行動"
		, "編成"
	};
    /// <summary>
    /// MAX_DIVISIONDATA_TARGET is the label count minus one, 2; the leader and position fields
    /// reuse the DIVISIONDATASET values.
    /// </summary>
    public static readonly int MIN_DIVISIONDATA_TARGET = (int)ENUM_DIVISIONDATA_TARGET.ＤＥＦＨＰ低順;
	public static readonly int MAX_DIVISIONDATA_TARGET = (STR_DIVISIONDATA_TARGET.Count - 1);
	public static readonly int NON_DIVISIONDATA_LEADER = NON_DIVISIONDATASET_POSITION;
	public static readonly int MIN_DIVISIONDATA_LEADER = MIN_DIVISIONDATASET_POSITION;
	public static readonly int MAX_DIVISIONDATA_LEADER = MAX_DIVISIONDATASET_POSITION;
	public static readonly int NON_DIVISIONDATA_POSITION = NON_DIVISIONDATASET_POSITION;
	public static readonly int MIN_DIVISIONDATA_POSITION = MIN_DIVISIONDATASET_POSITION;
	public static readonly int MAX_DIVISIONDATA_POSITION = MAX_DIVISIONDATASET_POSITION;
	public static readonly int MIN_DIVISIONDATA_REINFORCEMENTS = -1;
	public static readonly int MAX_DIVISIONDATA_REINFORCEMENTS = 99;
	/// <summary>
	/// Force tops out at 600, the same ceiling as MAX_TACTICSDATASET_COST, but the two are separate
	/// fields.
	/// </summary>
	public static readonly int MIN_DIVISIONDATA_FORCE = 0;
	public static readonly int MAX_DIVISIONDATA_FORCE = 600;
	public static readonly int MIN_DIVISIONDATA_BARRIER = 0;
	public static readonly int MAX_DIVISIONDATA_BARRIER = 9999;
	public static readonly int MIN_DIVISIONDATA_WALL = 0;
	public static readonly int MAX_DIVISIONDATA_WALL = 9999;
	public static readonly int MIN_DIVISIONDATA_PROGRESS = 0;
	public static readonly int MAX_DIVISIONDATA_PROGRESS = 100;
	public static readonly int MIN_DIVISIONDATA_STRATEGY = (int)ENUM_DIVISIONDATA_STRATEGY.攻撃重視;
	public static readonly int MAX_DIVISIONDATA_STRATEGY = (int)ENUM_DIVISIONDATA_STRATEGY.速度重視;
	public static readonly int MIN_DIVISIONDATA_STATE = (int)ENUM_DIVISIONDATA_STATE.攻撃;
	public static readonly int MAX_DIVISIONDATA_STATE = (int)ENUM_DIVISIONDATA_STATE.待機;
	public static readonly int FORCE_EXCHANGE_LEADER = 10;
	public static readonly int FORCE_TURN_COST = 100;
	public static readonly int RESTART_FORCE = 50;	// 再出撃時に必要なフォース
	public static readonly int FORCE_TURN_RECOVERY = 100;
	public static readonly int DIVISIONDATA_ASSISTUNIT = 1;
	public static readonly int DIVISIONDATA_STATUS = 6;
	/// <summary>
	/// Three labels in ENUM_TACTICALDATA_TIMING order, giving MIN_ and MAX_TACTICALDATA_TIMING of 0
	/// and 2.
	/// </summary>
	public static readonly List<string> STR_TACTICALDATA_TIMING = new List<string>(){
		"チャージ後即発動"
		, "ラウンド開始時のみ"
		, "ラウンド終了時のみ"
	};
	public static readonly int NON_TACTICALDATA_USER = NON_DIVISIONDATASET_POSITION;
	public static readonly int MIN_TACTICALDATA_USER = MIN_DIVISIONDATASET_POSITION;
	public static readonly int MAX_TACTICALDATA_USER = MAX_DIVISIONDATASET_POSITION;
	public static readonly int MIN_TACTICALDATA_TIMING = (int)ENUM_TACTICALDATA_TIMING.チャージ後即発動;
	public static readonly int MAX_TACTICALDATA_TIMING = (int)ENUM_TACTICALDATA_TIMING.ラウンド終了時のみ;
	/// <summary>
	/// Three labels in ENUM_TACTICSDATASET_TIMING order; the display list that follows matches
	/// ENUM_TACTICSDATASET_DISPLAY's two members.
	/// </summary>
	public static readonly List<string> STR_TACTICSDATASET_TIMING = new List<string>(){
		"チャージ後"
		, "開幕"
		, "ターンエンド"
	};
	public static readonly List<string> STR_TACTICSDATASET_DISPLAY = new List<string>(){
		"防御対象"
		, "攻撃対象"
	};
	/// <summary>
	/// These copy the LEVELDATA bounds at initialization, so they stay 0..99999 only as long as
	/// those fields do.
	/// </summary>
	public static readonly int MIN_TACTICSDATASET_LEVEL = MIN_LEVELDATA_LEVEL;
	public static readonly int MAX_TACTICSDATASET_LEVEL = MAX_LEVELDATA_LEVEL;
	public static readonly int MIN_TACTICSDATASET_COST = 0;
	public static readonly int MAX_TACTICSDATASET_COST = 600;
	public static readonly int MIN_TACTICSDATASET_POWER = 0;
	public static readonly int MAX_TACTICSDATASET_POWER = 999;
	public static readonly int MIN_TACTICSDATASET_TIMING = (int)ENUM_TACTICSDATASET_TIMING.チャージ後;
	public static readonly int MAX_TACTICSDATASET_TIMING = (int)ENUM_TACTICSDATASET_TIMING.ターンエンド;
	public static readonly int MIN_TACTICSDATASET_DISPLAYSOUND = (int)ENUM_TACTICSDATASET_DISPLAY.防御対象;
	public static readonly int MAX_TACTICSDATASET_DISPLAYSOUND = (int)ENUM_TACTICSDATASET_DISPLAY.攻撃対象;
	public static readonly int TACTICSDATASET_EFFECT = 4;
	public static readonly int TACTICSDATASET_DISPLAYSOUND = 2;
    /// <summary>
    /// Thirteen labels in ENUM_EFFECT_TYPE order.
    /// </summary>
    public static readonly List<string> STR_EFFECT_TYPE = new List<string>(){
		"攻撃"
		, "回復"
		, "蘇生"
		, "各特攻付与"
		, "フォース吸収"
		, "フォース増加"
		, "フォース減少"
		, "異常"
		, "治療付与"
		, "城壁"
		, "バリア"
		, "ステータス強化"
		, "ステータス弱体"
	};
    /// <summary>
    /// Eight labels in ENUM_EFFECT_TARGET order; indexes 0–3 and 4–7 form two parallel groups of
    /// four.
    /// </summary>
    public static readonly List<string> STR_EFFECT_TARGET = new List<string>(){
		"敵軍単体"
		, "敵軍一列"
		, "敵軍全体"
		, "敵軍陣営"
		, "自軍単体"
		, "自軍一列"
		, "自軍全体"
		, "自軍陣営"
	};
    /// <summary>
    /// The first six labels match STR_WEEK in order, so a week index 0–5 is also a valid attribute
    /// index, and 無 adds index 6.
    /// </summary>
    public static readonly List<string> STR_EFFECT_ATTRIBUTE = new List<string>(){
		"火"
		, "水"
		, "風"
		, "土"
		, "光"
		, "闇"
		, "無"
	};
	public static readonly int MIN_EFFECT_POWER = -999;
	public static readonly int MAX_EFFECT_POWER = 999;
	/// <summary>
	/// Three labels, so MAX_ITEMDATASET_FLAGS is 2, matching ENUM_ITEMDATASET_FLAGS.
	/// </summary>
	public static readonly List<string> STR_ITEMDATASET_FLAGS = new List<string>(){
		"装備用"
		, "消耗品"
		, "素材"
	};
	public static readonly int MIN_ITEMDATASET_FLAGS = 0;
	public static readonly int MAX_ITEMDATASET_FLAGS = (STR_ITEMDATASET_FLAGS.Count - 1);
	public static readonly int MIN_ITEMDATASET_MAX = 0;
	public static readonly int MAX_ITEMDATASET_MAX = 999;
	public static readonly int MIN_ITEMDATASET_EQUIPS = MIN_ITEMDATASET_MAX;
	public static readonly int MAX_ITEMDATASET_EQUIPS = MAX_ITEMDATASET_MAX;
	/// <summary>
	/// Rarity runs 0..14, fifteen values.
	/// </summary>
	public static readonly int MIN_ITEMDATASET_RARE = 0;
	public static readonly int MAX_ITEMDATASET_RARE = 14;
	public static readonly int MIN_ITEMDATASET_PRICE = 0;
	public static readonly int MAX_ITEMDATASET_PRICE = 999999;
	public static readonly int MIN_ITEMDATASET_LIMIT = 0;
    /// <summary>
    /// Fifteen entries, one for each value from MIN_ITEMDATASET_RARE to MAX_ITEMDATASET_RARE: eight
    /// copies of MAX_ITEMDATASET_MAX (999), then 3, then six 1s. The copies are read at
    /// initialization, so MAX_ITEMDATASET_MAX must stay declared above this list.
    /// </summary>
    public static readonly List<int> MAX_ITEMDATASET_LIMIT = new List<int>(){
		  MAX_ITEMDATASET_MAX
		, MAX_ITEMDATASET_MAX
		, MAX_ITEMDATASET_MAX
		, MAX_ITEMDATASET_MAX
		, MAX_ITEMDATASET_MAX
		, MAX_ITEMDATASET_MAX
		, MAX_ITEMDATASET_MAX
		, MAX_ITEMDATASET_MAX
		, 3
		, 1
		, 1
		, 1
		, 1
		, 1
		, 1
	};
	public static readonly int MIN_ITEMDATASET_COST = 0;
	public static readonly int MAX_ITEMDATASET_COST = 999;
	public static readonly int ITEMDATASET_STATUS = 4;
	public static readonly int ITEMDATASET_ATTACH = 2;
    /// <summary>
    /// Eighteen labels in ENUM_EQUIPTYPE_ID order, so MAX_EQUIPTYPE_ID is 17.
    /// </summary>
    public static readonly List<string> STR_EQUIPTYPE_NAME = new List<string>(){
		"片手"
		, "両手"
		, "斧槍"
		, "射撃"
		, "杖"
		, "鞭"
		, "爪"
		, "盾"
		, "鎧"
		, "獣装"
		, "法衣"
		, "装飾"
		, "道具"
		, "糧食"
		, "鉱石"
		, "食材"
		, "消耗"
		, "メダル"
	};
	public static readonly int MIN_EQUIPTYPE_ID = 0;
	public static readonly int MAX_EQUIPTYPE_ID = (STR_EQUIPTYPE_NAME.Count - 1);

	/// <summary>
	/// Six labels in ENUM_FORCEDATA_BUDGET order. FORCEDATA_BUDGET, FORCEDATA_PAYMENT and
	/// FORCEDATA_RESOURCE all read this count, so each of them is 6.
	/// </summary>
	public static readonly List<string> STR_FORCEDATA_BUDGET = new List<string>(){
		"食料"
		, "魔力"
		, "資材"
		, "資金"
		, "医学"
		, "軍事"
	};
	/// <summary>
	/// Five labels, read by FORCEDATA_RESULTNOW, and in ENUM_FORCEDATA_RESULTNOW order.
	/// </summary>
	public static readonly List<string> STR_FORCEDATA_RESULTNOW = new List<string>(){
		"勝利数"
		, "敗北数"
		, "撃破数"
		, "死亡数"
		, "スコア"
	};
	/// <summary>
	/// −1 sits one below the 0..999 ingot range.
	/// </summary>
	public static readonly int NON_FORCEDATA_INGOT = -1;
	public static readonly int MIN_FORCEDATA_INGOT = 0;
	public static readonly int MAX_FORCEDATA_INGOT = 999;
	public static readonly int MIN_FORCEDATA_EXP = 0;
	public static readonly int MAX_FORCEDATA_EXP = 100000000;
	public static readonly int MIN_FORCEDATA_BUDGET = 0;
	public static readonly int MAX_FORCEDATA_BUDGET = 999999;
	public static readonly int MIN_FORCEDATA_PAYMENT = MIN_FORCEDATA_BUDGET;
	public static readonly int MAX_FORCEDATA_PAYMENT = MAX_FORCEDATA_BUDGET;
	public static readonly int MIN_FORCEDATA_LABEXP = MIN_FORCEDATA_EXP;
	public static readonly int MAX_FORCEDATA_LABEXP = MAX_FORCEDATA_EXP;
	/// <summary>
	/// Fixed slot counts; BUDGET, PAYMENT, RESOURCE and RESULTNOW follow list counts, while the
	/// others are literals.
	/// </summary>
	public static readonly int FORCEDATA_ENSIGN = 1;
	public static readonly int FORCEDATA_MEDALS = 41;
	public static readonly int FORCEDATA_INGOT = 12;
	public static readonly int FORCEDATA_BUDGET = STR_FORCEDATA_BUDGET.Count;
	public static readonly int FORCEDATA_PAYMENT = FORCEDATA_BUDGET;
	public static readonly int FORCEDATA_RESULTINFO = 10;
	public static readonly int FORCEDATA_RESOURCE = STR_FORCEDATA_BUDGET.Count;
	public static readonly int FORCEDATA_RESULTNOW = STR_FORCEDATA_RESULTNOW.Count;
	public static readonly int FORCEDATA_LABLEVELS = 250;
	public static readonly int FORCEDATA_LABOPENS = 250;
	public static readonly int MIN_RESULTINFO_WIN = 0;
	public static readonly int MAX_RESULTINFO_WIN = 999999;
	public static readonly int MIN_RESULTINFO_LOSE = 0;
	public static readonly int MAX_RESULTINFO_LOSE = 999999;
	public static readonly int MIN_RESULTINFO_KILLED = 0;
	public static readonly int MAX_RESULTINFO_KILLED = 999999;
	public static readonly int MIN_RESULTINFO_DEAD = 0;
	public static readonly int MAX_RESULTINFO_DEAD = 999999;
	public static readonly int MIN_RESULTINFO_SCORE = 0;
	public static readonly int MAX_RESULTINFO_SCORE = 999999;
	/// <summary>
	/// Nine labels, one more than LIST_MISSIONINFO_SCORE and ENUM_MISSIONINFO_SCORE. Index 8 ("+")
	/// exists only here, so reading LIST_MISSIONINFO_SCORE[8] throws ArgumentOutOfRangeException.
	/// </summary>
	public static readonly List<string> STR_MISSIONINFO_SCORE = new List<string>(){
		"G"
		, "F"
		, "E"
		, "D"
		, "C"
		, "B"
		, "A"
		, "S"
        , "+"
	};
    /// <summary>
    /// Ascending fractions indexed by ENUM_MISSIONINFO_SCORE; for example D is 3 and gives 0.10f.
    /// </summary>
    public static readonly List<float> LIST_MISSIONINFO_SCORE = new List<float>(){
		0, 	// G
		0.02f, 	// F
		0.05f, 	// E
		0.10f, 	// D
		0.20f, 	// C
		0.40f, 	// B
		0.60f, 	// A
        1.00f, 	// S
    };
    public static readonly int MIN_MISSIONINFO_CLASH = 0;
	public static readonly int MAX_MISSIONINFO_CLASH = 9999;
	public static readonly int MIN_MISSIONINFO_WINS = 0;
	public static readonly int MAX_MISSIONINFO_WINS = 9999;
	public static readonly int MIN_MISSIONINFO_LOSE = 0;
	public static readonly int MAX_MISSIONINFO_LOSE = 9999;
	/// <summary>
	/// A float keeps about seven significant digits, so MAX_MISSIONINFO_RATE is stored as
	/// 9999.9990234375 rather than exactly 9999.999.
	/// </summary>
	public static readonly float MIN_MISSIONINFO_RATE = 0;
	public static readonly float MAX_MISSIONINFO_RATE = 9999.999f;
	public static readonly int MIN_MISSIONINFO_KILLED = 0;
	public static readonly int MAX_MISSIONINFO_KILLED = 99999999;
	/// <summary>
	/// Six labels in ENUM_BASEINFO_CATEGORY order; DOMESTICDATA_CITY reads this count.
	/// </summary>
	public static readonly List<string> STR_BASEINFO_CATEGORY = new List<string>(){
		"農業"
		, "魔術"
		, "工業"
		, "商業"
		, "医療"
		, "軍事"
	};
    /// <summary>
    /// Four labels at 0–3. ENUM_BASEINFO_TYPE puts 無し = −1 before them, so MIN_BASEINFO_TYPE is −1
    /// and MAX_BASEINFO_TYPE is 3.
    /// </summary>
    public static readonly List<string> STR_BASEINFO_TYPE = new List<string>(){
		"食料"
		, "魔力"
		, "資材"
		, "資金"
	};
    public static readonly int MIN_BASEINFO_CATEGORY = (int)ENUM_BASEINFO_CATEGORY.農業;
	public static readonly int MAX_BASEINFO_CATEGORY = (STR_BASEINFO_CATEGORY.Count);
	public static readonly int MIN_BASEINFO_RANK = 1;
	public static readonly int MAX_BASEINFO_RANK = 99;
	public static readonly int MIN_BASEINFO_ADDS = 0;
	public static readonly int MAX_BASEINFO_ADDS = 999999;
	public static readonly int MIN_BASEINFO_COEFFICIENT = 0;
	public static readonly int MAX_BASEINFO_COEFFICIENT = 50;
	public static readonly int MIN_BASEINFO_TYPE = (int)ENUM_BASEINFO_TYPE.無し;
	public static readonly int MAX_BASEINFO_TYPE = (STR_BASEINFO_TYPE.Count - 1);
	public static readonly int BASEINFO_COEFFICIENT = 2;
	public static readonly int BASEINFO_TYPE = 2;
	/// <summary>
	/// Four labels in ENUM_DOMESTICDATA_MAPCOUNT order.
	/// </summary>
	public static readonly List<string> STR_DOMESTICDATA_MAPCOUNT = new List<string>(){
		"自軍"
		, "敵軍"
		, "無所属"
		, "総計"
	};
	/// <summary>
	/// TOTAL reads the type count (4); CITY, MAPCOUNT and MAPOVERRIDECOUNT read the category count
	/// (6).
	/// </summary>
	public static readonly int DOMESTICDATA_TOTAL = STR_BASEINFO_TYPE.Count;
	public static readonly int DOMESTICDATA_CITY = STR_BASEINFO_CATEGORY.Count;
	public static readonly int DOMESTICDATA_MAPCOUNT = STR_BASEINFO_CATEGORY.Count;
	public static readonly int DOMESTICDATA_MAPOVERRIDECOUNT = STR_BASEINFO_CATEGORY.Count;
	/// <summary>
	/// The current amount has a 9,999,999 ceiling and a separate 999 one.
	/// </summary>
	public static readonly int MIN_RESOURCEDATA_NOW = 0;
	public static readonly int MAX_RESOURCEDATA_NOW = 9999999;
	public static readonly int MAX_RESOURCEDATA_NOW999 = 999;
	public static readonly int MIN_RESOURCEDATA_ADD = 0;
	public static readonly int MAX_RESOURCEDATA_ADD = 9999999;
	public static readonly int MIN_RESOURCEDATA_REWARD = 0;
	public static readonly int MAX_RESOURCEDATA_REWARD = 9999999;
	/// <summary>
	/// Twenty-one labels in ENUM_GEOGRAPHDATASET_EFFECT order (陸 before 樹); GEOGRAPHDATASET_EFFECT
	/// reads this count.
	/// </summary>
	public static readonly List<string> STR_GEOGRAPHDATASET_EFFECT = new List<string>(){
		"男"
		, "女"
		, "人"
		, "魔"
		, "神"
		, "獣"
		, "陸"
		, "樹"
		, "海"
		, "器"
		, "竜"
		, "死"
		, "蟲"
		, "炎"
		, "雷"
		, "氷"
		, "毒"
		, "飛"
		, "騎"
		, "夜"
		, "超"
	};
	/// <summary>
	/// Geography effects start at 0 inside a symmetric −99..99 range.
	/// </summary>
	public static readonly int INIT_GEOGRAPHDATASET_EFFECT = 0;
	public static readonly int MIN_GEOGRAPHDATASET_EFFECT = -99;
	public static readonly int MAX_GEOGRAPHDATASET_EFFECT = 99;
	public static readonly int MIN_GEOGRAPHDATASET_TYPE = 0;
	public static readonly int MAX_GEOGRAPHDATASET_TYPE = 999999;
	public static readonly int GEOGRAPHDATASET_IMAGE = 2;
	public static readonly int GEOGRAPHDATASET_EFFECT = STR_GEOGRAPHDATASET_EFFECT.Count;
	/// <summary>
	/// Six labels in ENUM_DIFFICULTY order; INIT_DIFFICULTY is Normal, index 2.
	/// </summary>
	public static readonly List<string> STR_DIFFICULTY = new List<string>(){
		"VeryEasy"
		, "Easy"
		, "Normal"
		, "Hard"
		, "VeryHard"
		, "Nightmare"
	};
	/// <summary>
	/// Ten labels in ENUM_DIFFICULTY2 order, but the enum member names differ from this text, so
	/// Enum.ToString() does not reproduce the labels; index by the enum's int value instead.
	/// </summary>
	public static readonly List<string> STR_DIFFICULTY2 = new List<string>(){
		"バーサク０"
		, "バーサク１"
		, "バーサク２"
		, "バーサク３"
		, "バーサク４"
		, "バーサク５"
		, "バーサク６"
		, "バーサク７"
		, "バーサク８"
		, "バーサク９"
	};
	public static readonly List<string> STR_GAMEMODE = new List<string>(){
		"通常モード"
		, "専用モード"
	};
	/// <summary>
	/// The label text differs from the ENUM_TRANSFERS member names, so the labels are reached by
	/// index, not by ToString().
	/// </summary>
	public static readonly List<string> STR_TRANSFERS = new List<string>(){
		"引継無し(新生軍)"
		, "通常引継(遺産相続)"
	};
	/// <summary>
	/// ENUM_RESULT starts at skip勝利 = −3, so a result value r reads its label at STR_RESULT[r + 3].
	/// For example, 戦闘中 is 0 and sits at index 3.
	/// </summary>
	public static readonly List<string> STR_RESULT = new List<string>(){
		 "skip勝利"
		 , "勝利<優勢>"
		 , "完勝<全滅>"
		 , "戦闘中"
		 , "完敗<全滅>"
		 , "惜敗<劣勢>"
		 , "撤退"
	};
	/// <summary>
	/// Six labels in ENUM_FINALREWARDLIST order, matching GAMEDATA_FINALREWARDLIST.
	/// </summary>
	public static readonly List<string> STR_FINALREWARDLIST = new List<string>(){
		 "食料"
		, "魔力"
		, "資材"
		, "資金"
		, "戦果ダメージ累計"
		, "被害ダメージ累計"
	};
	/// <summary>
	/// The range is 0..5, starting at Normal (2); the second difficulty runs 0..9 and starts at its
	/// first member.
	/// </summary>
	public static readonly int MIN_DIFFICULTY = (int)ENUM_DIFFICULTY.VeryEasy;
	public static readonly int INIT_DIFFICULTY = (int)ENUM_DIFFICULTY.Normal;
	public static readonly int MAX_DIFFICULTY = (STR_DIFFICULTY.Count - 1);
	public static readonly int MIN_DIFFICULTY2 = (int)ENUM_DIFFICULTY2.バーサク零;
    public static readonly int INIT_DIFFICULTY2 = (int)ENUM_DIFFICULTY2.バーサク零;
    public static readonly int MAX_DIFFICULTY2 = (STR_DIFFICULTY2.Count - 1);
	public static readonly int MIN_GAMEMODE = (int)ENUM_GAMEMODE.通常モード;
	public static readonly int MAX_GAMEMODE = (STR_GAMEMODE.Count - 1);
	public static readonly int MIN_TRANSFERS = (int)ENUM_TRANSFERS.引継無し;
	public static readonly int MAX_TRANSFERS = (STR_GAMEMODE.Count - 1);
	public static readonly int MIN_TURN = 0;
	public static readonly int MAX_TURN = 999;
	public static readonly int MIN_MISSIONS = 0;
	public static readonly int MAX_MISSIONS = 999;
	public static readonly int MIN_CHAPTER = 0;
	/// <summary>
	/// FORCEDATA_RESULTINFO (10) minus one gives 9. That field is declared above, so the value is
	/// set before this line runs.
	/// </summary>
	public static readonly int MAX_CHAPTER = (FORCEDATA_RESULTINFO - 1);
	public static readonly int MIN_STAGE = -1;
	public static readonly int MAX_STAGE = 99999;
	public static readonly int MIN_ADVANCE = 0;
	public static readonly int MAX_ADVANCE = 999999999;
	/// <summary>
	/// ENUM_SCREENMODE spans ホーム = 0 to 設定 = 9.
	/// </summary>
	public static readonly int MIN_SCREENMODE = (int)ENUM_SCREENMODE.ホーム;
	public static readonly int MAX_SCREENMODE = (int)ENUM_SCREENMODE.設定;
	public static readonly int MIN_MISSIONCLEAR = 0;
	public static readonly int MAX_MISSIONCLEAR = 99;
	public static readonly int MIN_LAW = 0;
	public static readonly int MAX_LAW = 999;
	public static readonly int MIN_CHAOS = 0;
	public static readonly int MAX_CHAOS = 999;
	public static readonly int MIN_RUIN = 0;
	public static readonly int MAX_RUIN = 999;
	public static readonly int MIN_MOVED = 0;
	public static readonly int MAX_MOVED = 99;
	/// <summary>
	/// ENUM_ROUTE spans 共通 = 0 to ニュートラル = 6.
	/// </summary>
	public static readonly int MIN_ROUTE = (int)ENUM_ROUTE.共通;
	public static readonly int MAX_ROUTE = (int)ENUM_ROUTE.ニュートラル;
	public static readonly int MIN_CLEAR = 0;
	public static readonly int MAX_CLEAR = 999;
	public static readonly int MIN_GAMEOVER = 0;
	public static readonly int MAX_GAMEOVER = 999;
	/// <summary>
	/// This range is −3..3 from ENUM_RESULT's explicit start. MIN_ and MAX_BATTLEDATACONTROL_RESULT
	/// copy it at initialization.
	/// </summary>
	public static readonly int MIN_RESULT = (int)ENUM_RESULT.skip勝利;
	public static readonly int MAX_RESULT = (int)ENUM_RESULT.撤退;
	public static readonly int MIN_BATTLEROUND = 0;
	public static readonly int MAX_BATTLEROUND = 10;
	public static readonly int MIN_FINALREWARDLIST = 0;
	public static readonly int MAX_FINALREWARDLIST = 9999999;
	/// <summary>
	/// The battle count starts at 1, not 0.
	/// </summary>
	public static readonly int MIN_COUNTBATTLE = 1;
	public static readonly int MAX_COUNTBATTLE = 9999;
	public static readonly int GAMEDATA_BONUS = 4;
	public static readonly int GAMEDATA_STARTTIME = 2;
	public static readonly int GAMEDATA_BGM = 4;
	public static readonly int GAMEDATA_MESSAGE = 20;
	public static readonly int GAMEDATA_SCRIPTS = 200;
	public static readonly int GAMEDATA_FINALVIEWLIST = 10;
	public static readonly int GAMEDATA_FINALREWARDLIST = 6;
	public static readonly int GAMEDATA_MISSIONBATTLEDATAS = 4;
	public static readonly int MIN_PHASEDATA_BASIC = 0;
	public static readonly int MAX_PHASEDATA_BASIC = 99;
	public static readonly int MIN_PHASEDATA_ADD = 0;
	public static readonly int MAX_PHASEDATA_ADD = 99;
	public static readonly int MIN_PHASEDATA_NOW = 0;
	public static readonly int MAX_PHASEDATA_NOW = 99;

	/// <summary>
	/// Four labels in ENUM_MISSIONDATASET_CATEGORY order, so the category range is 0..3.
	/// </summary>
	public static readonly List<string> STR_MISSIONDATASET_CATEGORY = new List<string>(){
		"ダンジョン"
		, "バトルイベント"
		,"Ｈイベント"
		, "会話イベント"
	};
	public static readonly int MIN_MISSIONDATASET_CHAPTER = -2;
	public static readonly int MAX_MISSIONDATASET_CHAPTER = 8;
	public static readonly int MIN_MISSIONDATASET_TYPE = -1;
	public static readonly int MAX_MISSIONDATASET_TYPE = 99;
	public static readonly int MIN_MISSIONDATASET_CATEGORY = 0;
	public static readonly int MAX_MISSIONDATASET_CATEGORY = (STR_MISSIONDATASET_CATEGORY.Count - 1);
	public static readonly int MIN_MISSIONDATASET_DIFF = 1;
	public static readonly int MAX_MISSIONDATASET_DIFF = 9;
	/// <summary>
	/// The lower bound is 特殊条件 = −1. The upper bound is tied to MAX_MISSIONDATASET_CHAPTER, so
	/// raising the chapter ceiling raises this too.
	/// </summary>
	public static readonly int MIN_MISSIONDATASET_LIMIT = (int)ENUM_MISSIONDATASET_LIMIT.特殊条件;
	public static readonly int MAX_MISSIONDATASET_LIMIT = MAX_MISSIONDATASET_CHAPTER;
	public static readonly int MIN_MISSIONDATASET_MOVED = 0;
	public static readonly int MAX_MISSIONDATASET_MOVED = 9;
	public static readonly int MIN_MISSIONDATASET_COSTTURN = 0;
	public static readonly int MAX_MISSIONDATASET_COSTTURN = 99;
	public static readonly int MIN_MISSIONDATASET_PROVISION = 0;
	public static readonly int MAX_MISSIONDATASET_PROVISION = 999;
	public static readonly int MIN_MISSIONDATASET_GOAL = 0;
	public static readonly int MAX_MISSIONDATASET_GOAL = 999;
	public static readonly int MIN_MISSIONDATASET_ATTACKS = 0;
	public static readonly int MAX_MISSIONDATASET_ATTACKS = 999;
	public static readonly int MISSIONDATASET_CHARACTER = 2;

	public static readonly int MIN_REWARDDATA_RESOURCE = 0;
	public static readonly int MAX_REWARDDATA_RESOURCE = 99999;
	public static readonly int REWARDDATA_RESOURCE = 6;
	public static readonly int REWARDDATA_SPECIAL = 6;
	public static readonly int MIN_BATTLEDATACONTROL_RESULT = DataSetDef.MIN_RESULT;
	public static readonly int MAX_BATTLEDATACONTROL_RESULT = DataSetDef.MAX_RESULT;
	/// <summary>
	/// ENUM_BATTLE_SIDE_ATTDEF gives 0..1 here; its 無し = −1 falls outside the range.
	/// </summary>
	public static readonly int MIN_BATTLEDATACONTROL_ATTACKER = (int)ENUM_BATTLE_SIDE_ATTDEF.攻撃側;
	public static readonly int MAX_BATTLEDATACONTROL_ATTACKER = (int)ENUM_BATTLE_SIDE_ATTDEF.防御側;
	/// <summary>
	/// ENEMY, ASSISTPLAYER and ASSISTENEMY chain back to PLAYER, so all four are 3 and change
	/// together. ASSISTDATACONTROL_PLAYER is a separate 3.
	/// </summary>
	public static readonly int BATTLEDATACONTROL_PLAYER = 3;
	public static readonly int BATTLEDATACONTROL_ENEMY = BATTLEDATACONTROL_PLAYER;
	public static readonly int BATTLEDATACONTROL_ASSISTPLAYER = BATTLEDATACONTROL_PLAYER;
	public static readonly int BATTLEDATACONTROL_ASSISTENEMY = BATTLEDATACONTROL_ASSISTPLAYER;
	public static readonly int ASSISTDATACONTROL_PLAYER = 3;
    public static readonly int ASSISTDATACONTROL_ENEMY = ASSISTDATACONTROL_PLAYER;
    /// <summary>
    /// Three labels in ENUM_TITLEDATASET_POS order, so the range is 0..2.
    /// </summary>
    public static readonly List<string> STR_TITLEDATASET_POS = new List<string>(){
		"両方可"
		, "接頭のみ"
		, "接尾のみ"
	};
    public static readonly int MIN_TITLEDATASET_RANK = 0;
	public static readonly int MAX_TITLEDATASET_RANK = 99;
	public static readonly int MIN_TITLEDATASET_POS = (int)ENUM_TITLEDATASET_POS.両方可;
	public static readonly int MAX_TITLEDATASET_POS = (STR_TITLEDATASET_POS.Count - 1);
	public static readonly int TITLEDATASET_MEDAL = 3;
    public static readonly int TITLEDATASET_STATUS = 4;
    /// <summary>
    /// Script event types and sides each span enum values 0..2.
    /// </summary>
    public static readonly int MIN_SCRIPTEVENTDATASET_TYPE = (int)ENUM_SCRIPTEVENTDATASET_TYPE.戦闘開始時;
	public static readonly int MAX_SCRIPTEVENTDATASET_TYPE = (int)ENUM_SCRIPTEVENTDATASET_TYPE.敗北時;
	public static readonly int MIN_SCRIPTEVENTDATASET_SIDE = (int)ENUM_SCRIPTEVENTDATASET_SIDE.自軍側;
	public static readonly int MAX_SCRIPTEVENTDATASET_SIDE = (int)ENUM_SCRIPTEVENTDATASET_SIDE.指定無し;
    /// <summary>
    /// Here "none" is 0 and the range starts at 1, unlike the −1 convention used elsewhere in this
    /// class.
    /// </summary>
    public static readonly int NON_MEDALDATA_CATEGORY = 0;
    public static readonly int MIN_MEDALDATA_CATEGORY = 1;
    public static readonly int MAX_MEDALDATA_CATEGORY = 999;
    /// <summary>
    /// ENUM_PASSIVEDATASET_TYPE runs 単体 = 0 to 支援 = 6 and then jumps to 一般 = 10, so 7–9 pass these
    /// bounds without a named member.
    /// </summary>
    public static readonly int MIN_PASSIVEDATASET_TYPE = (int)ENUM_PASSIVEDATASET_TYPE.単体;
	public static readonly int MAX_PASSIVEDATASET_TYPE = (int)ENUM_PASSIVEDATASET_TYPE.一般;
	public static readonly int MIN_PASSIVEDATASET_LIMIT = -999;
	public static readonly int INIT_PASSIVEDATASET_LIMIT = 0;
	public static readonly int MAX_PASSIVEDATASET_LIMIT = 999;
    public static readonly int UNITLOCALIZATIONSET_ATTACK = 3;
	public static readonly int UNITLOCALIZATIONSET_SCRIPT = 5;
	public static readonly int UNITLOCALIZATIONSET_WINCOMM = 3;
	public static readonly int UNITLOCALIZATIONSET_ENTRYCOMM = 3;
    public static readonly int INIT_ENCMAG = 1;
	public static readonly int ITEM_DROP_COUNT = 13;
	public static readonly int ITEM_RARE_COUNT = 14;
	/// <summary>
	/// DROP14 refers to the list ExtraConstants holds, not a copy, so both names reach one object;
	/// the aliases at REM_CRUSHMONEY_RATE do the same.
	/// </summary>
	public static readonly List<int> DROP14 = ExtraConstants.DROP14;

	/// <summary>
	/// Eight labels in ENUM_MISSION_RANK order. Index 0 is "S" here but "G" in
	/// STR_MISSIONINFO_SCORE and STR_UNITDATASET_RANK, so indexes from the two orders are not
	/// interchangeable.
	/// </summary>
	public static readonly List<string> STR_MISSION_RANK = new List<string>(){
		"S"
		, "A"
		, "B"
		, "C"
		, "D"
		, "E"
		, "F"
		, "G"
	};
	/// <summary>
	/// Index 0 is null. String concatenation with + treats it as empty, so appending this entry
	/// adds nothing, but calling a method on it throws NullReferenceException.
	/// </summary>
	public static readonly List<string> STR_MISSION_RANKPLUS = new List<string>(){
		null
		, "+"
	};
	/// <summary>
	/// REM_BORDER, REM_POINT, REM_STONE, REM_SCORERATE and REM_ETC each have eight entries in
	/// STR_MISSION_RANK order. For example, Ｃ評価 is index 3 and reads −3, 8, 4 and 200 from the
	/// numeric lists.
	/// </summary>
	public static readonly List<int> REM_BORDER = new List<int>(){
		0
		, -1
		, -2
		, -3
		, -4
		, -6
		, -8
		, -10
	};
	public static readonly List<int> REM_POINT = new List<int>(){
		48
		, 32
		, 16
		, 8
		, 4
		, 3
		, 2
		, 1
	};
	public static readonly List<int> REM_STONE = new List<int>(){
		10
		, 8
		, 6
		, 4
		, 3
		, 2
		, 1
		, 0
    };
    /// <summary>
    /// Only five entries, unlike the eight-entry REM_ lists around it, so it cannot be indexed by
    /// the whole ENUM_MISSION_RANK range.
    /// </summary>
    public static readonly List<int> REM_GET_MATERIAL = new List<int>() {
        0
        , 2
        , 4
        , 6
        , 10
    };
    public static readonly List<int> REM_SCORERATE = new List<int>(){
        1000
        , 600
        , 400
        , 200
        , 100
        , 50
        , 20
        , 0
    };
	public static readonly List<int> REM_CRUSHMONEY_RATE = ExtraConstants.REM_CRUSHMONEY_RATE;
	public static readonly List<int> REM_FOODSTUFF_RATE = ExtraConstants.REM_FOODSTUFF_RATE;
	public static readonly int LIMIT_FOODSTUFF_RATE = ExtraConstants.LIMIT_FOODSTUFF_RATE;
	public static readonly int LIMIT_FOODSTUFF_RATE2 = ExtraConstants.LIMIT_FOODSTUFF_RATE2;
	/// <summary>
	/// Eight entries: the first seven are the same string and the last differs.
	/// </summary>
	public static readonly List<string> REM_ETC = new List<string>(){
		"地獄のエリクサー"
		, "地獄のエリクサー"
		, "地獄のエリクサー"
		, "地獄のエリクサー"
		, "地獄のエリクサー"
		, "地獄のエリクサー"
		, "地獄のエリクサー"
		, "腰蓑"
	};
	public static readonly int MIN_MEDALLION_REWARD = 1;
	public static readonly int MAX_MEDALLION_REWARD = 3;
	public static readonly float MIN_MEDALLION_RATE = 0;
	public static readonly float MAX_MEDALLION_RATE = 6;
	/// <summary>
	/// Fourteen entries, the same as ITEM_RARE_COUNT: eight descending values down to 0, then six
	/// −1s.
	/// </summary>
	public static readonly List<int> REM_MEDALLION_LISTRATE = new List<int>(){
		 100 //G
		, 100//F
		, 80//E
		, 60//D
		, 30//C
		, 20//B
		, 10//A
		, 0//S

		, -1
		, -1
		, -1
		, -1
		, -1
		, -1
    };
    /// <summary>
    /// 総計 is 3, so adding 1 gives 4, one per member. Inserting a member before 総計 moves this count
    /// with it.
    /// </summary>
    public static readonly int DOMESTICFUNCTION_DOMINION_COUNT = (int)ENUM_DOMESTICFUNCTION_DOMINION_COUNT.総計 + 1;
    public static readonly string STR_BATTLECALC = "BattleCalc";
    /// <summary>
    /// Player slots are 0–2 and enemy slots 3–5, and positions run 0..2, the width of one side's
    /// range.
    /// </summary>
    public static readonly int MIN_BATTLECALC_BATTLEDIVISION_PLAYER = 0;
    public static readonly int MAX_BATTLECALC_BATTLEDIVISION_PLAYER = 2;
    public static readonly int MIN_BATTLECALC_BATTLEDIVISION_ENEMY = 3;
    public static readonly int MAX_BATTLECALC_BATTLEDIVISION_ENEMY = 5;
    public static readonly int MIN_BATTLECALC_BATTLEDIVISION_POSITION = 0;
    public static readonly int MAX_BATTLECALC_BATTLEDIVISION_POSITION = 2;
    public static readonly int BATTLECALC_BATTLESIDE = 2;
    /// <summary>
    /// BATTLECALC_BATTLEDIVISION_COUNT multiplies this by BATTLECALC_BATTLESIDE, giving 3 × 2 = 6.
    /// Both operands must stay above it; otherwise it would be computed from zeros at
    /// initialization.
    /// </summary>
    public static readonly int BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE = 3;
    public static readonly int BATTLECALC_BATTLEDIVISION_COUNT = BATTLECALC_BATTLEDIVISION_COUNT_ONESIDE * BATTLECALC_BATTLESIDE;	// プレイヤー、敵の最大師団数。
    public static readonly int MAX_CHECKTARGETSKILL = 10;
    /// <summary>
    /// Five labels matching ENUM_CHECKTARGET_DEF from 0; its 無し = −1 has no entry.
    /// </summary>
    public static readonly List<string> STR_CHECKTARGET_DEF = new List<string>(){
		"標的後逸"
		, "前進防御"
		, "防御布陣"
		, "麻痺攻撃"
		, "魅了攻撃"
	};
	/// <summary>
	/// Six ids matching the six non-negative members of ENUM_CHECKTARGET_DEF2.
	/// </summary>
	public static readonly List<string> STR_CHECKTARGET_DEF2 = new List<string>(){
		"J016"
		, "J015"
		, "L032"
		, "H104"
		, "H106"
		, "U032"
	};
    public static readonly List<string> STR_G001_005 = new List<string>(){
		"G001"
		, "G002"
		, "G003"
		, "G004"
		, "G005"
	};
    /// <summary>
    /// This holds the same seven ids as STR_CHECKDEFENCESKILLID but as a separate list, so an edit
    /// to one is not seen through the other.
    /// </summary>
    public static readonly List<string> STR_J001_007 = new List<string>(){
		"J001"
		, "J002"
		, "J003"
		, "J004"
		, "J005"
		, "J006"
		, "J007"
	};
    /// <summary>
    /// This list and STR_CHECKATTACKSKILLID run parallel, nine entries each, in
    /// ENUM_CHECKATTACKSKILL order. A name at index i has its id at the same i; for example 貫通攻撃 is
    /// 4 and "I001".
    /// </summary>
    public static readonly List<string> STR_CHECKATTACKSKILL = new List<string>(){
		"側面攻撃"
		, "遠隔攻撃"
		, "遠隔反撃"
		, "次元斬撃"
		, "貫通攻撃"
		, "扇形攻撃"
		, "十字攻撃"
		, "全域攻撃"
		, "軍団攻撃"
	};
    public static readonly List<string> STR_CHECKATTACKSKILLID = new List<string>(){
		"I010"
		, "I011"
		, "I012"
		, "I016"
		, "I001"
		, "I002"
		, "I003"
		, "I004"
		, "I005"
	};
    /// <summary>
    /// This list and STR_CHECKDEFENCESKILLID run parallel, seven entries each, in
    /// ENUM_CHECKDEFENCESKILL order.
    /// </summary>
    public static readonly List<string> STR_CHECKDEFENCESKILL = new List<string>(){
		"側面無効"
		, "遠隔無効"
		, "貫通無効"
		, "扇形無効"
		, "十字無効"
		, "全域無効"
		, "範囲無効"
	};
    public static readonly List<string> STR_CHECKDEFENCESKILLID = new List<string>(){
		"J001"
		, "J002"
		, "J003"
		, "J004"
		, "J005"
		, "J006"
		, "J007"
	};
    /// <summary>
    /// Four labels in ENUM_STATUS order.
    /// </summary>
    public static readonly List<string> STR_STATUS = new List<string>(){
		"攻撃"
		, "防御"
		, "速度"
		, "知力"
	};
    /// <summary>
    /// A record of a skill id, timing and type, set by the constructor. Its fields are public and
    /// writable, and the instances in CHANGE_SKILLTYPE are shared by every reader.
    /// </summary>
    public class ChangeSkillType {
        public string id;
        public SkillConfig.SkillBase.SkillTiming timing;
        public SkillConfig.SkillBase.SkillType type;
        public ChangeSkillType(string i, SkillConfig.SkillBase.SkillTiming tm, SkillConfig.SkillBase.SkillType tp){
			id = i;
			timing = tm;
			type = tp;
		}
	}
    /// <summary>
    /// Both entries carry "F009", so the id alone does not pick one; they differ in timing and in
    /// type.
    /// </summary>
    public static readonly List<ChangeSkillType> CHANGE_SKILLTYPE = new List<ChangeSkillType>(){
		 new ChangeSkillType("F009", SkillConfig.SkillBase.SkillTiming.ラウンド, SkillConfig.SkillBase.SkillType.Passive0)
		, new ChangeSkillType("F009", SkillConfig.SkillBase.SkillTiming.継続, SkillConfig.SkillBase.SkillType.Passive2)
	};
    /// <summary>
    /// From here on, each work value has a MIN_/MAX_ pair; most start at 0, and a MAX of 1 leaves
    /// only 0 or 1.
    /// </summary>
    public static readonly int MIN_BATTLESKILLWORK_A = 0;
	public static readonly int MAX_BATTLESKILLWORK_A = 100;
	public static readonly int MIN_BATTLESKILLWORK_B = 0;
	 public static readonly int MAX_BATTLESKILLWORK_B = 100;
    public static readonly int MIN_BATTLESKILLWORK_C = 0;
    public static readonly int MAX_BATTLESKILLWORK_C = 100;
    public static readonly int MIN_BATTLESKILLWORK_D = 0;
    public static readonly int MAX_BATTLESKILLWORK_D = 999;
    public static readonly int MIN_BATTLESKILLWORK_D003 = 0;
    public static readonly int MAX_BATTLESKILLWORK_D003 = 100;
	public static readonly int MIN_BATTLESKILLWORK_D004 = 0;
    public static readonly int MAX_BATTLESKILLWORK_D004 = 600;
    public static readonly int MIN_BATTLESKILLWORK_E = 0;
    public static readonly int MAX_BATTLESKILLWORK_E = 100;
    public static readonly int MIN_BATTLESKILLWORK_F = 0;
    public static readonly int MAX_BATTLESKILLWORK_F = 100;
    public static readonly int MIN_BATTLESKILLWORK_G = 0;
    public static readonly int MAX_BATTLESKILLWORK_G = 1;
    public static readonly int MIN_BATTLESKILLWORK_H = 0;
    public static readonly int MAX_BATTLESKILLWORK_H = 999;
    public static readonly int MIN_BATTLESKILLWORK_H001 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H001 = 8;
    public static readonly int MIN_BATTLESKILLWORK_H003 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H003 = 50;
    public static readonly int MIN_BATTLESKILLWORK_H004 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H004 = 2;
    public static readonly int MIN_BATTLESKILLWORK_H005 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H005 = 1;
    public static readonly int MIN_BATTLESKILLWORK_H006 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H006 = 2;
    public static readonly int MIN_BATTLESKILLWORK_H007 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H007 = 1;
    public static readonly int MIN_BATTLESKILLWORK_H008 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H008 = 1;
    public static readonly int MIN_BATTLESKILLWORK_H013 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H013 = 100;
    public static readonly int COUNT_BATTLESKILLWORK_H014 = 2;
    /// <summary>
    /// RATE_BATTLESKILLWORK_H114 (450) and RAND_BATTLESKILLWORK_H114 (45) differ by a factor of
    /// ten, as do 850 and 85 for H115. They are separate fields, so changing one does not update
    /// the other.
    /// </summary>
    public static readonly int RATE_BATTLESKILLWORK_H114 = 450;
    public static readonly int MIN_BATTLESKILLWORK_H015 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H015 = 100;
    public static readonly int COUNT_BATTLESKILLWORK_H015 = 2;
	public static readonly int RATE_BATTLESKILLWORK_H115 = 850;
    public static readonly int MIN_BATTLESKILLWORK_H050 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H050 = 1;
    public static readonly int MIN_BATTLESKILLWORK_H051 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H051 = 1;
    public static readonly int MIN_BATTLESKILLWORK_H052 = 0;
    public static readonly int MAX_BATTLESKILLWORK_H052 = 100;
    public static readonly int MIN_BATTLESKILLWORK_I = 0;
    public static readonly int MAX_BATTLESKILLWORK_I = 1;
    public static readonly int MIN_BATTLESKILLWORK_I005 = 0;
    public static readonly int MAX_BATTLESKILLWORK_I005 = 3;
    public static readonly int MIN_BATTLESKILLWORK_I010 = 0;
    public static readonly int MAX_BATTLESKILLWORK_I010 = 999;
    public static readonly int MIN_BATTLESKILLWORK_I011 = 0;
    public static readonly int MAX_BATTLESKILLWORK_I011 = 1;
    public static readonly int MIN_BATTLESKILLWORK_I012 = 0;
    public static readonly int MAX_BATTLESKILLWORK_I012 = 1;
    public static readonly int MIN_BATTLESKILLWORK_I013 = 0;
    public static readonly int MAX_BATTLESKILLWORK_I013 = 999;
    public static readonly int MIN_BATTLESKILLWORK_I014 = 0;
    public static readonly int MAX_BATTLESKILLWORK_I014 = 999;
	public static readonly int MIN_BATTLESKILLWORK_I015 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I015 = 99;
	public static readonly int MIN_BATTLESKILLWORK_I016 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I016 = 75;
	public static readonly int MIN_BATTLESKILLWORK_I017 = 0;
    public static readonly int MAX_BATTLESKILLWORK_I017 = 999;
    public static readonly int MIN_BATTLESKILLWORK_I018 = 0;
    public static readonly int MAX_BATTLESKILLWORK_I018 = 75;
    public static readonly int MIN_BATTLESKILLWORK_I019 = 0;
    public static readonly int MAX_BATTLESKILLWORK_I019 = 999;
	public static readonly int MIN_BATTLESKILLWORK_I020 = 0;
    public static readonly int MAX_BATTLESKILLWORK_I020 = 999;
	public static readonly int MIN_BATTLESKILLWORK_I021 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I021 = 90;
	public static readonly int MIN_BATTLESKILLWORK_I022 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I022 = 6;
	public static readonly int MIN_BATTLESKILLWORK_I023 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I023 = 999;
	public static readonly int MIN_BATTLESKILLWORK_I024 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I024 = 1;
	public static readonly int MIN_BATTLESKILLWORK_I025 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I025 = 100;
	public static readonly int MIN_BATTLESKILLWORK_I026 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I026 = 1;
	public static readonly int MIN_BATTLESKILLWORK_I027 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I027 = 1;
	public static readonly int MIN_BATTLESKILLWORK_I028 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I028 = 999;
	public static readonly int MIN_BATTLESKILLWORK_I029 = 0;
	public static readonly int MAX_BATTLESKILLWORK_I029 = 999;
	public static readonly int MIN_BATTLESKILLWORK_J = 0;
	public static readonly int MAX_BATTLESKILLWORK_J = 1;
	public static readonly int MIN_BATTLESKILLWORK_J010 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J010 = 100;
	public static readonly int MIN_BATTLESKILLWORK_J011 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J011 = 999;
	public static readonly int MIN_BATTLESKILLWORK_J012 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J012 = 75;
	public static readonly int MIN_BATTLESKILLWORK_J013 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J013 = 999;
	public static readonly int MIN_BATTLESKILLWORK_J014 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J014 = 1;
	public static readonly int MIN_BATTLESKILLWORK_J015 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J015 = 1;
	public static readonly int MIN_BATTLESKILLWORK_J016 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J016 = 1;
	public static readonly int MIN_BATTLESKILLWORK_J017 = 0;
    /// <summary>
    /// The maxima for J017 and J034 are copied from ExtraConstants when this class initializes.
    /// </summary>
    public static readonly int MAX_BATTLESKILLWORK_J017 = ExtraConstants.MAX_BATTLESKILLWORK_J017;
    public static readonly int MIN_BATTLESKILLWORK_J019 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J019 = 80;
	public static readonly int MIN_BATTLESKILLWORK_J020 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J020 = 999;
	public static readonly int MIN_BATTLESKILLWORK_J021 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J021 = 100;
	public static readonly int MIN_BATTLESKILLWORK_J022 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J022 = 90;
	public static readonly int MIN_BATTLESKILLWORK_J023 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J023 = 1;
	public static readonly int MIN_BATTLESKILLWORK_J024 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J024 = 1;

	public static readonly int MIN_BATTLESKILLWORK_J025 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J025 = 999;
	public static readonly int MIN_BATTLESKILLWORK_J026 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J026 = 999;
	public static readonly int MIN_BATTLESKILLWORK_J027 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J027 = 100;
	public static readonly int MIN_BATTLESKILLWORK_J028 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J028 = 100;
	public static readonly int MIN_BATTLESKILLWORK_J029 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J029 = 50;
	public static readonly int MIN_BATTLESKILLWORK_J030 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J030 = 1;
	public static readonly int MIN_BATTLESKILLWORK_J031 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J031 = 1;
	public static readonly int MIN_BATTLESKILLWORK_J032 = 0;
	public static readonly int MAX_BATTLESKILLWORK_J032 = 999;
	public static readonly int MIN_BATTLESKILLWORK_J034 = 0;
    public static readonly int MAX_BATTLESKILLWORK_J034 = ExtraConstants.MAX_BATTLESKILLWORK_J034;
    public static readonly int MIN_BATTLESKILLWORK_K = 0;
	public static readonly int MAX_BATTLESKILLWORK_K = 99;
	public static readonly int MIN_BATTLESKILLWORK_L = 0;
	public static readonly int MAX_BATTLESKILLWORK_L = 999;
	public static readonly int MIN_BATTLESKILLWORK_M = 0;
	public static readonly int MAX_BATTLESKILLWORK_M = 999;
	public static readonly int MIN_BATTLESKILLWORK_M046 = 0;
	public static readonly int MAX_BATTLESKILLWORK_M046 = 100;
	public static readonly int MAX_BATTLESKILLWORK_M052 = 6;
	public static readonly int MIN_BATTLESKILLWORK_N = 0;
	public static readonly int MAX_BATTLESKILLWORK_N = 999;
	public static readonly int MIN_BATTLESKILLWORK_O001 = 0;
	public static readonly int MAX_BATTLESKILLWORK_O001 = 500;
	public static readonly int MIN_BATTLESKILLWORK_O002 = 0;
	public static readonly int MAX_BATTLESKILLWORK_O002 = 500;
	public static readonly int MIN_BATTLESKILLWORK_O003 = 0;
	public static readonly int MAX_BATTLESKILLWORK_O003 = 100;
	public static readonly int MIN_BATTLESKILLWORK_O004 = 0;
	public static readonly int MAX_BATTLESKILLWORK_O004 = 100;
	public static readonly int MIN_BATTLESKILLWORK_P = 0;
	public static readonly int MAX_BATTLESKILLWORK_P = 9;
	public static readonly int MIN_BATTLESKILLWORK_P010 = 0;
	public static readonly int MAX_BATTLESKILLWORK_P010 = 1;
	public static readonly int MIN_BATTLESKILLWORK_Q = 0;
	public static readonly int MAX_BATTLESKILLWORK_Q = 100;
	public static readonly int MIN_BATTLESKILLWORK_R001 = 0;
	public static readonly int MAX_BATTLESKILLWORK_R001 = 1;
	public static readonly int MIN_BATTLESKILLWORK_R002 = 0;
	public static readonly int MAX_BATTLESKILLWORK_R002 = 1;
	public static readonly int MIN_BATTLESKILLWORK_R003 = 0;
	public static readonly int MAX_BATTLESKILLWORK_R003 = 999;
	public static readonly int MIN_BATTLESKILLWORK_R004 = 0;
	public static readonly int COUNT_BATTLESKILLWORK_R004 = 14;
	public static readonly int MIN_BATTLESKILLWORK_R005 = 0;
	public static readonly int MAX_BATTLESKILLWORK_R005 = 75;
	public static readonly int MIN_BATTLESKILLWORK_R006 = 0;
	public static readonly int MAX_BATTLESKILLWORK_R006 = 1;
	/// <summary>
	/// The only signed work range in the block: −999..999, starting at 0.
	/// </summary>
	public static readonly int MIN_BATTLESKILLWORK_S = -999;
	public static readonly int INIT_BATTLESKILLWORK_S = 0;
	public static readonly int MAX_BATTLESKILLWORK_S = 999;
	public static readonly int MIN_BATTLESKILLWORK_T = 0;
	public static readonly int MAX_BATTLESKILLWORK_T = 999;
	public static readonly int MIN_BATTLESKILLWORK_X = 0;
	/// <summary>
	/// Reuses MAX_RESOURCEDATA_ADD (9,999,999), which is declared far above, so it is already set.
	/// </summary>
	public static readonly int MAX_BATTLESKILLWORK_X = MAX_RESOURCEDATA_ADD;
    public static readonly int MIN_BATTLESKILLWORK_Y = 0;
	public static readonly int MAX_BATTLESKILLWORK_Y = 999;
    public static readonly int MIN_BATTLESKILLWORK_Z = 0;
    public static readonly int MAX_BATTLESKILLWORK_Z = 999;
    public static readonly int MIN_BATTLESKILLWORK_Z038 = 0;
	public static readonly int MAX_BATTLESKILLWORK_Z038 = 1;
	public static readonly int MIN_BATTLESKILLWORK_Z039 = 0;
	public static readonly int MAX_BATTLESKILLWORK_Z039 = 1;
	public static readonly int MIN_BATTLESKILLWORK_Z044 = 0;
	public static readonly int MAX_BATTLESKILLWORK_Z044 = 1;
	public static readonly int MIN_BATTLESKILLWORK_Z045 = 0;
    public static readonly int MAX_BATTLESKILLWORK_Z045 = 1;
    public static readonly int MIN_BATTLESKILLWORK_Z046 = 0;
    public static readonly int MAX_BATTLESKILLWORK_Z046 = 1;
    public static readonly int MIN_BATTLESKILLWORK_Z047 = 0;
    public static readonly int MAX_BATTLESKILLWORK_Z047 = 1;
    public static readonly int MIN_BATTLESKILLWORK_Z048 = 0;
    public static readonly int MAX_BATTLESKILLWORK_Z048 = 1;
    /// <summary>
    /// This is a single total range of 0..25, separate from the per-id Z ranges above it.
    /// </summary>
    public static readonly int MIN_BATTLESKILLWORK_Z_TOTAL = 0;
    public static readonly int MAX_BATTLESKILLWORK_Z_TOTAL = 25;
    public static readonly int MIN_BATTLESKILLWORK_TCS000 = 0;
    public static readonly int MAX_BATTLESKILLWORK_TCS000 = 999;
    public static readonly int MIN_BATTLESKILLWORK_TCS010 = 0;
    public static readonly int MAX_BATTLESKILLWORK_TCS010 = 999;
	public static readonly int MIN_BATTLESKILLWORK_TCS020 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS020 = 99;
	public static readonly int MIN_BATTLESKILLWORK_TCS050 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS050 = 500;
	public static readonly int MIN_BATTLESKILLWORK_TCS060 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS060 = 50;
	public static readonly int MIN_BATTLESKILLWORK_TCS061 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS061 = 2;
	public static readonly int MIN_BATTLESKILLWORK_TCS062 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS062 = 1;
	public static readonly int MIN_BATTLESKILLWORK_TCS063 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS063 = 2;
	public static readonly int MIN_BATTLESKILLWORK_TCS064 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS064 = 1;
	public static readonly int MIN_BATTLESKILLWORK_TCS065 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS065 = 1;
	public static readonly int MIN_BATTLESKILLWORK_TCS066 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS066 = 1;
	public static readonly int MIN_BATTLESKILLWORK_TCS070 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS070 = 999;
	public static readonly int MIN_BATTLESKILLWORK_TCS080 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS080 = 999;
	public static readonly int MIN_BATTLESKILLWORK_TCS090 = 0;
	public static readonly int MAX_BATTLESKILLWORK_TCS090 = 100;
	public static readonly int MIN_BATTLESKILLWORK_TCS100 = 0;
    public static readonly int MAX_BATTLESKILLWORK_TCS100 = 100;
    public static readonly int RAND_BATTLESKILLWORK_H114 = 45;
	public static readonly int DAMAGE_BATTLESKILLWORK_H114 = 10;
	public static readonly int RAND_BATTLESKILLWORK_H115 = 85;
	/// <summary>
	/// A symmetric −30..30 range, unlike the 0-based ranges around it.
	/// </summary>
	public static readonly int MIN_BATTLESKILLWORK_H016 = -30;
	public static readonly int MAX_BATTLESKILLWORK_H016 = 30;
	public static readonly int SUB_H105 = 10;
	public static readonly int CHECK_BATTLESKILLWORK_CALCL03STATUS_MEMBER = 4;
    /// <summary>
    /// ENUM_ENABLETACTICSSKILL gives the range 0..1.
    /// </summary>
    public static readonly int MIN_BATTLESKILLWORK_ENABLETACTICSSKILL = (int)ENUM_ENABLETACTICSSKILL.未使用;
    public static readonly int MAX_BATTLESKILLWORK_ENABLETACTICSSKILL = (int)ENUM_ENABLETACTICSSKILL.使用中;
    public static readonly int INIT_COEFF_START = 1050;
	public static readonly int MIN_COEFF_START = 50;
	public static readonly int MAX_COEFF_START = 150;
	public static readonly int MIN_COEFF_RECOVERY = 100;
	public static readonly int MAX_COEFF_RECOVERY = 150;
	public static readonly int DAMAGE_LOYALTY = 10;
    /// <summary>
    /// These are doubles, so using them with the int constants promotes the expression to double,
    /// and storing the result in an int needs an explicit cast.
    /// </summary>
    public static readonly double NON_JOB_CORRECT = 1.0;
    public static readonly double MAX_JOB_CORRECT = 1.5;
    public static readonly int BATTLESKILLWORK_DIVTACTICSSTATUS = 5;
    public static readonly List<int> BONUS_BATTLESKILLWORK_Q001 = new List<int>() { 0, 9 };
    public static readonly string STR_SKILL_CRUSHFOOD = "F010";
    public static readonly int MAX_SKILL_L050 = 999;
    /// <summary>
    /// Two separate lists with the same content, so changing one does not affect the other.
    /// </summary>
    public static readonly List<int> SKILLDATA_H050 = new List<int>(){1000, 0 };
	public static readonly List<int> SKILLDATA_H051 = new List<int>(){1000, 0 };
	/// <summary>
	/// Parallel to STR_TAGAILMENTNAME, TagAilment and ENUM_TAGAILMENTNAME, thirteen entries each.
	/// An index i reads its id here and its name at the same i; for example index 2 is "H104" with
	/// 麻痺攻撃.
	/// </summary>
	public static readonly List<string> STR_TAGAILMENT = new List<string>(){
			"H101"
			, "H103" // 毒化
			, "H104" // 麻痺
			, "H105" // 呪
			, "H106" // 魅了
			, "H107" // 封印
			, "H108" // 解除
			, "H109" // 攻撃削減
			, "H110" // 防御削減
			, "H111" // 速度削減
			, "H112" // 知力削減
			, "H114" // 凍結
			, "H115" // 停止
	};
	public static readonly List<string> STR_TAGAILMENTNAME = new List<string>(){
			"愚者の嘘"
			, "毒化攻撃"
			, "麻痺攻撃"
			, "呪の一撃"
			, "魅了攻撃"
			, "封印攻撃"
			, "解除攻撃"
			, "攻撃削減"
			, "防御削減"
			, "速度削減"
			, "知力削減"
			, "凍結攻撃"
			, "停止攻撃"
	};
    /// <summary>
    /// The ailments as indexes into STR_TAGAILMENT.
    /// </summary>
    public enum TagAilment
    {
        /// <summary>
        /// Thirteen members, the same count as STR_TAGAILMENT. The member names differ from
        /// STR_TAGAILMENTNAME's text, so ToString() cannot serve as a TAGAILMENTNAME key.
        /// </summary>
        愚者の嘘状態, 毒化状態, 麻痺状態, 呪い状態, 魅了状態, 封印状態, 除去状態, 攻撃削減状態, 防御削減状態, 速度削減状態, 知力削減状態, 凍結状態, 停止状態
    }
    public enum DIVISION_TIMING
    {
        BEGINNING = 0, END
    }
    /// <summary>
    /// Maps each name to its id by pairing the two lists index by index; for example, key
    /// STR_TAGAILMENTNAME[11] yields "H114". It must stay below both lists because it reads them
    /// during initialization. A duplicate name would make the initializer throw, surfacing as
    /// TypeInitializationException on first use of DataSetDef. The field is not readonly.
    /// </summary>
    public static Dictionary<string, string> TAGAILMENTNAME = new Dictionary<string, string>() {
		{ STR_TAGAILMENTNAME[0], STR_TAGAILMENT[0] },
		{ STR_TAGAILMENTNAME[1], STR_TAGAILMENT[1] },
		{ STR_TAGAILMENTNAME[2], STR_TAGAILMENT[2] },
		{ STR_TAGAILMENTNAME[3], STR_TAGAILMENT[3] },
		{ STR_TAGAILMENTNAME[4], STR_TAGAILMENT[4] },
		{ STR_TAGAILMENTNAME[5], STR_TAGAILMENT[5] },
		{ STR_TAGAILMENTNAME[6], STR_TAGAILMENT[6] },
		{ STR_TAGAILMENTNAME[7], STR_TAGAILMENT[7] },
		{ STR_TAGAILMENTNAME[8], STR_TAGAILMENT[8] },
		{ STR_TAGAILMENTNAME[9], STR_TAGAILMENT[9] },
		{ STR_TAGAILMENTNAME[10], STR_TAGAILMENT[10] },
		{ STR_TAGAILMENTNAME[11], STR_TAGAILMENT[11] },
		{ STR_TAGAILMENTNAME[12], STR_TAGAILMENT[12] }
	};
    /// <summary>
    /// The same ids as STR_TAGAILMENT minus "H101", so every index is one lower: "H104" is 2 there
    /// and 1 here. ENUM_TAGAILMENT2NAME follows this shorter order.
    /// </summary>
    public static readonly List<string> STR_TAGAILMENT2 = new List<string>(){
			"H103" // 毒化
			, "H104" // 麻痺
			, "H105" // 呪
			, "H106" // 魅了
			, "H107" // 封印
			, "H108" // 解除
			, "H109" // 攻撃削減
			, "H110" // 防御削減
			, "H111" // 速度削減
			, "H112" // 知力削減
			, "H114" // 凍結
			, "H115" // 停止
	};
    public static readonly string STR_BGM1 = "td16_bgm14";
    public static readonly string STR_BGM2 = "td16_bgm52";
    public static readonly string STR_BGM1E = "td16_bgm11";
    public static readonly string STR_BGM2E = "td16_bgm11";
    public static readonly int BGM_LATTER_CHAPTER = 5;
    public static readonly List<string> STR_PRIORITY_BGM = new List<string>(){
		  "td16_song_OP"
		, "td16_song_OPoke"
		, "td16_song_ED"
		, "td16_song_EDoke"
		, "tn16_bgm50"
		, "tn16_bgm49"
		, "tn16_bgm46"
		, "tn16_bgm42"
		, "tn16_bgm28"
		, "tn16_bgm34"
		, "tn16_bgm15"
		, "tn16_bgm14"
    };
    /// <summary>
    /// Fourteen labels in ENUM_DOMINIONS_NAME order. That enum is separate from ENUM_DOMINION,
    /// whose numbering is −1, 0, 1 and 99.
    /// </summary>
    public static readonly List<string> STR_DOMINIONS_NAME = new List<string>(){
		"魔王軍"
		, "テレジア軍"
		, "ティアリース軍"
		, "アシワラ軍"
		, "バルドラス軍"
		, "ルガリア軍"
		, "冥界軍"
		, "終末の影"
		, "アーキアン"
		, "ニンフルサグ軍"
		, "ルガリア遠征軍"
		, "アンノウン"
		, "亡者群"
		, "予備"
    };
    /// <summary>
    /// Fifteen names; indexes 11 and 12 hold the same string, so IndexOf on that name returns 11.
    /// </summary>
    public static readonly List<string> STR_BATTLE_SOUNDS = new List<string>(){
		"ads02_human_sliding_01", // 走行（滑り）
		"ads18_magic_ready_01", // 魔法（準備）
		"bts02_decide01-low",// 捕獲 懲罰 感染
		"ads20_magic_holy_02",	// 魔法（至聖）
		"ads19_magic_explosion_01", // 魔法（爆発）
		"ads02_human_dash_01", 	// 走行（急行）
		"ads14_shield_guard_01", // 防御（上昇）
		"ads11_battlefield_shouts_03-low", // 吐血？ 雄叫び
		"ads16_beatdown_01", 	// 攻撃（殴打）
		"ads16_bomb_shot_01", 	// 射撃
		"ads06_book_page_01", 	// 情報（記載）
		"ads08_stamp_02", 		// ステータス 攻撃 防御 速度 力
		"ads08_stamp_02", 		// ステータス  　　　　　　 力
		"ads08_stamp_03", 		// ステータス 攻撃 魔法 加算終了
		"ads02_human_dashes_01", //走行（悠々たる疾走）
	};

	/// <summary>
	/// Party sizing: 20 divisions, 5 battle members and 10 division sets, with 0 as the lowest set
	/// and position.
	/// </summary>
	public static readonly int MIN_PARTYDATA_DIVSSET = 0;
	public static readonly int MIN_PARTYDATA_POSITION = 0;
	public static readonly int PARTYDATA_DIVISION = 20;
	public static readonly int PARTYDATA_BATTLEMEMBER = 5;
	public static readonly int PARTYDATA_DIVSSET = 10;

    #region メソッド static method
    /// <summary>
    /// Fills a new list with cnt copies of n. For a reference type every slot holds the same
    /// object, so a change through one entry shows in all of them. A cnt of 0 or less yields an
    /// empty list.
    /// </summary>
    public static List<T> SetInitialize<T>(int cnt, T n) {
        List<T> dat = new List<T>();
        for (int i = 0; i < cnt; i++){
			dat.Add(n);
		}
        return dat;
    }
    /// <summary>
    /// Calls T's parameterless constructor once per slot, so each entry is its own object; this
    /// suits entries that will be changed separately.
    /// </summary>
    public static List<T> SetInitialize<T>(int cnt) where T : new() {
        List<T> dat = new List<T>();
        for (int i = 0; i < cnt; i++){
			dat.Add(new T());
		}
        return dat;
    }
    /// <summary>
    /// Fills cnt slots with default(T): null for classes and zeroed values for structs.
    /// </summary>
    public static List<T> SetInitializeNull<T>(int cnt) where T : new() {
        List<T> dat = new List<T>();
        for (int i = 0; i < cnt; i++) {
            dat.Add(default(T));
        }
        return dat;
    }
    /// <summary>
    /// The array form of the shared-value overload. A negative cnt makes new T[cnt] throw
    /// OverflowException instead of returning an empty result.
    /// </summary>
    public static T[] SetInitializeArray<T>(int cnt, T n) {
        T[] dat = new T[cnt];
        for (int i = 0; i < cnt; i++) {
            dat[i] = n;
        }
        return dat;
    }
    /// <summary>
    /// Each array slot gets its own new T(), unlike the overload above.
    /// </summary>
    public static T[] SetInitializeArray<T>(int cnt) where T : new() {
        T[] dat = new T[cnt];
        for (int i = 0; i < cnt; i++){
			dat[i] = new T();
		}
        return dat;
    }
    /// <summary>
    /// A shallow copy: a new array of the same length holding the same element references. A null n
    /// throws NullReferenceException at n.Length.
    /// </summary>
    public static T[] ArrayCopy<T>(T[] n) {
        T[] m = new T[n.Length];
        for (int i = 0; i < n.Length; i++){
			m[i] = n[i];
		}
        return m;
    }
    /// <summary>
    /// A shallow copy into a new list, so adding or removing in one list does not affect the other,
    /// but reference elements are shared. A null dat throws in the foreach.
    /// </summary>
    public static List<T> ListCopy<T>(List<T> dat) {
        List<T> rst = new List<T>();
        foreach (T n in dat){
			rst.Add(n);	
		}
        return rst;
    }
    /// <summary>
    /// Same result as ArrayCopy; overload resolution picks this one over the List overload when an
    /// array is passed.
    /// </summary>
    public static T[] ListCopy<T>(T[] n) {
        T[] m = new T[n.Length];
        for (int i = 0; i < n.Length; i++) {
            m[i] = n[i];
        }
        return m;
    }
    /// <summary>
    /// Builds each element through Activator.CreateInstance(typeof(T), n), which needs a public
    /// constructor of T taking one argument that accepts the element; without one it throws
    /// MissingMethodException. How deep the copy goes is up to that constructor.
    /// </summary>
    public static List<T> ListClassCopy<T>(List<T> dat) where T : class {
		List<T> rst = new List<T>();
		foreach (var n in dat){
			rst.Add(Activator.CreateInstance(typeof(T), n) as T );	
		}
		return rst;
	}

	public static string CheckStr(string str){
		return str.Replace('=','＝').Replace('/', '／').Replace(';', '；').Replace(" ", "　");
	}

	// （s == num ? s : new List<int>{n}) ← nでcntの数に合わせる。
	public static List<T> SetList<T>(List<T> s, int cnt, T n) {
        List<T> act;
		// When s already has exactly cnt entries it is returned as is, the same object rather than
		// a copy. Otherwise a new list keeps s's first cnt entries and pads with n, so s = [1, 2],
		// cnt = 4, n = 0 gives [1, 2, 0, 0]. A longer s is cut to cnt, and a null s gives cnt
		// copies of n.
		if (s != null && (s.Count == cnt)) {
            act = s;
        }else{
            act = new List<T>();
			for (int i = 0; i < cnt; i++){
				if (s != null && i < s.Count){
					act.Add(s [i]);
				}else{
					act.Add(n);
				}
			}
		}
		return act;
	}
	public static List<T> SetList<T>(List<T> s, int cnt) where T : new() {
        List<T> act;
		// Same sizing rules as the overload above, but each padded slot gets its own new T()
		// instead of one shared value.
		if (s != null && (s.Count == cnt)){
            act = s;
        }else{
            act = new List<T>();
			for (int i = 0; i < cnt; i++){
				if (s != null && i < s.Count){
					act.Add(s [i]);
				}else{
					act.Add(new T());
				}
			}
		}
		return act;
	}

    /// <summary>
    /// Clamps s in place, reading compVal as (min, max) pairs, one per position within each group
    /// of packCount entries, repeated group after group. For example, s = [5, 150, −3, 20],
    /// packCount 2 and compVal {0, 100, 0, 10} give [5, 10, 0, 10]. If packCount is 0 or less, or
    /// compVal does not hold exactly packCount pairs, s comes back unchanged. The same list object
    /// is returned.
    /// </summary>
    public static List<int> CompListInt(List<int> s, int packCount, params int[] compVal) {
        if (packCount > 0 && packCount * 2 == compVal.Length) {
            var i = 0;
            while (i < s.Count) {
                var n = 0;
                var m = 0;
                while (n < packCount && (i + n) < s.Count) {
                    // Math.Min is applied over Math.Max, so a pair whose min exceeds its max
                    // always yields the max.
                    s[i + n] = Math.Min(compVal[m + 1], Math.Max(compVal[m], s[i + n]));
                    n++;
                    m += 2;
                }
                // Advancing by n rather than packCount lets a final short group end the loop as
                // soon as i + n reaches s.Count.
                i += n;
            }
        }
        return s;
    }

    /// <summary>
    /// Combines two lists element by element into a new list as long as the shorter one; null or
    /// empty input on either side gives an empty list. 代入 takes s2[i]; 加算, 減算 and 乗算 apply +, − and
    /// *; any other value reaches the integer division s1[i] / s2[i], so a zero in s2 throws
    /// DivideByZeroException. With 減算, [10, 20, 30] and [1, 2] give [9, 18].
    /// </summary>
    public static List<int> SetList2List(List<int> s1, List<int> s2, ENUM_SETPOWVAL sw) {
        var act = new List<int>();
        if (s1 != null && s1.Count > 0 && s2 != null && s2.Count > 0) {
            for (int i = 0; s1.Count > i; i++) {
                if (i >= s2.Count){
					break;
				}
                act.Add(sw == ENUM_SETPOWVAL.乗算 ? s1[i] * s2[i] :
                        (sw == ENUM_SETPOWVAL.減算 ? s1[i] - s2[i] :
                        (sw == ENUM_SETPOWVAL.加算 ? s1[i] + s2[i] :
                        (sw == ENUM_SETPOWVAL.代入 ? s2[i] : s1[i] / s2[i]))));
            }
        }
        return act;
    }
    public static void SetList2Val(List<int> lst, int cnt, int offset, ENUM_SETPOWVAL sw, params int[] val) {
        // Nothing changes unless lst is non-null, offset is at least 0 (greater than NONINDEX) and
        // lst.Count ≥ cnt + offset. The loop then edits lst[offset + i] in place and stops early
        // when val runs out. With 加算, [10, 20, 30, 40], cnt 2, offset 1 and vals 5, 7 give [10,
        // 25, 37, 40].
        if (lst != null && offset > NONINDEX && lst.Count >= (cnt + offset)) {
            for (int i = 0; i < cnt; i++) {
                if (i >= val.Length){
					break;
				}
                // The branch order mirrors SetList2List: 代入 stores val[i], three cases apply +, −
                // and *, and the rest divide, so a zero in val throws DivideByZeroException.
                lst[offset + i] = (sw == ENUM_SETPOWVAL.乗算 ? lst[offset + i] * val[i] :
                                  (sw == ENUM_SETPOWVAL.減算 ? lst[offset + i] - val[i] :
                                  (sw == ENUM_SETPOWVAL.加算 ? lst[offset + i] + val[i] :
                                  (sw == ENUM_SETPOWVAL.代入 ? val[i] : lst[offset + i] / val[i]))));
            }
        }
    }
    public static void SetList2Val(List<int> lst, int cnt, int offset, ENUM_SETPOWVAL sw, int val) {
        // Uses the same guard as the params overload but applies one val to all cnt slots. With
        // 乗算, [4, 8, 12], cnt 3, offset 0 and 3 give [12, 24, 36]. A value none of the tested
        // cases matches leaves the slot unchanged, and 除算 with val 0 throws DivideByZeroException.
        if (lst != null && offset > NONINDEX && lst.Count >= (cnt + offset)) {
            for (int i = 0; i < cnt; i++){
                lst[offset + i] = (sw == ENUM_SETPOWVAL.積算 ? lst[offset + i] / val :
									(sw == ENUM_SETPOWVAL.除算 ? lst[offset + i] / val :
									(sw == ENUM_SETPOWVAL.乗算 ? lst[offset + i] * val :
                                  	(sw == ENUM_SETPOWVAL.減算 ? lst[offset + i] - val :
                                  	(sw == ENUM_SETPOWVAL.加算 ? lst[offset + i] + val :
                                  	(sw == ENUM_SETPOWVAL.代入 ? val : lst[offset + i]))))));
			}
        }
    }

    public static int Rand100(){
        // Draws from UnityEngine.Random's shared generator, so seeding it elsewhere with
        // UnityEngine.Random.InitState also fixes this sequence; the result is 0..99.
        return UnityEngine.Random.Range(0, RATE100);
    }
    public static int Rand1000(){
        // The same generator as Rand100, with results 0..999.
        return UnityEngine.Random.Range(0, RATE1000);
    }
    #endregion
    #region 列挙 ENUM
    /// <summary>
    /// Six members in STR_FINALREWARDLIST order.
    /// </summary>
    public enum ENUM_FINALREWARDLIST
    {
        食料, 魔力, 資材, 資金, 戦果ダメージ累計, 被害ダメージ累計
    }
    /// <summary>
    /// Thirteen members in STR_UNITDATASET_TYPE order.
    /// </summary>
    public enum ENUM_TYPE
	{
		亜人,魔獣,精霊,妖怪,悪魔,不死,造魔,竜族,蟲族,人間,神族,混沌,英雄
	}
    public enum ENUM_WEEK
    {
		火, 水, 風, 土, 光, 闇
    }
    public enum ENUM_TIME
	{
		昼, 夜
	}
    public enum ENUM_JOB
    {
        ブレイダー, ランサー, シューター, キャスター, ガーダー, デストロイヤー, ヒーラー
    }
    /// <summary>
    /// 作戦 = 0 sets MIN_DIVISIONDATASET_POSITION, so reordering this enum shifts the division
    /// position range.
    /// </summary>
    public enum ENUM_MENU_INDEX
    {
        作戦, 編成, 装備, 産卵
    }
    /// <summary>
    /// Packs three fields into one int. The low bits hold a target order 0, 1 or 2, in
    /// ENUM_DIVISIONDATA_TARGET's order. Bit 15 plus bits 8–10 hold a selection 0–5, and bit 23
    /// plus bits 16–17 hold a division 0–2. 選択零 sets only bit 15, so selection 0 still differs from
    /// no selection.
    /// </summary>
    [Flags]
    public enum FLAGS_TARGET
    { 
		DEFHP低順 = 0, リーダー = 1, コスト = 2,
        選択零 = 1 << 15,   // 1 << 15
        選択一 = 1 << 15 | 1 << 8,
        選択二 = 1 << 15 | 2 << 8,
        選択三 = 1 << 15 | 3 << 8,
        選択四 = 1 << 15 | 4 << 8,
        選択五 = 1 << 15 | 5 << 8,
        /// <summary>
        /// 選択無 is ~0xFF00, a mask rather than a selection: ANDing clears bits 8–15, so 師団二 | 選択三 |
        /// コスト = 0x828302 becomes 0x820002. 師団無 does the same for bits 16–23 and turns that value
        /// into 0x8302.
        /// </summary>
        選択無 = ~(0xFF << 8),
		師団零 = 1 << 23,
        師団一 = 1 << 23 | 1 << 16,
        師団二 = 1 << 23 | 2 << 16,
        師団無 = ~(0xFF << 16)
    }
    /// <summary>
    /// Four members in STR_STATUS order.
    /// </summary>
    public enum ENUM_STATUS
    {
        攻撃, 防御, 速度, 知力
    }
    public enum ENUM_BASEINFO_CATEGORY
    {
        農業, 魔術, 工業, 商業, 医療, 軍事,
    }
    /// <summary>
    /// Starts at 無し = −1, so 食料 is 0 and lines up with STR_BASEINFO_TYPE index 0.
    /// </summary>
    public enum ENUM_BASEINFO_TYPE
    {
        無し = -1, 食料, 魔力, 資材, 資金,
    }
    /// <summary>
    /// PLAYER_SIDE and ENEMY_SIDE share the values 0 and 1 with the members before them. ToString()
    /// on such a value may return either name, so compare values, not names.
    /// </summary>
    public enum ENUM_BATTLE_SIDE
    {
        無し = -1, プレイヤー側, 敵側,
        PLAYER_SIDE = プレイヤー側, ENEMY_SIDE = 敵側
    }
    public enum ENUM_BATTLE_SIDE_ATTDEF
    {
        無し = -1, 攻撃側, 防御側
    }
    /// <summary>
    /// Five members, matching BATTLESKILLWORK_DIVTACTICSSTATUS = 5.
    /// </summary>
    public enum ENUM_BATTLESKILLWORK_DIVTACTICSSTATUS
    {
        POW, DEF, SPD, WIS, HP
    }
    public enum ENUM_DOMESTICDATA_MAPCOUNT
    {
        自軍, 敵軍, 無所属, 総計
    }
    public enum ENUM_DOMESTICFUNCTION_DOMINION_COUNT
    {
        自軍, 敵軍, 無所属, 総計
    }
    /// <summary>
    /// Only skip勝利 is numbered. The rest count up from it: 勝利 −2, 完勝 −1, 戦闘中 0, 完敗 1, 惜敗 2, 撤退 3.
    /// Inserting a member shifts every later value and the r + 3 offset into STR_RESULT.
    /// </summary>
    public enum ENUM_RESULT
    {
        skip勝利 = -3, 勝利, 完勝,
        戦闘中,
        完敗, 惜敗, 撤退
    }
    /// <summary>
    /// −1 then 0..2, giving MIN_RELEASE −1 and MAX_RELEASE 2.
    /// </summary>
    public enum ENUM_RELEASE
    {
        未解放 = -1, 解放済, 雇用中, 離脱中
    }
    public enum ENUM_STANDBY
    {
        雇用前 = -1, 雇用中, 編成中, 配置中, 行動済
    }
    /// <summary>
    /// After 無し = −1 the six members take 0..5 in STR_WEEK order, so an ENUM_WEEK value cast to int
    /// equals the ENUM_DIVINE value with the same label.
    /// </summary>
    public enum ENUM_DIVINE
    {
        無し = -1,
        火, 水, 風, 土, 光, 闇
    }
    /// <summary>
    /// Starts at 無し = −1, so the four payment members take STR_PAY's indexes 0–3.
    /// </summary>
    public enum ENUM_PAY
    {
        
        無し = -1,
        食料,魔力,資材,資金
    }
    /// <summary>
    /// Twenty-one members in STR_TRIBE order, with 樹 = 6 and 陸 = 7.
    /// </summary>
    public enum ENUM_TRIBE
    {
        男, 女, 人, 魔, 神, 獣, 樹, 陸, 海, 器, 竜, 死, 蟲, 炎, 雷, 氷, 毒, 飛, 騎, 夜, 超
    }
    /// <summary>
    /// This enum differs from ENUM_TRIBE at 6 and 7 (陸 = 6 and 樹 = 7 here, the reverse there), so
    /// converting between the two through int mislabels those two; 全 = 21 exists only here.
    /// </summary>
    public enum ENUM_SPECIAL
    {
        男,
        女,
        人,
        魔,
        神,
        獣,
        陸,
        樹,
        海,
        器,
        竜,
        死,
        蟲,
        炎,
        雷,
        氷,
		毒,
		飛,
        騎,
        夜,
		超,
        全
    }
    /// <summary>
    /// Eighteen members: 糧食 = 13 caps the equipment id ranges, and メダル = 17 is MAX_EQUIPTYPE_ID.
    /// </summary>
    public enum ENUM_EQUIPTYPE_ID
    {
        片手, 両手, 斧槍, 射撃, 杖, 鞭, 爪,
        盾, 鎧, 獣装, 法衣, 装飾,
        道具, 糧食, 鉱石, 食材, 消耗, メダル
    }
    /// <summary>
    /// Six members in STR_FORCEDATA_BUDGET order.
    /// </summary>
    public enum ENUM_FORCEDATA_BUDGET
    {
        食料, 魔力, 資材, 資金, 医学, 軍事
    }
    public enum ENUM_FORCEDATA_RESULTNOW
    {
        勝利数, 敗北数, 撃破数, 死亡数, スコア
    }
    /// <summary>
    /// Eight members 0–7 in LIST_MISSIONINFO_SCORE order; the "+" label has no member.
    /// </summary>
    public enum ENUM_MISSIONINFO_SCORE
    {
        G, F, E, D, C, B, A, S
    }
    /// <summary>
    /// The reverse of ENUM_MISSIONINFO_SCORE: Ｓ評価 is 0 here while S is 7 there.
    /// </summary>
    public enum ENUM_MISSION_RANK
    {
        Ｓ評価, Ａ評価, Ｂ評価, Ｃ評価, Ｄ評価, Ｅ評価, Ｆ評価, Ｇ評価
    }
    /// <summary>
    /// 無し = −1 puts the four policies at STR_UNITDATASET_POLICY's indexes 0–3.
    /// </summary>
    public enum ENUM_UNITDATASET_POLICY
    {
        無し = -1, 進撃, 防備, 計略, 乱戦
    }
    public enum ENUM_UNITDATASET_ALIGNMENT
    { 
        無し = -1, 秩序, 混沌, 破滅, 自由
    }
    public enum ENUM_UNITDATASET_CATEGORY
    {
        武将兵, 人間兵, 魔族兵
    }
    public enum ENUM_UNITDATASET_RANK
    { 
        G, F, E, D, C, B, A, S, Z
    }
    /// <summary>
    /// The single member sets MIN_UNITDATASET_MOTHER to −1.
    /// </summary>
    public enum ENUM_UNITDATASET_MOTHER
    { 
        一般雇用 = -1
    }
    public enum ENUM_UNITDATASET_EFFECTTYPE
    { 
        通常表示, ターゲット単体表示, ユニットエリア中央単体表示
    }
    public enum ENUM_UNITDATASET_SIZE
    {
        通常サイズ, 大サイズ
    }
    public enum ENUM_TITLEDATASET_POS
    {
        両方可, 接頭のみ, 接尾のみ
    }
    public enum ENUM_DIVISIONDATASET_ROLE
    {
        攻撃, 防衛, 支援
    }
    /// <summary>
    /// Only four points are numbered, with gaps between them; MIN_ and MAX_DIVISIONDATASET_AI use
    /// −6 and 5.
    /// </summary>
    public enum ENUM_DIVISIONDATASET_AI
    {
        侵攻率加算なし = -6,
        防御指向最大値 = -5,
        行動変化無し = 0,
        攻撃指向最大値 = 5
    }
    public enum ENUM_DIVISIONDATACONTROL_SIDE
    {
        自軍, 敵軍
    }
    public enum ENUM_DIVISIONDATA_TARGET
    {
        ＤＥＦＨＰ低順, リーダー優先, コスト高順
    }
    public enum ENUM_DIVISIONDATA_STRATEGY
    {
        攻撃重視, 防御重視, 速度重視, 
    }
    public enum ENUM_DIVISIONDATA_STATE
    {
        攻撃, 防衛, 要撃, 待機
    }
    /// <summary>
    /// Six members, matching DIVISIONDATA_STATUS = 6.
    /// </summary>
    public enum ENUM_DIVISIONDATA_STATUS
    {
        POW, DEF, SPD, WIS, HP, MAXHP
    }
    public enum ENUM_GEOGRAPHDATASET_EFFECT
    {
        男,女,人,魔,神,獣,陸,樹,海,器,竜,死,蟲,炎,雷,氷,毒,飛,騎,夜,超
    }
    /// <summary>
    /// 敵軍勢力最大 = 99 sets MAX_DOMINION. PLAYER_SIDE and ENEMY_SIDE alias 0 and 1, so values such as 2
    /// or 4–98 pass the bounds without their own names.
    /// </summary>
    public enum ENUM_DOMINION
    {
        未所属中立 = -1,
        自軍勢力,
        敵軍勢力,
        敵軍勢力最大 = 99,
        PLAYER_SIDE = 自軍勢力, ENEMY_SIDE = 敵軍勢力,
        // Battle slots below LAST (0..2) are the player side's.
        LAST = 3
    }
    /// <summary>
    /// Fourteen members in STR_DOMINIONS_NAME order.
    /// </summary>
    public enum ENUM_DOMINIONS_NAME
    {
        魔王軍, テレジア軍, ティアリース軍, アシワラ軍, バルドラス軍, ルガリア軍, 冥界軍,
        終末の影, アーキアン, ニンフルサグ軍, ルガリア遠征軍, アンノウン, 亡者群, 予備
    }
    public enum ENUM_TACTICSDATASET_TIMING
    {
        チャージ後, 開幕, ターンエンド
    }
    public enum ENUM_TACTICSDATASET_DISPLAY
    {
        防御対象, 攻撃対象
    }
    /// <summary>
    /// Thirteen members in STR_EFFECT_TYPE order.
    /// </summary>
    public enum ENUM_EFFECT_TYPE
    {
        攻撃,
        回復,
        蘇生,
        各特攻付与,
        フォース吸収,
        フォース増加,
        フォース減少,
        異常,
        治療付与,
        城壁,
        バリア,
        ステータス強化,
        ステータス弱体
    }
    public enum ENUM_EFFECT_TARGET
    {
        敵軍単体, 敵軍一列, 敵軍全体, 敵軍陣営,
        自軍単体, 自軍一列, 自軍全体, 自軍陣営
    }
    public enum ENUM_EFFECT_ATTRIBUTE
    {
        火, 水, 風, 土, 光, 闇, 無
    }
    public enum ENUM_ITEMDATASET_FLAGS
    {
        装備用, 消耗品, 素材
    }
    /// <summary>
    /// Ten members, 0–9, which set MIN_ and MAX_SCREENMODE.
    /// </summary>
    public enum ENUM_SCREENMODE
    {
        ホーム, ミッション選択, 編成, 装備, 雇用, 内政, 報償, ＳＬＧ, 戦闘, 設定
    }
    /// <summary>
    /// Only five points are named; MIN_ and MAX_DIVISIONDATASET_USESKILL take −100 and 100, and
    /// 均等抽選 = 0 is the starting value.
    /// </summary>
    public enum ENUM_DIVISIONDATASET_USESKILL
    {
        高コスト優先最大値 = -100,
        高コスト優先最低値 = -1,
        均等抽選 = 0,
        リーダー優先最低値 = 1,
        リーダー優先最大値 = 100,
    }
    public enum ENUM_DIVISIONDATASET_USEASSIST
    {
        使用しない = 0,
        リーダー = 1
    }
    public enum ENUM_MISSIONDATASET_CATEGORY
    {
        ダンジョン, バトルイベント, Ｈイベント, 会話イベント
    }
    /// <summary>
    /// Only −1 and 0 are named; MAX_MISSIONDATASET_LIMIT comes from the chapter maximum instead.
    /// </summary>
    public enum ENUM_MISSIONDATASET_LIMIT
    {
        特殊条件 = -1, 期限無し = 0
    }
    public enum ENUM_TACTICALDATA_TIMING
    {
        チャージ後即発動, ラウンド開始時のみ, ラウンド終了時のみ
    }
    public enum ENUM_SCRIPTEVENTDATASET_TYPE
    { 
        戦闘開始時, 勝利時, 敗北時
    }
    public enum ENUM_SCRIPTEVENTDATASET_SIDE
    {
        自軍側, 敵軍側, 指定無し
    }
    /// <summary>
    /// Selects the operation in SetList2List and both SetList2Val overloads. In SetList2List and
    /// the params SetList2Val, members other than 代入, 加算, 減算 and 乗算 reach the division branch. In
    /// the single-value SetList2Val, a member none of its cases tests leaves the slot unchanged.
    /// </summary>
    public enum ENUM_SETPOWVAL
    {
        代入, 加算, 減算, 乗算, 除算, 積算
    }
    /// <summary>
    /// 一般 = 10 leaves 7–9 unnamed but inside the passive type range.
    /// </summary>
    public enum ENUM_PASSIVEDATASET_TYPE
    {
        単体, 師団, 強化, 弱体, 開幕, 継続, 支援,
        一般 = 10
    }
    /// <summary>
    /// Thirteen stages numbered 0–12 in the order listed. Inserting one shifts the numbers of all
    /// later stages, which matters wherever these values are stored or compared numerically.
    /// </summary>
    public enum ENUM_TIMING_NOW
    {
        初期設定,
        開幕スキル効果発動,
        戦闘前会話,
        コマンド入力,
        ラウンド開始スキル効果,
        戦術スキル効果,
        ユニット戦闘,
        ラウンド終了スキル効果,
        継続スキル効果,
        報酬スキル効果,
        勝敗報酬判定,
        戦闘後会話,
        戦闘結果表示
    }
    /// <summary>
    /// Uses the same −1, 0, 1 numbering as ENUM_BATTLE_SIDE but is a separate type, so converting
    /// between them needs a cast through int.
    /// </summary>
    public enum ENUM_TARGETH101
	{
        無し=-1, プレイヤー側, 敵側
	}
    public enum ENUM_CHECKTARGET_DEF
    {
        無し = -1, 標的後逸, 前進防御, 防御布陣, 麻痺攻撃, 魅了攻撃
    }
    /// <summary>
    /// Repeats ENUM_CHECKTARGET_DEF and adds 防御布陣２ = 5, the sixth id in STR_CHECKTARGET_DEF2.
    /// </summary>
    public enum ENUM_CHECKTARGET_DEF2
    {
        無し = -1, 標的後逸, 前進防御, 防御布陣, 麻痺攻撃, 魅了攻撃, 防御布陣２
    }
    public enum ENUM_CHECKATTACKSKILL
    { 
        側面攻撃, 
        遠隔攻撃,
        遠隔反撃,
        次元斬撃,
        貫通攻撃,
        扇形攻撃,
        十字攻撃,
        全域攻撃,
        軍団攻撃
    }
    /// <summary>
    /// Repeats ENUM_CHECKATTACKSKILL at 0–8, then jumps to 通常攻撃 = 10, so 9 has no name and 10 has
    /// no entry in either attack list.
    /// </summary>
    public enum ENUM_CHECKATTACKSKILL2
    {
		側面攻撃,
		遠隔攻撃,
		遠隔反撃,
		次元斬撃,
		貫通攻撃,
		扇形攻撃,
		十字攻撃,
		全域攻撃,
		軍団攻撃,

        通常攻撃 = 10
    }
    public enum ENUM_CHECKDEFENCESKILL
    { 
        側面無効,
        遠隔無効,
        貫通無効,
        扇形無効,
        十字無効,
        全域無効,
        範囲無効
    }
    /// <summary>
    /// Thirteen members in STR_TAGAILMENTNAME order.
    /// </summary>
    public enum ENUM_TAGAILMENTNAME
	{
		愚者の嘘,
		毒化攻撃,
		麻痺攻撃,
		呪の一撃,
		魅了攻撃,
		封印攻撃,
		解除攻撃,
		攻撃削減,
		防御削減,
		速度削減,
		知力削減,
		凍結攻撃,
		停止攻撃

	}
    /// <summary>
    /// Twelve members in STR_TAGAILMENT2 order, so the same member name is one lower than in
    /// ENUM_TAGAILMENTNAME; 麻痺攻撃 is 1 here and 2 there.
    /// </summary>
    public enum ENUM_TAGAILMENT2NAME
    {
		毒化攻撃, //毒化攻撃
        麻痺攻撃, //麻痺攻撃
        呪の一撃, //呪の一撃
        魅了攻撃, //魅了攻撃
        封印攻撃, //封印攻撃
        解除攻撃, //解除攻撃
        攻撃削減, //攻撃削減
        防御削減, //防御削減
        速度削減, //速度削減
        知力削減, //知力削減
        凍結攻撃, //凍結攻撃
        停止攻撃 //停止攻撃
    }
    public enum ENUM_HEROINE_TYPE
    { 
        初期加入, 共通加入, ロウのみ, カオスのみ, ボーナス加入
    }
    public enum ENUM_HEROINE_STATUS
    {
        善, 悪, 覚醒
    }
    /// <summary>
    /// Seven members, 0–6, which set MIN_ and MAX_ROUTE.
    /// </summary>
    public enum ENUM_ROUTE
    {
        共通, ロウ, カオス, トゥルー, ゲームオーバー, 中途エンド, ニュートラル
    }
    public enum ENUM_ENABLETACTICSSKILL
    { 
        未使用, 使用中
    }
    public enum ENUM_GAMEMODE
    { 
        通常モード, 専用モード
    }
    public enum ENUM_TRANSFERS
    { 
        引継無し, 通常引継
    }
    /// <summary>
    /// Six members in STR_DIFFICULTY order, with Normal = 2 as INIT_DIFFICULTY.
    /// </summary>
    public enum ENUM_DIFFICULTY
    { 
        VeryEasy, Easy, Normal, Hard, VeryHard, Nightmare
    }
    /// <summary>
    /// Ten members, 0–9, in STR_DIFFICULTY2 order, although the member names and the label text
    /// differ.
    /// </summary>
    public enum ENUM_DIFFICULTY2
    {
		バーサク零, バーサク壱, バーサク弐,
      バーサク参, バーサク肆, バーサク伍,
      バーサク陸, バーサク漆, バーサク捌, バーサク玖
	}
    #endregion
}
