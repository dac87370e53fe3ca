/*
 * Toggles background music. A click released over the button, while no popup is open and
 * controlscrollbar.distance is at most 8, gives the usual press feedback and starts Scaleback.
 * After the shrink, the presence of the "musiconoff" preference decides the direction: if the key
 * is present, music starts and the off icon hides; if it is absent, music stops and the icon
 * shows. Awake sets the icon from the same key, and this class only reads the key, never writes
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class button_musiconoff : MonoBehaviour {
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
		// Searched among this button's own children.
		icon_music_off= HelperOblatraMenu.FindInChildren(gameObject,"icon_music_off");

		MyScaler=gameObject.transform.localScale;
		m_ViewCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

		// Only the key's presence matters, not its stored value.
		if(!PlayerPrefs.HasKey("musiconoff")){
			icon_music_off.SetActiveRecursively(false);
		}
		else{
			icon_music_off.SetActiveRecursively(true);
		}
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
	/// <summary>
	/// Shrinks from 1.3 back to 1 in eight 0.03 s steps, then applies the toggle.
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

		// Checked after the animation, so the change lands about 0.24 s after release.
		if(PlayerPrefs.HasKey("musiconoff")){
			icon_music_off.SetActiveRecursively(false);
			BGM.StartMusic();
		}
		else{
			icon_music_off.SetActiveRecursively(true);
			BGM.StopMusic();
		}

	}

	/// <summary>
	/// Restores the rest scale if deactivation stops the coroutine midway; the toggle is then
	/// skipped too.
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

	/// <summary>
	/// Off indicator whose visibility mirrors the key's presence.
	/// </summary>
	private GameObject icon_music_off;
}
