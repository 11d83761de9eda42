/// <summary>
/// Settings and flags shared across scenes.
/// </summary>
public static class Global
{
	public static Level CurLevel = new Level
	{
		index = 1,
		content = "Hunt down the dinosaur.",
		targetEnemy = 1,
		state = Level.State.UnLock,
		FirstPassageReward = 100,
		PassageReward = 20
	};

	public static GameManager.GameMode CurrentMode = GameManager.GameMode.Level;

	public static int HeadshotScore = 50;

	public static bool isContinue;

	public static bool gunshooted;

	public static bool isShake;

	public static Weapon CurWeapon = new Weapon();

	public static int flowRate = 60;

	public static string gunShop = "GunShop";

	public static string GetCoinTitle = "Get Coins";

	public static string GetCoinTip = "Watch a video to get 200 coins.";

	public static string GiftTitle = "Gift";

	public static string GiftTip = "You got 2000 coins!";

	/// <summary>
	/// Counts from 1; Move's drag end sets it by rounding the panel's x over ChapterOffset and
	/// clamps it to the panel's child count.
	/// </summary>
	public static int ChapterCurrentIndex = 1;

	/// <summary>
	/// Panel x spacing between chapters; with 800, a drag that ends at x = -1700 rounds 2.125 to 2
	/// and picks chapter 3.
	/// </summary>
	public static int ChapterOffset = 800;
}
