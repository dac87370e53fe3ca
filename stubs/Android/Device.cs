// Stand-in for the Android device: the two Java classes chargeSplash calls (an unknown class or
// method throws), the URL-scheme plug-in and the on-screen keyboard. Settings: GAME_LOCALE (the
// getCountry answer, e.g. es_CO), GAME_PACKAGES (installed packages, a comma list, none by default),
// GAME_LAUNCH_URL (the URL the app was launched with, empty by default).
using System;
using UnityEngine;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			if (className != "com.unity3d.player.UnityPlayer" && className != "com.getcountrycode.getcode")
				throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			if (className != "com.getcountrycode.getcode" || methodName != "registerMainActivity")
				throw new Exception("java.lang.NoSuchMethodError: " + methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className != "com.getcountrycode.getcode" || methodName != "getCountry")
				throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			return (T)(object)Application.locale;
		}
	}

	public enum iPhoneKeyboardType { Default, EmailAddress }

	/// <summary>The open keyboard gets its text from the host's type command, which closes it.</summary>
	public class iPhoneKeyboard
	{
		public static iPhoneKeyboard current;
		public string text;
		public bool active;

		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			current = new iPhoneKeyboard { text = text, active = true };
			return current;
		}
	}
}

public static class CustomUrlSchemeAndroid
{
	public static bool IsPackageInstalled(string packageName)
	{
		string installed = Environment.GetEnvironmentVariable("GAME_PACKAGES") ?? "";
		return Array.IndexOf(installed.Split(','), packageName) >= 0;
	}

	public static string GetLaunchedUrl() { return Environment.GetEnvironmentVariable("GAME_LAUNCH_URL") ?? ""; }
}
