// Stand-in for AppControllerBinding, the analytics and rate-this-app binding: prints what it would
// send or show.
using System;

public static class AppControllerBinding {
	public static void Flurry_trackEvent(string name) { Console.WriteLine("Analytics: " + name); }
	public static void Show_rate_app() { Console.WriteLine("Rate this app prompt shown"); }
}
