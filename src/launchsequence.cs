/*
 * Runs once per menu load. It shows the guest label, probes connectivity, then restores the child
 * list from saved data when offline. Online with a stored token, it fetches the child list from
 * the server, refreshing the access token once if rejected, and saves the result.
 * launchsequencedone signals when this finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class launchsequence : MonoBehaviour
{
	private GameObject selectedchild;
	private tk2dTextMesh selectedchildtext;

	public static bool launchsequencedone = false;

	void Awake()
	{
		// Reset in Awake because the flag is static and would otherwise stay true from an earlier
		// load of the scene.
		launchsequencedone = false;
		selectedchild = GameObject.Find("selectedchild");
		selectedchildtext = HelperOblatraMenu.FindInChildren(selectedchild,"TextMesh").GetComponent<tk2dTextMesh>();
	}
	
	void Start ()
	{
		EasyAnalyticsExample.GASendPage("MENU");	
		StartCoroutine (LaunchSequence());
	}

	void ForceText(tk2dTextMesh mesh, string str)
	{
		mesh.text = str;
		// Growing maxChars before Commit keeps longer strings from being cut off.
		mesh.maxChars = str.Length; // your new text may be longer than the original
		mesh.Commit();
	}
	
	IEnumerator LaunchSequence ()
	{
		
		BGM.Log("*** Start Launchscene");
		WWW datalink = null;
		bool runsaved = true;
		bool runtoken = false;

		ForceText(selectedchildtext,localization.GetTextWithKey("COMMON_PROFIL_GUEST"));
			
		if (bufferme.GetMaxNrKids() == 0) { runsaved = false; }

		float time = 0;
		
		WWW internet;
        internet = new WWW("http://www.google.com/");
        yield return internet;
		
		if (internet.error != null)
        {
		// time works as a flag: 4 when the probe fails and 0 when it succeeds. With no network,
		// time is 4, so runsaved becomes true and the token branch is skipped.
		time = 4;
		}
		else
		{
		time = 0;
		}
		string token = bufferme.GetToken();
		string refresh  = bufferme.GetRefresh();		

		// Reset so that when neither branch below runs, the scroll bar shows no children.
		controlscrollbar.nperso = 0;

		if (time >= 3) { runsaved = true; }
		else { runsaved = false; }
		
		if (token != string.Empty && time <= 3)
		{
			BGM.Log("*** Tokens found");	
		
			WWWForm dataform = new WWWForm();
			Hashtable headers = dataform.headers;
			// The dummy field gives the request a body, so WWW sends it as a POST carrying the
			// Authorization header.
			dataform.AddField("empty","empty");
			byte[] rawData = dataform.data;
			headers["Authorization"] = "Bearer "+bufferme.GetToken();
			datalink = new WWW(button_loginok.urlroot+"childList", rawData, headers);
		    yield return datalink;
		
			if (datalink.error == null)
			{
				BGM.Log("*** Tokens is valid");
				runsaved = false; runtoken = true;
			}
			else
			{
				BGM.Log("*** Tokens INVALID, try refresh");

				
				// Form-encoded refresh request. On success only the access token is replaced, and
				// the stored refresh token is kept.
				WWWForm dataform2 = new WWWForm();
				dataform2.AddField("grant_type","refresh_token");
				dataform2.AddField("client_id",button_loginok.GetClientId());
				dataform2.AddField("client_secret",button_loginok.GetClientSecret());
				dataform2.AddField("refresh_token",bufferme.GetRefresh());
				datalink = new WWW(button_loginok.urlroot+"refreshToken",dataform2);
				yield return datalink;
				
				if (datalink.error == null)
				{
					BGM.Log("*** Token refreshed");
					IDictionary dSearch = (IDictionary)MiniJSON.Json.Deserialize(datalink.text);
					bufferme.SetTokens((string)dSearch["access_token"],bufferme.GetRefresh());
					BGM.Log("Current access token updated");

				
					
					WWWForm dataform3 = new WWWForm();
					Hashtable headers3 = dataform3.headers;
					dataform3.AddField("empty","empty");
					byte[] rawData3 = dataform3.data;
					headers3["Authorization"] = "Bearer "+bufferme.GetToken();
					datalink = new WWW(button_loginok.urlroot+"childList", rawData3, headers3);
				    yield return datalink;
				
					if (datalink.error == null)
					{
					BGM.Log("*** Token refreshed VALID");
						runsaved = false; runtoken = true;
					}
					else
					{
						// If the refreshed token is also rejected, the login popup opens with its
						// login panel rather than the forgot panel.
						popuplogin.showlogin = true;
						popuplogin.PopupLogin.SetActiveRecursively(true);
					}
				}
				else
				{
					BGM.Log("Token invalid");
					// Both flags false means no child list is built from either source.
					runsaved = false; runtoken = false;
				}		
			}
		}
		
		if (runsaved ==true)
		{
			//CREATE CHILD LIST FROM SAVED

			BGM.Log("TRY AND FIN CHILDREN: "+bufferme.GetMaxNrKids());
			controlscrollbar.nperso = bufferme.GetMaxNrKids();
			// With zero saved kids, nperso is 0 and lastnperso is -1.
			controlscrollbar.lastnperso = bufferme.GetMaxNrKids()-1;

			// An id of -1 means the stored kid name is not in the list, so the first kid (id 0) is
			// selected. lastselectedchild is set to -2 in both branches.
			if (bufferme.GetKidNameId(bufferme.GetKidName()) == -1)
			{
				bufferme.SetKidNameWithID(0);
				showhideselectedchild.selectedchildid = bufferme.GetKidNameId(bufferme.GetKidName());
				showhideselectedchild.lastselectedchild = -2;
			}
			else
			{		
				showhideselectedchild.lastselectedchild = -2;
				showhideselectedchild.selectedchildid = bufferme.GetKidNameId(bufferme.GetKidName());
			}
		}

		else  if (runtoken == true && datalink != null)
		{	
			// The response is parsed as a JSON array of objects with name and child_id fields.
			// Each one is saved at index i, so an empty array stores a count of 0.
			List<object> mylist = (List<object>)MiniJSON.Json.Deserialize(datalink.text);
		
			for ( int i = 0; i<mylist.Count ; i++) 
			{
				Dictionary<string, object> child = mylist[i] as Dictionary<string, object>;
	
				bufferme.SaveKidsNames(child["name"].ToString(),string.Empty,child["child_id"].ToString(),i);									
			}
		BGM.Log("*** CREATE CHILD LIST FROM TOKEN/SERVER: "+mylist.Count);	
		bufferme.SetMaxNrKids(mylist.Count);
		controlscrollbar.nperso = mylist.Count;		

		BGM.Log("KID NAME AND ID :"+bufferme.GetKidName()+" "+bufferme.GetKidNameId(bufferme.GetKidName()));

			if (bufferme.GetKidNameId(bufferme.GetKidName()) == -1)
			{
				bufferme.SetKidNameWithID(0);
				showhideselectedchild.selectedchildid = bufferme.GetKidNameId(bufferme.GetKidName());
				showhideselectedchild.lastselectedchild = -2;
			}
			else
			{		
				showhideselectedchild.lastselectedchild = -2;
				showhideselectedchild.selectedchildid = bufferme.GetKidNameId(bufferme.GetKidName());
			}


		}
	
	// Set on every path, including failures and the case where the login popup was opened.
	launchsequencedone = true;
	}
}
