/// <summary>
/// The weapon in use; zoom is its strongest scope magnification.
/// </summary>
public class Weapon
{
	public int zoom = 8;
}
