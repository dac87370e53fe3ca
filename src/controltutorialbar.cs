/*
 * Toggles a tutorial panel in the menu. A click on this object's collider opens it: the z depths
 * of three controlscrollbar nodes are swapped so the tutorial node takes -1.9, the play sprite is
 * hidden, quittab is shown and showme is set. A click on quittab reverses this through
 * PushTutoBack. A coroutine started in Awake loops forever, every 0.05 s easing the parent's
 * height from showme and Sunny_root's height from sunnyshow. Clicks are ignored while the login
 * popup, the message popup or the loading icons are active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class controltutorialbar : MonoBehaviour
{

	/// <summary>
	/// True holds Sunny_root at its rest height and false slides it down by up to 3 units. Opening
	/// the tutorial clears it and clicking quittab sets it again.
	/// </summary>
	public static bool sunnyshow = true;
	private GameObject Sunny_root;
	private AudioSource audioSource1;
	private AudioClip soundbutton1;

	private AudioSource audioSource2;
	private AudioClip soundbutton2;

	private GameObject quittab;
	
	private Camera m_ViewCamera;

	private float rot;
	private float sunnyrot;
	
	private GameObject father;
	private Vector3 initvec;
	
	/// <summary>
	/// Static so other scripts can read it; ScrollIn moves the parent toward its shown height while
	/// this is true.
	/// </summary>
	public static bool showme = false;

	
	void Awake ()
	{

		Sunny_root = GameObject.Find("Sunny_root");

		quittab = HelperOblatraMenu.FindInChildren(gameObject, "quittab");

		audioSource1 = gameObject.AddComponent<AudioSource>();
		soundbutton1 = Resources.Load("sfx_menu_clic_01") as AudioClip;
		
		audioSource2 = gameObject.AddComponent<AudioSource>();
		soundbutton2 = Resources.Load("sfx_menu_slide") as AudioClip;

		m_ViewCamera = GameObject.Find ("Main Camera").GetComponent<Camera>();
		
		// The parent is the object that ScrollIn moves. Placing it at y 0.47 here matches what the
		// coroutine computes at its starting angle of PI/2, so the first tick does not jump.
		father = gameObject.transform.parent.gameObject;

		initvec = father.transform.localPosition;
		initvec.y = 0.47f;
		father.transform.localPosition = initvec;

		showme = false;
		
		// The coroutine keeps running for as long as this object stays active; nothing here stops
		// it.
		StartCoroutine (ScrollIn());
		quittab.SetActiveRecursively(false);
	}

	void Start ()
	{
		PushTutoBack();
	}

	void PushTutoBack()
	{		
		quittab.SetActiveRecursively(false);
		controlscrollbar.PLAYSPRITE.SetActiveRecursively(true);
		showme = false;
		
		Vector3 registerpos = controlscrollbar.registernode.transform.localPosition;
		registerpos.z = 0.9f;
		controlscrollbar.registernode.transform.localPosition = registerpos;

		Vector3 selectionpos = controlscrollbar.selectionnode.transform.localPosition;
		selectionpos.z = -1.9f;
		controlscrollbar.selectionnode.transform.localPosition = selectionpos;
		
		Vector3 tutorialpos = controlscrollbar.tutorialnode.transform.localPosition;
		tutorialpos.z = 0.9f;
		controlscrollbar.tutorialnode.transform.localPosition = tutorialpos;
	}

	void Update()
	{	
		if (popuplogin.PopupLogin.active) { return; }
		if (popupmessage.PopupMessage.active) { return; }
		if (controlscrollbar.LoadingIcons) { return; }
		
		Ray ray = m_ViewCamera.ScreenPointToRay (Input.mousePosition);
		if( Input.GetMouseButtonUp(0) )
		{
		RaycastHit hit;
			// Whether quittab is active also serves as the tutorial's open state.
			if (quittab.active)
			{
				if (quittab.collider.Raycast (ray, out hit, 1e8f))
				{	
				
					// Both audio sources play at once, layering the click and slide sounds.
					sunnyshow = true;
					
					audioSource1.clip = soundbutton1;
					audioSource1.Play();
					audioSource2.clip = soundbutton2;
					audioSource2.Play();
					
					PushTutoBack();
				}
			}
			else
			{
				// Exact float equality, so the open click only works while both nodes sit at y
				// 0.47; any other height ignores it.
				if (controlscrollbar.registernode.transform.localPosition.y != 0.47f) { return; } 
				if (controlscrollbar.tutorialnode.transform.localPosition.y != 0.47f) { return; } 
				if (gameObject.collider.Raycast (ray, out hit, 1e8f))
				{	
					EasyAnalyticsExample.GAClicked("about");
					sunnyshow = false;
				
					audioSource1.clip = soundbutton1;
					audioSource1.Play();
					audioSource2.clip = soundbutton2;
					audioSource2.Play();

					Vector3 registerpos = controlscrollbar.registernode.transform.localPosition;
					registerpos.z = 0.9f;
					controlscrollbar.registernode.transform.localPosition = registerpos;

					Vector3 selectionpos = controlscrollbar.selectionnode.transform.localPosition;
					selectionpos.z = 0.9f;
					controlscrollbar.selectionnode.transform.localPosition = selectionpos;
					
					Vector3 tutorialpos = controlscrollbar.tutorialnode.transform.localPosition;
					// This is the reverse of PushTutoBack, which gives -1.9 to the selection node
					// and 0.9 to the other two.
					tutorialpos.z = -1.9f;
					controlscrollbar.tutorialnode.transform.localPosition = tutorialpos;
					
					controlscrollbar.PLAYSPRITE.SetActiveRecursively(false);
					quittab.SetActiveRecursively(true);
					showme = true;

				}
			}
		}
	}

	IEnumerator ScrollIn ()
	{	
	
		rot = Mathf.PI/2;
		sunnyrot = 0;
			
		while (true)
		{

			//tutorialcards
			Vector3 initvec = father.transform.localPosition;
			// Worked values: rot = PI/2 gives y = 0.47, and rot = 0 gives y = 0.47 + 0.9 = 1.37,
			// so showing raises the parent.
			initvec.y =  0.47f + 0.9f*(1-Mathf.Sin(rot));
			father.transform.localPosition = initvec;

			if (showme == false)
			{
				// rot changes by 0.2 rad per tick with no lower clamp. Eight steps down from PI/2
				// (about 1.571) end near -0.03, which leaves y a little above 1.37.
				if (rot < Mathf.PI/2)
					rot += 0.2f;
			}
			else
			{
				if (rot > 0)
					rot -= 0.2f;
			}
			
			yield return new WaitForSeconds(0.05f);
			
			
			
			//sunny
			initvec = Sunny_root.transform.localPosition;
			initvec.y =  0.2877047f - 3*Mathf.Sin(sunnyrot);
			Sunny_root.transform.localPosition = initvec;			
			
			if (sunnyshow == false)
			{
				if (sunnyrot < Mathf.PI/2)
					sunnyrot += 0.2f;
			}
			else
			{
				if (sunnyrot > 0)
					sunnyrot -= 0.2f;
				
				// The clamp returns Sunny to exactly 0.2877047. On hiding, sunnyrot stops at about
				// 1.6, the first step past PI/2, giving y of about 0.2877 - 3*0.9996, roughly
				// -2.71.
				if (sunnyrot < 0)
					sunnyrot= 0;
			}
		}
	}


}
