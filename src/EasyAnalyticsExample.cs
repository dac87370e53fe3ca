/*
 * Sends page views, tap events and custom dimensions to analytics through the EasyAnalytics
 * singleton, repeating every report under two tracking ids, first the universal one and then the
 * Android one. Each static helper selects a tracker, sets a dimension or sends a hit, and calls
 * dispatch before switching to the next id, so that select, send, dispatch order has to be kept
 * for each id. Start sets the dispatch period, fills the shared dimensions and reports a LOADING
 * page view once when the component starts.
 */
using UnityEngine;

public class EasyAnalyticsExample : MonoBehaviour {

static string iphone_number   = "YOUR_IPHONE_TRACKING_ID"; 
static string android_number = "YOUR_ANDROID_TRACKING_ID";
static string universal_number = "YOUR_UNIVERSAL_TRACKING_ID";
static string gamename = "Forgotten Castle";




	 /// <summary>
	 /// The shared dimensions are set before the first page view so that the LOADING view goes out
	 /// after them.
	 /// </summary>
	 void Start()
	{
		EasyAnalytics.Instance.setDispatchPeriod(-1);
		GAFillCustom();
		GASendPage("LOADING");
	}

	public static void GASendPage(string pagename)
	{
		EasyAnalytics.Instance.trackerWithTrackingId(universal_number);
		EasyAnalytics.Instance.sendView(pagename);
		EasyAnalytics.Instance.dispatch();
		
		EasyAnalytics.Instance.trackerWithTrackingId(android_number);
		EasyAnalytics.Instance.sendView(pagename);
		EasyAnalytics.Instance.dispatch();
	}

	public static void GAClicked(string tapname)
	{
		EasyAnalytics.Instance.trackerWithTrackingId(universal_number);
		// Category and action are fixed strings; only the label varies, and the event value is
		// always zero.
		EasyAnalytics.Instance.sendEventWith("comp", "tap", tapname ,0);
		EasyAnalytics.Instance.dispatch();
		
		EasyAnalytics.Instance.trackerWithTrackingId(android_number);
		EasyAnalytics.Instance.sendEventWith("comp", "tap", tapname ,0);
		EasyAnalytics.Instance.dispatch();
	}

	public static void GAUponLogin(string username )
	{
		EasyAnalytics.Instance.trackerWithTrackingId(universal_number);
		// Dimension slot 11 carries the user name, while GAUponPlay uses slot 12 for the game
		// name.
		EasyAnalytics.Instance.setCustomDimension(11,username);
		EasyAnalytics.Instance.dispatch();
	
		EasyAnalytics.Instance.trackerWithTrackingId(android_number);
		EasyAnalytics.Instance.setCustomDimension(11,username);
		EasyAnalytics.Instance.dispatch();
	}

	public static void GAUponPlay()
	{
		EasyAnalytics.Instance.trackerWithTrackingId(universal_number);
		EasyAnalytics.Instance.setCustomDimension(12,gamename);
		EasyAnalytics.Instance.dispatch();
		
		EasyAnalytics.Instance.trackerWithTrackingId(android_number);
		EasyAnalytics.Instance.setCustomDimension(12,gamename);
		EasyAnalytics.Instance.dispatch();
	}
	
	/// <summary>
	/// Fills dimension slots 1 to 7 and 9 on both trackers with fixed text; slot 8 is not set, and
	/// slot 5 joins a fixed prefix with gamename, giving "Multicountry-Forgotten Castle".
	/// </summary>
	void GAFillCustom(){
		//this are global/common for all analytics
		EasyAnalytics.Instance.trackerWithTrackingId(universal_number);
		EasyAnalytics.Instance.setCustomDimension(1,"Local");
		EasyAnalytics.Instance.setCustomDimension(2,"Multicountry");
		EasyAnalytics.Instance.setCustomDimension(3,"Dairy");
		EasyAnalytics.Instance.setCustomDimension(4,"Multibrand");
		EasyAnalytics.Instance.setCustomDimension(5,"Multicountry-"+gamename);
		EasyAnalytics.Instance.setCustomDimension(6,"Mobile");
		EasyAnalytics.Instance.setCustomDimension(7,"Application");
		EasyAnalytics.Instance.setCustomDimension(9,"Multilanguage");
	
		EasyAnalytics.Instance.dispatch();
		
		EasyAnalytics.Instance.trackerWithTrackingId(android_number);
		EasyAnalytics.Instance.setCustomDimension(1,"Local");
		EasyAnalytics.Instance.setCustomDimension(2,"Multicountry");
		EasyAnalytics.Instance.setCustomDimension(3,"Dairy");
		EasyAnalytics.Instance.setCustomDimension(4,"Multibrand");
		EasyAnalytics.Instance.setCustomDimension(5,"Multicountry-"+gamename);
		EasyAnalytics.Instance.setCustomDimension(6,"Mobile");
		EasyAnalytics.Instance.setCustomDimension(7,"Application");
		EasyAnalytics.Instance.setCustomDimension(9,"Multilanguage");
		
		EasyAnalytics.Instance.dispatch();
		
		
	
		
	}
	
}
