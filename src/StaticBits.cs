/// <summary>
/// Settings of this build.
/// </summary>
public class StaticBits {

	// where "more games" points: a page served from this machine
	public static string moreGamesURL = "http://localhost/moregames";
}
