/*
 * Reads a country code from an Android Java helper in Awake and saves it to PlayerPrefs, then in
 * Start picks a splash texture from the system language and that code. The "Plane" sprite fades
 * in, and then the "island" level loads. Awake must run first, because Start reads the saved code
 * and uses the plane and sprite that Awake finds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class chargeSplash : MonoBehaviour {
	AndroidJavaClass jUnityPlayer;
  	AndroidJavaObject jUnityActivity;
	AndroidJavaClass jGetCountry;
  	GameObject plane;
	tk2dSprite sprite;
	float alpha = 0;
	
	void Awake() {
  		jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
  		jUnityActivity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		jGetCountry = new AndroidJavaClass("com.getcountrycode.getcode");
		jGetCountry.CallStatic("registerMainActivity", jUnityActivity);
		String code = jGetCountry.CallStatic<String>("getCountry");
		// Keeps only the text after the first underscore, so "en_CO" becomes "CO". With no
		// underscore, IndexOf returns -1 and the whole string is kept.
		code = code.Substring(code.IndexOf("_") + 1);
		
		PlayerPrefs.SetString("countrycode", code);
		PlayerPrefs.Save();
		
		Application.targetFrameRate=60;

		plane = GameObject.Find("Plane");
		sprite = plane.GetComponent<tk2dSprite>();
		// The plane starts transparent and inactive, so nothing shows before Start picks a
		// texture.
		sprite.color = new Color(1, 1, 1, 0);
		plane.active = false;
	}
	
	// Use this for initialization
	void Start() {
		Texture2D texture = new Texture2D(1,1);
		switch(Application.systemLanguage) {
	      case SystemLanguage.Spanish:
			switch(PlayerPrefs.GetString("countrycode")) {
				case "CO":
					texture = Resources.Load("splash_co") as Texture2D;
					break;
				
				case "VE":
					texture = Resources.Load("splash_ve") as Texture2D;
					break;
				
	 			default:
	        		texture = Resources.Load("splash_es") as Texture2D;
	        		break;
			}
      		break;
			
	      case SystemLanguage.Indonesian:
			texture = Resources.Load("splash_id") as Texture2D;
      		break;

	      default:
			switch(PlayerPrefs.GetString("countrycode")) {
				case "PH":
					texture = Resources.Load("splash_3plus") as Texture2D;
					break;
				
				case "ZA":
					texture = Resources.Load("splash_3plus") as Texture2D;
					break;
				
				default:
	        		// A null texture leaves the plane's current material texture in place, because
	        		// the check at the next step skips the assignment.
	        		texture = null;
	        		break;
			}
			break;
		}
      	
	    if (texture != null) {
	      	plane.renderer.material.mainTexture = texture;
		} 
		
		sprite.color = new Color(1, 1, 1, 0);
		plane.active = true;
		
		StartCoroutine( "JustWait" );
	}
	
	// Update is called once per frame
	void Update() {

	}
	
	IEnumerator JustWait() {
		while(alpha < 1) {
			// Alpha rises by 0.05 every 0.03 seconds, so the fade takes about 20 steps, or roughly
			// 0.6 seconds. The clamp stops it from going past 1.
			alpha += 0.05f;
			if (alpha > 1) 
				alpha = 1;
			sprite.color = new Color(1, 1, 1, alpha);
		
			yield return new WaitForSeconds(0.03f);
		}
	
		// The splash stays fully visible for half a second before the level loads.
		yield return new WaitForSeconds(0.5f);	

		Application.LoadLevelAsync("island");
	}
}
