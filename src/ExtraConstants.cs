using System.Collections.Generic;

/// <summary>
/// Tuning values that DataSetDef and the battle read. The values are made up: plain numbers that
/// keep the tables' shapes (14 rarities, percent rates).
/// </summary>
public static class ExtraConstants {
	// Experience per squared level step (DataSetDef.TRIAL_MAX_LEVELDATA_GROWTH).
	public static readonly int LEVELUP_COEFFICIENT = 10;
	// Highest rarity a foodstuff skill's power or a division's food roll can reach.
	public static readonly int LIMIT_FOODSTUFF_RATE = 14;
	public static readonly int LIMIT_FOODSTUFF_RATE2 = 14;
	// Percent caps of the J017 and J034 damage cuts.
	public static readonly int MAX_BATTLESKILLWORK_J017 = 90;
	public static readonly int MAX_BATTLESKILLWORK_J034 = 90;
	// Drop rate per rarity, ordered as DataSetDef.STR_MISSION_RANK.
	public static readonly List<int> DROP14 = new List<int>() { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 20, 25, 30, 40 };
	// Percent chance per rarity roll of crush money and of foodstuff.
	public static readonly List<int> REM_CRUSHMONEY_RATE = new List<int>() { 50, 45, 40, 35, 30, 25, 20, 15, 12, 10, 8, 6, 4, 2 };
	public static readonly List<int> REM_FOODSTUFF_RATE = new List<int>() { 60, 55, 50, 45, 40, 35, 30, 25, 20, 15, 10, 8, 5, 3 };
	// Help texts of the four policies and alignments, in the order of their stance images.
	public static readonly List<string> policyComm = new List<string>() {
		"師団内ユニットの攻撃値上昇/計略タイプ師団への与ダメージ+25％"
		, "師団内ユニットの防御値上昇/進撃タイプ師団への与ダメージ+25％"
		, "師団内ユニットの速度値知力値上昇/防備タイプ師団への与ダメージ+25％"
		, "師団内ユニットの全ステータス上昇"
	};
	public static readonly List<string> alignmentComm = new List<string>() {
		"混沌勢力師団と敵対し、混沌タイプ師団への与ダメージ+25％"
		, "秩序勢力師団と敵対し、秩序タイプ師団への与ダメージ+25％"
		, "秩序と混沌勢力師団に優位であり、秩序・混沌タイプ師団への与ダメージ+25％"
		, "破滅勢力師団に優位であり、破滅タイプ師団への与ダメージ+25％"
	};
}
