/// <summary>
/// A level as the menu and the panels show it.
/// </summary>
public class Level
{
	public enum State
	{
		UnLock,
		Complete,
		Challenge,
		Survival
	}

	public int index;

	public string content;

	public int targetEnemy;

	public Level.State state;

	public int FirstPassageReward;

	public int PassageReward;
}
