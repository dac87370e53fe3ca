/*
 * Opens another app through a custom URL scheme when a click is released over the button, while no
 * popup is open and controlscrollbar.distance is at most 8. The press dims and enlarges the sprite
 * and plays a random click sound. Scaleback shrinks the button back over about 0.24 s, then logs
 * an analytics click and calls Application.OpenURL. OnDisable restores the rest scale if the
 * animation is cut short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class button_openmotherapp : MonoBehaviour {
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

		// Guards return before any input handling while a popup is open or the scrollbar has moved
		// more than 8.
		if(popuplogin.PopupLogin.active){
			return;
		}
		if(popupmessage.PopupMessage.active){
			return;
		}
		if(controlscrollbar.distance>8){
			return;
		}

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
			
			// Range(0,3) yields 0, 1 or 2, so one of the three clips always plays.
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
		
		// Re-arms the frame timer and resets the colour whenever the pointer leaves or the button
		// is released.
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
	/// <summary>
	/// The URL opens only after the shrink ends; if the object is deactivated first, the coroutine
	/// stops and nothing opens.
	/// </summary>
	IEnumerator Scaleback(){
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
		EasyAnalyticsExample.GAClicked("open-mother-app");
		// OpenURL returns nothing, so this code cannot tell whether another app handled the
		// scheme.
		Application.OpenURL("cyvalia.01://");
		
	}
	
	/// <summary>
	/// Restores the rest scale when deactivation interrupts the shrink.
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
