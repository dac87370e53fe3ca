/*
 * Handles the login confirm button. A mouse press on its collider dims and enlarges the sprite,
 * plays one of three click sounds, sets popuplogin.showlogin and starts Scaleback. Scaleback
 * builds a password-grant form, shrinks the button back and checks connectivity with a plain
 * request. It then posts to urlroot+"userToken" and, on success, stores the tokens through
 * bufferme and fetches urlroot+"childList". The children are saved to bufferme, the first one is
 * selected, and counts are shared through static fields of controlscrollbar and
 * showhideselectedchild.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class button_loginok : MonoBehaviour {
	/// <summary>
	/// Prefix for the userToken and childList requests here and for button_logout's requests;
	/// endpoint names are appended directly, so it must end with a separator.
	/// </summary>
	public static string urlroot;
	public static string basicurl="https://menu-api.example/api/";
	public static string versionurl="v1/";
	private AudioSource audioSource;
	private AudioClip soundbutton1;
	private AudioClip soundbutton2;
	private AudioClip soundbutton3;
	private Camera m_ViewCamera;
	private static GameObject testcam;

	private GameObject scrollbar;
	private controlscrollbar scrollbarobj;

	/// <summary>
	/// Frame countdown that restores the sprite colour; set to 6 and lowered by 1 per Update, so it
	/// counts frames, not seconds.
	/// </summary>
	private float timer;
	private tk2dTextMesh t_password;
	private tk2dTextMesh t_username;

	/// <summary>
	/// Caches references once. GameObject.Find returns null for a missing object, so the
	/// GetComponent call after it then throws here.
	/// </summary>
	void Awake(){
		scrollbar=GameObject.Find("scrollbar");
		scrollbarobj=scrollbar.GetComponent<controlscrollbar>();

		t_password=HelperOblatraMenu.FindInChildren(gameObject.transform.parent.gameObject,"password").GetComponent<tk2dTextMesh>();
		t_username=HelperOblatraMenu.FindInChildren(gameObject.transform.parent.gameObject,"username").GetComponent<tk2dTextMesh>();
		audioSource = gameObject.AddComponent<AudioSource>();
		soundbutton1 = Resources.Load("sfx_menu_clic_01") as AudioClip;
		soundbutton2 = Resources.Load("sfx_menu_clic_02") as AudioClip;
		soundbutton3 = Resources.Load("sfx_menu_clic_03") as AudioClip;
		// Rest size captured once, so repeated presses scale from the original size instead of
		// compounding.
		MyScaler=gameObject.transform.localScale;
		m_ViewCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
	}

	/// <summary>
	/// Resets the pressed look on every activation, because OnDisable restores only the scale, not
	/// the colour.
	/// </summary>
	void OnEnable () {
		timer=0;
		tk2dSprite mysprite=gameObject.GetComponent<tk2dSprite>();
		if(mysprite!=null){
			mysprite.color=new Color(1f,1f,1f,1f);
		}
		audioSource.Stop();
	}

	void Update(){
		RaycastHit hit;
		Ray ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

		// Unlike the other menu buttons, this reacts on press, not release, and checks no popup or
		// scroll guards; the huge distance makes the raycast effectively unlimited.
		if ((Input.GetMouseButtonDown(0))&&(gameObject.collider.Raycast(ray, out hit, 100000000.0f))){

			tk2dSprite mysprite=gameObject.GetComponent<tk2dSprite>();
			if(mysprite!=null){
				// Half strength on every channel, alpha included, gives a dimmed, semi-transparent
				// pressed look.
				mysprite.color=new Color(1-0.5f,1-0.5f,1-0.5f,1-0.5f);
			}
			// Jumps to 130% at once; Scaleback then shrinks it using Mymultiplier.
			MyScalerTarget.x=MyScaler.x*1.3f;
			MyScalerTarget.y=MyScaler.y*1.3f;
			MyScalerTarget.z=MyScaler.z*1.3f;
			Mymultiplier=1.3f;
			gameObject.transform.localScale=MyScalerTarget;
			scrollbarobj.KillMyRoutines();
			// Started by name; a second press while it runs starts a second, independent login
			// sequence.
			StartCoroutine("Scaleback");

			// The integer overload excludes the upper bound, so the result is 0, 1 or 2 and one
			// case always matches.
			switch ( UnityEngine.Random.Range(0,3) ){
			case 0:
				audioSource.clip = soundbutton1;
				break;
			case 1:
				audioSource.clip = soundbutton2;
				break;
			case 2:
				audioSource.clip = soundbutton3;
				break;
			}
			audioSource.Play();

			popuplogin.showlogin=true;
		}

		// Restores full colour whenever the pointer is off the collider or the button is released,
		// and re-arms the timer each such frame.
		if((!gameObject.collider.Raycast(ray, out hit, 100000000.0f))||(Input.GetMouseButtonUp(0))){
			timer=6;
			tk2dSprite mysprite=gameObject.GetComponent<tk2dSprite>();
			if(mysprite!=null){
				mysprite.color=new Color(1f,1f,1f,1f);
			}
		}
		// Because the branch above re-arms it every frame the pointer is off, it only reaches 0
		// five frames after the pointer is back over the button with no release.
		if(timer>0){
			timer-=1f;
			if(timer<=0){
				tk2dSprite mysprite=gameObject.GetComponent<tk2dSprite>();
				if(mysprite!=null){
					mysprite.color=new Color(1f,1f,1f,1f);
				}
			}
		}
	}

	/// <summary>
	/// PlayerPrefs returns an empty string for a missing key, so an absent or unknown "gameId"
	/// falls back to the match value.
	/// </summary>
	public static string GetClientId()
	{
		if(PlayerPrefs.GetString("gameId") == "match") return "YOUR_CLIENT_ID_MATCH";
		else if(PlayerPrefs.GetString("gameId") == "labyrinth") return "YOUR_CLIENT_ID_LABYRINTH";
		else if(PlayerPrefs.GetString("gameId") == "puzzle") return "YOUR_CLIENT_ID_PUZZLE";
		else if(PlayerPrefs.GetString("gameId") == "market") return "YOUR_CLIENT_ID_MARKET";
		else if(PlayerPrefs.GetString("gameId") == "bookduet") return "YOUR_CLIENT_ID_BOOKDUET";
		else return "YOUR_CLIENT_ID_MATCH";
	}
	/// <summary>
	/// Same lookup and fallback as GetClientId; the two must stay in step because the token request
	/// sends both.
	/// </summary>
	public static string GetClientSecret()
	{
		if(PlayerPrefs.GetString("gameId") == "match") return "YOUR_CLIENT_SECRET_MATCH";
		else if(PlayerPrefs.GetString("gameId") == "labyrinth") return "YOUR_CLIENT_SECRET_LABYRINTH";
		else if(PlayerPrefs.GetString("gameId") == "puzzle") return "YOUR_CLIENT_SECRET_PUZZLE";
		else if(PlayerPrefs.GetString("gameId") == "market") return "YOUR_CLIENT_SECRET_MARKET";
		else if(PlayerPrefs.GetString("gameId") == "bookduet") return "YOUR_CLIENT_SECRET_BOOKDUET";
		else return "YOUR_CLIENT_SECRET_MATCH";
	}
	
	/// <summary>
	/// Runs the whole login after the shrink animation; username and password are read first, so
	/// edits made during the shrink are not sent.
	/// </summary>
	IEnumerator Scaleback(){

		// Replaced by the member_id from the token response; only passed to analytics after a
		// successful child list.
		string member_id="temporaryid";

		string username=t_username.text;
		// The password comes from popuplogin, not from the t_password text mesh.
		string password=popuplogin.password;
		
		WWWForm form=new WWWForm();
		form.AddField("grant_type","password");
		form.AddField("client_id",GetClientId());
		form.AddField("client_secret",GetClientSecret());
		form.AddField("username",username);
		form.AddField("password",password);

		// Shrinks from 1.3 by 0.04 every 0.03 s: 1.26, 1.22 … 1.02, then 0.98 clamped to 1, so
		// eight steps, about 0.24 s.
		while (Mymultiplier>1){
			yield return new WaitForSeconds(0.03f);
			Mymultiplier-=0.04f;
			if(Mymultiplier<1){
				Mymultiplier=1;
			}
			MyScalerTarget.x=MyScaler.x*Mymultiplier;
			MyScalerTarget.y=MyScaler.y*Mymultiplier;
			MyScalerTarget.z=MyScaler.z*Mymultiplier;
			gameObject.transform.localScale=MyScalerTarget;
		}



		// Connectivity check on a fixed external page: any error sets time to 4, which fails the
		// <= 3 test; success sets 0. No elapsed time is measured.
		float time=0;
		WWW internet=new WWW("http://www.google.com/");
		yield return internet;
		if(internet.error!=null){
			BGM.Log("HTML ERROR : "+internet.url+" / "+internet.error);
			time=4;
		}
		else{
			time=0;
		}
		BGM.Log("*** Ping done : "+time);
		
		if(time<=3){
			
			BGM.Log("TRY URL:"+urlroot+"userToken");
			// Supplying a form makes this a POST.
			WWW mylink=new WWW(urlroot+"userToken",form);
			yield return mylink;
			if(mylink.error==null){
				BGM.Log("userToken response received");
				
				// Expects a JSON object; a body that deserializes to anything else makes the
				// IDictionary cast throw.
				IDictionary usersearch=(IDictionary)MiniJSON.Json.Deserialize(mylink.text);
				bufferme.SetTokens((string)usersearch["access_token"],(string)usersearch["refresh_token"]);
				member_id=(string)usersearch["member_id"];
				BGM.Log("Current access token set");

				
				bufferme.SetUsername(username);
				WWWForm dataform=new WWWForm();
				// Authorization is added to the form's own headers; the dummy field gives the POST
				// a non-empty body.
				Hashtable headers=dataform.headers;
				dataform.AddField("empty","empty");
				byte[] rawData = dataform.data;
				headers["Authorization"]="Bearer "+bufferme.GetToken();
				WWW datalink=new WWW(urlroot+"childList", rawData, headers);
				yield return datalink;
				
				if(datalink.error==null){
					BGM.Log(datalink.text);
					
					// Expects an array of objects with name and child_id; each child is stored at
					// its index, so response order sets the slots.
					List<object> childrenlist=(List<object>)MiniJSON.Json.Deserialize(datalink.text);
					for(int i=0;i<childrenlist.Count;i++){
						Dictionary<string, object> child = childrenlist[i] as Dictionary<string, object>;
						bufferme.SaveKidsNames(child["name"].ToString(),String.Empty,child["child_id"].ToString(),i);
					}
					// An empty list still stores a count of 0 and then selects slot 0.
					bufferme.SetMaxNrKids(childrenlist.Count);
					controlscrollbar.nperso=childrenlist.Count;
					bufferme.SetKidNameWithID(0);
					showhideselectedchild.selectedchildid=bufferme.GetKidNameId(bufferme.GetKidName());
					showhideselectedchild.lastselectedchild=-2;
					
					EasyAnalyticsExample.GAClicked("logged-in");
					EasyAnalyticsExample.GAUponLogin(member_id);
					
				}
				else if(datalink.error.Contains("401")){
					popupmessage.ErrorLogin401();
				}
				else{
					popupmessage.ErrorLogin();
				}
			}
			else if(mylink.error.Contains("401")){
				popupmessage.ErrorLogin401();
			}
			else{
				popupmessage.ErrorLogin();
			}
		}
		else{
			// Reached only when the connectivity check failed.
			popupmessage.ErrorNetwork();
		}
		// Runs after every branch, so the popup closes on success and on each handled error.
		popuplogin.PopupLogin.SetActiveRecursively(false);
		

	}
	
	/// <summary>
	/// Deactivating the object stops its coroutines, so this puts the scale back to rest if the
	/// shrink was cut short.
	/// </summary>
	void OnDisable () {
		Mymultiplier=1;
		MyScalerTarget.x=MyScaler.x*Mymultiplier;
		MyScalerTarget.y=MyScaler.y*Mymultiplier;
		MyScalerTarget.z=MyScaler.z*Mymultiplier;
		gameObject.transform.localScale=MyScalerTarget;
	}

	/// <summary>
	/// MyScaler is the rest size, MyScalerTarget the scratch vector written to localScale, and
	/// Mymultiplier the current factor between 1 and 1.3.
	/// </summary>
	private Vector3 MyScaler;
	private Vector3 MyScalerTarget;
	private float Mymultiplier;

}
