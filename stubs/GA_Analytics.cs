// Stand-in for GameAnalytics, not the SDK: a logged screen is printed.
using System;

public static class GA_Analytics
{
	public static void LogScreen (string screen) => Console.WriteLine ("stat: " + screen);
}
