/// <summary>
/// The player's counts for the level.
/// </summary>
public class PlayerInfo {

	// Counted by each respawn.
	public static int levelDeaths;
}
