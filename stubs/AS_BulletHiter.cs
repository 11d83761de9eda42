// Stand-in for the shooter kit's bullet hit receiver: only its body regions, which the game uses.
public class AS_BulletHiter
{
	public enum BodyRegion
	{
		Head,
		Body,
		Leg,
		Arm
	}
}
