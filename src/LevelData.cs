using System;

/// <summary>
/// The missions of the levels, one per level.
/// </summary>
[Serializable]
public class LevelData
{
	public Mission[] Missions;
}
