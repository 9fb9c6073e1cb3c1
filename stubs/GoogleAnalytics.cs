// Stand-in for the analytics service: prints each event to the console.
public static class GoogleAnalytics {
	public static void LogEvent(string inEvent) {
		System.Console.WriteLine("Analytics: " + inEvent);
	}
}
