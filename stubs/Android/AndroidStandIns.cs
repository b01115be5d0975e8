// Stand-in for the game's Android Java plug-ins (services: sign-in, analytics, ads, store review,
// sharing), which are not rebuilt. Only the sign-in class answers (a later OnSignInSucceeded and
// isSignedIn), so only it is registered with the host; it records the calls it gets. The other
// calls answer nothing: the AndroidJavaClass stand-in prints each of them and returns null.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidStandIns
{
	//! Registers the sign-in Java class; sign-in state and recorded calls start afresh.
	public static void Register()
	{
		GooglePlusNative.Reset();
		Host.RegisterJava("jp.brarovik.services.social.GooglePlusNative", new GooglePlusNative());
	}

	internal static void Record(List<string> calls, string method, object[] args)
	{
		calls.Add(method + "(" + (args == null ? "" : string.Join(", ", args)) + ")");
	}
}

//! jp.brarovik.services.social.GooglePlusNative: Google Play sign-in and achievements.
public class GooglePlusNative : IJavaClass
{
	//! Set by a test to make login() answer OnSignInFailed.
	public static bool SignInFails;
	public static bool SignedIn;
	public static List<string> Calls = new List<string>();

	internal static void Reset() { SignedIn = false; Calls.Clear(); }

	public object CallStatic(string method, object[] args)
	{
		AndroidStandIns.Record(Calls, method, args);
		switch (method)
		{
			case "login":
				// The answer reaches the game on a later frame, as from the phone's service.
				SignedIn = !SignInFails;
				Host.UnitySendMessage("GooglePlayGameService", SignedIn ? "OnSignInSucceeded" : "OnSignInFailed", "");
				return null;
			case "isSignedIn": return SignedIn;
			default: return null;
		}
	}
}
