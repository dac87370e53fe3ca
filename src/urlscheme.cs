/*
 * Reads the URL the app was launched with, calls Application.Quit if any of six listed packages is
 * installed, and persists a web service base URL in PlayerPrefs from which the login button's root
 * URL is built. The work runs in Awake, which Unity calls before any Start, so button_loginok's
 * static fields are filled early.
 */
using System;
using UnityEngine;

public class urlscheme : MonoBehaviour
{
	
	void Awake()
	{
		SetOBLATRAWorkServer(getlaunchparameters());
	}
	void SetOBLATRAWorkServer(string name){
		
		// A base URL is written only when no "webservice" preference exists yet, so later launches
		// reuse the stored value.
		if (!PlayerPrefs.HasKey("webservice"))
		{
			string basicurl = "https://api-server.example/api/";
			
			
			
			if (name != null && name.Length > 0) {
				if (name.Contains("dev")){
					
					basicurl = "http://qa-server.example/api/";
				}	
				
				if (name.Contains("test")){
					
					basicurl = "http://qa-server.example/api/";
				}	
				
				if (name.Contains("staging"))
				{
					basicurl = "https://staging-server.example/api/";
					
				}	
			}
			
			basicurl = "https://api-server.example/api/";
			
			PlayerPrefs.SetString("webservice",  basicurl);
			
			
		}
		
		
		button_loginok.basicurl = PlayerPrefs.GetString("webservice");
		// urlroot is rebuilt from the stored value on every wake by appending versionurl.
		button_loginok.urlroot = button_loginok.basicurl + button_loginok.versionurl;
		 
		BGM.Log("URL WAKEUP : " + button_loginok.urlroot);
		
		
		
	}
	
	public static string getlaunchparameters()
	{
		
		if(CustomUrlSchemeAndroid.IsPackageInstalled("com.noshufou.android.su")){
			Application.Quit();
		}
		
		if(CustomUrlSchemeAndroid.IsPackageInstalled("com.thirdparty.superuser")){
			Application.Quit();
		}
		
		if(CustomUrlSchemeAndroid.IsPackageInstalled("eu.chainfire.supersu")){
			Application.Quit();
		}
		
		if(CustomUrlSchemeAndroid.IsPackageInstalled("com.koushikdutta.superuser")){
			Application.Quit();
		}
		
		if(CustomUrlSchemeAndroid.IsPackageInstalled("com.zachspong.temprootremovejb")){
			Application.Quit();
		}
		
		if(CustomUrlSchemeAndroid.IsPackageInstalled("com.ramdroid.appquarantine")){
			Application.Quit();
		}
		
		return CustomUrlSchemeAndroid.GetLaunchedUrl();
	}
	
	
	
	/// <summary>
	/// Returns whether a package with the given name is installed; it does not inspect the launch
	/// URL.
	/// </summary>
	public static bool validatescheme(string name)
	{
		
		return CustomUrlSchemeAndroid.IsPackageInstalled(name);
	}
}
