using DataSet;
using UnityEngine;

/// <summary>The save in play and the master tables, shared by every scene.</summary>
public static class UserDataSet
{
	/// <summary>The save in play: a new game's until another is put here.</summary>
	public static SaveData Save = NewGame();

	public static LDMissionDataSet missionDataSet = LDLoader.Load<LDMissionDataSet, MissionDataSet>( "missions" );

	/// <summary>A new game's save (Resources/newgame).</summary>
	public static SaveData NewGame()
	{
		return JsonUtility.FromJson<SaveData>( Resources.Load<TextAsset>( "newgame" ).text );
	}
}
