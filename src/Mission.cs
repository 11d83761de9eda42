using System;

/// <summary>
/// A level's targets; a target of 0 is met from the start.
/// </summary>
[Serializable]
public class Mission
{
	public int KillEnemy;

	public int ShootCar;

	public int GetScore;
}
