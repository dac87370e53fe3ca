/*
 * Logs out on a click released over the button, but only while no popup is open,
 * controlscrollbar.distance is at most 8, and neither the register nor the tutorial node sits at z
 * -1.9. It gives the same press feedback as the other menu buttons. Scaleback then fetches a
 * client-credentials token from urlroot+"implicitToken" and, if that succeeds, posts to
 * urlroot+"logout" carrying both tokens. Whatever the server answers, it then clears the local kid
 * list, stored tokens, selected child id and controlscrollbar.nperso.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class button_logout : MonoBehaviour {

	private AudioSource audioSource;
	private AudioClip soundbutton1;
	private AudioClip soundbutton2;
	private AudioClip soundbutton3;
	private Camera m_ViewCamera;
	private static GameObject testcam;
	private float timer;
	
	void Awake(){
		audioSource = gameObject.AddComponent<AudioSource>();
		soundbutton1 = Resources.Load("sfx_menu_clic_01") as AudioClip;
		soundbutton2 = Resources.Load("sfx_menu_clic_02") as AudioClip;
		soundbutton3 = Resources.Load("sfx_menu_clic_03") as AudioClip;
		MyScaler=gameObject.transform.localScale;
		m_ViewCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
	}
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

		// Each guard returns before any input handling, so the button ignores clicks in those
		// states.
		if(popuplogin.PopupLogin.active){
			return;
		}
		if(popupmessage.PopupMessage.active){
			return;
		}
		if(controlscrollbar.distance>8){
			return;
		}
		// Exact float comparison: a node blocks input only when its z is precisely -1.9.
		if(controlscrollbar.registernode.transform.localPosition.z==-1.9f){
			return;
		}
		if(controlscrollbar.tutorialnode.transform.localPosition.z==-1.9f){
			return;
		}

		// Fires on release, so a press that starts elsewhere and ends here still counts.
		if ((Input.GetMouseButtonUp(0))&&(gameObject.collider.Raycast(ray, out hit, 100000000.0f))){

			tk2dSprite mysprite=gameObject.GetComponent<tk2dSprite>();
			if(mysprite!=null){
				mysprite.color=new Color(1-0.5f,1-0.5f,1-0.5f,1-0.5f);
			}
			MyScalerTarget.x=MyScaler.x*1.3f;
			MyScalerTarget.y=MyScaler.y*1.3f;
			MyScalerTarget.z=MyScaler.z*1.3f;
			Mymultiplier=1.3f;
			gameObject.transform.localScale=MyScalerTarget;
			StartCoroutine("Scaleback");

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
		}
		
		if((!gameObject.collider.Raycast(ray, out hit, 100000000.0f))||(Input.GetMouseButtonUp(0))){
			timer=6;
			tk2dSprite mysprite=gameObject.GetComponent<tk2dSprite>();
			if(mysprite!=null){
				mysprite.color=new Color(1f,1f,1f,1f);
			}
		}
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
	IEnumerator Scaleback(){
		
		// Client-credentials grant with the same per-game id and secret as login; no user name or
		// password is sent.
		WWWForm form=new WWWForm();
		form.AddField("grant_type","client_credentials");
		form.AddField("client_id",button_loginok.GetClientId());
		form.AddField("client_secret",button_loginok.GetClientSecret());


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
		
		WWW mylink=new WWW(button_loginok.urlroot+"implicitToken",form);
		yield return mylink;
		// On any error the server logout is skipped, but the local clearing below still runs.
		if(mylink.error==null){
			IDictionary usersearch=(IDictionary)MiniJSON.Json.Deserialize(mylink.text);
			string currentaccesstoken=(string)usersearch["access_token"];
			
			WWWForm dataform=new WWWForm();
			Hashtable headers=dataform.headers;
			dataform.AddField("email",string.Empty);
			byte[] rawData = dataform.data;
			// The bearer value joins the fresh client token and the stored user token with a
			// slash.
			headers["Authorization"]="Bearer "+currentaccesstoken+"/"+bufferme.GetToken();
			WWW datalink=new WWW(button_loginok.urlroot+"logout", rawData, headers);
			// The logout response is awaited but not inspected.
			yield return datalink;
		}
		// Local logout happens whatever the requests returned, so a failed request still leaves
		// this device logged out.
		bufferme.SetMaxNrKids(0);
		bufferme.RemoveAllKids();
		bufferme.SetTokens(string.Empty,string.Empty);
		showhideselectedchild.selectedchildid=-1;
		controlscrollbar.nperso=0;
		EasyAnalyticsExample.GAClicked("logout");

	}
	
	/// <summary>
	/// Restores the rest scale if deactivation stops the shrink coroutine midway.
	/// </summary>
	void OnDisable () {
		Mymultiplier=1;
		MyScalerTarget.x=MyScaler.x*Mymultiplier;
		MyScalerTarget.y=MyScaler.y*Mymultiplier;
		MyScalerTarget.z=MyScaler.z*Mymultiplier;
		gameObject.transform.localScale=MyScalerTarget;
	}
	
	private Vector3 MyScaler;
	private Vector3 MyScalerTarget;
	private float Mymultiplier;
}
