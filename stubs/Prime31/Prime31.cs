// Stand-in for the Prime31 Facebook plug-in, a sign-in and posting service: login opens the
// session at once, and a dialog is printed instead of shown.
using System;
using System.Collections.Generic;

namespace Prime31 {

	public static class FacebookAndroid {
		static bool session;
		public static bool isSessionValid() { return session; }
		public static void loginWithReadPermissions(string[] permissions) {
			Console.WriteLine("Facebook: login with " + string.Join(", ", permissions));
			session = true;
			FacebookManager.Raise(FacebookManager.sessionOpenedEvent);
		}
		public static void showDialog(string dialog, Dictionary<string, string> parameters) {
			Console.WriteLine("Facebook: dialog " + dialog);
			foreach(KeyValuePair<string, string> p in parameters) Console.WriteLine("  " + p.Key + ": " + p.Value);
			// Every dialog reports completion here; the Prime31 plug-in can instead raise
			// dialogDidNotCompleteEvent or dialogFailedEvent when the user cancels or an error
			// occurs.
			FacebookManager.Raise(FacebookManager.dialogCompletedEvent);
		}
	}

	public static class FacebookManager {
		public static Action sessionOpenedEvent, dialogCompletedEvent, dialogDidNotCompleteEvent, reauthorizationSucceededEvent;
		public static Action<string> loginFailedEvent, dialogCompletedWithUrlEvent, dialogFailedEvent, graphRequestFailedEvent, restRequestFailedEvent, reauthorizationFailedEvent;
		public static Action<object> graphRequestCompletedEvent, restRequestCompletedEvent;
		public static Action<bool> facebookComposerCompletedEvent;
		internal static void Raise(Action e) { if(e != null) e(); }
	}

	public static class Utils {
		public static void logObject(object obj) { Console.WriteLine(obj); }
	}
}
