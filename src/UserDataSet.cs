using DataSet;
using UnityEngine;

/// <summary>The save in play and the master tables, shared by every scene.</summary>
public static class UserDataSet
{
	/// <summary>The save in play: a new game's until another is put here.</summary>
	public static SaveData Save = NewGame();

	public static LDMissionDataSet missionDataSet = LDLoader.Load<LDMissionDataSet, MissionDataSet>( "missions" );
	public static LDUnitDataSet unitDataSet { get { return LDUnitDataSet.Instance; } }
	public static LDTitleDataSet titleDataSet { get { return LDTitleDataSet.Instance; } }
	public static LDTacticsDataSet tacticsDataSet { get { return LDTacticsDataSet.Instance; } }
	public static LDPassiveDataSet passiveDataSet { get { return LDPassiveDataSet.Instance; } }
	public static LDGeographDataSet geographDataSet { get { return LDGeographDataSet.Instance; } }
	public static LDMedalDataSet medalDataSet = LDMedalDataSet.Instance;
	/// <summary>The enemy-division templates; Save.enemyDivisions reads and writes this one.</summary>
	public static LDDivisionDataSet enemyDivisions = LDDivisionDataSet.Instance;

	/// <summary>A new game's save (Resources/newgame).</summary>
	public static SaveData NewGame()
	{
		return JsonUtility.FromJson<SaveData>( Resources.Load<TextAsset>( "newgame" ).text );
	}
}
