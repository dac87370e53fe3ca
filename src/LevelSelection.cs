/*
 * Difficulty menu: on each mouse release it raycasts from mCam through the pointer against the
 * back button and the three difficulty objects. It stores the chosen mode under "GameMode" in
 * PlayerPrefs, then plays a closing animation and loads the "game" scene. On Android the Escape
 * key acts like the back button and returns to "basicmenu".
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class LevelSelection : MonoBehaviour
{
	public GameObject easy;
	public GameObject medium;
	public GameObject hard;
	public GameObject mBtnBack;
	public Camera mCam;
	
	private bool mHasSelected;
	
	void Awake()
	{


	}
	
	void Start()
	{
		mHasSelected = false;
	}
	
		
	void Update()
	{
		
		Ray _Ray = mCam.ScreenPointToRay(Input.mousePosition);
		RaycastHit _Hit;

        bool bBackButtonPressed = ((Application.platform == RuntimePlatform.Android) && (Input.GetKeyUp(KeyCode.Escape)));

		if (bBackButtonPressed || Input.GetMouseButtonUp(0))	// felt up
		{
            if (bBackButtonPressed || mBtnBack.collider.Raycast(_Ray, out _Hit, 1e+08f))
            {
                Application.LoadLevel("basicmenu");
            }
            
			// Only the first hit, checked in easy, medium, hard order, is stored.
			if (easy.collider.Raycast(_Ray, out _Hit, 1e+08f))
			{
				PlayerPrefs.SetString("GameMode", "easy");
				mHasSelected = true;
			}
			else if (medium.collider.Raycast(_Ray, out _Hit, 1e+08f))
			{
				PlayerPrefs.SetString("GameMode", "medium");
				mHasSelected = true;
			}
			else if (hard.collider.Raycast(_Ray, out _Hit, 1e+08f))
			{
				PlayerPrefs.SetString("GameMode", "hard");
				mHasSelected = true;
			}
			PlayerPrefs.Save();
		}
		
		if (Input.GetMouseButtonUp(0) && mHasSelected)
			StartCoroutine("AnimationGame");
			
	}
	
	IEnumerator AnimationGame()
	{
		easy.transform.parent.animation.Blend("banner_close_l");
		medium.transform.parent.animation.Blend("banner_close_m");
		hard.transform.parent.animation.Blend("banner_close_r");
		GameObject t = GameObject.Find("title");
		Vector3 p = t.transform.position;
		p.y++;
		HOTween.To(t.transform,0.8f,"position",p);
		// The 1.2 s wait outlasts the 0.8 s title tween, so the title and banners finish moving
		// before the scene changes.
		yield return new WaitForSeconds(1.2f);
		Application.LoadLevel("game");
	}
	
	
}
