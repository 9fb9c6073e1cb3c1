using System.Globalization;

/// <summary>
/// Text helpers: colour tags for TextMesh rich text, and prices.
/// </summary>
public class TT {

	public static string blue (string inString) {
		return colour(inString, "blue");
	}

	public static string green (string inString) {
		return colour(inString, "green");
	}

	public static string grey (string inString) {
		return colour(inString, "grey");
	}

	public static string red (string inString) {
		return colour(inString, "red");
	}

	static string colour (string inString, string inColour) {
		return "<color=" + inColour + ">" + inString + "</color>";
	}

	/// <summary>
	/// Groups thousands: 1234 gives "1,234".
	/// </summary>
	public static string price (int inVal) {
		return inVal.ToString("N0", CultureInfo.InvariantCulture);
	}
}
