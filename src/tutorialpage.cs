/*
 * Awake loads three click sounds, finds tabs and pages by child name, shows the first tab and
 * starts an idle coroutine. Update handles input only while the tutorial node sits at z -1.9 and
 * neither popup is active. A tab switches only when both press and release hit its collider.
 * Dragging moves the active page by the finger's world-space y change each frame. After release
 * the page keeps moving by the last delta, shrinking by 0.95 per frame. The two scrolling pages
 * share the drag state fields.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Info menu with three tabs: the cyvalia page, the game guide and the tutorial. The first two
/// have vertical drag scrolling with momentum.
/// </summary>
public class tutorialpage : MonoBehaviour
{

    
	private AudioSource audioSource;
    private AudioSource audioSource2;
    private AudioClip soundbutton1, soundbutton2, soundbutton3;
    private AudioClip soundslide;

    
	private GameObject tab_cyvalia;
	private GameObject tab_guide;
	private GameObject tab_tutorial;

    private GameObject tab_cyvalia_select;
    private GameObject tab_guide_select;
    private GameObject tab_tutorial_select;

    private Camera m_ViewCamera;

    private GameObject cyvalia_root;
    private GameObject thegame_root;
	private GameObject tuto_root;


    private GameObject scrollingpage;
    private GameObject scrollingpage2;
    private float multiplier;
	private float startvecx;
    private Vector3 lastfingerpos;
    private Vector3 lastfingerpos2;
    private float vscrolldef;
    private bool vscrollbusy;
    private int buttonhit;
    private bool hscrollbusy;
    private float htravel;
    private bool donothtravel;
	/// <summary>
	/// Per-frame x change of the finger during horizontal dragging.
	/// </summary>
	private float scrollspeed = 0.2f;

	void Awake()
	{
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource2 = gameObject.AddComponent<AudioSource>();
        soundbutton1 = Resources.Load("sfx_menu_clic_01") as AudioClip;
        soundbutton2 = Resources.Load("sfx_menu_clic_02") as AudioClip;
        soundbutton3 = Resources.Load("sfx_menu_clic_03") as AudioClip;
        soundslide = Resources.Load("sfx_menu_slide") as AudioClip;
        vscrolldef = 0;
        buttonhit = 0;
        vscrollbusy = false;
        hscrollbusy = false;
        donothtravel = true;
        tab_cyvalia = HelperOblatraMenu.FindInChildren(gameObject, "01_tab_cyvalia");

		tab_guide = HelperOblatraMenu.FindInChildren(gameObject, "02_tab_guide");
		tab_tutorial = HelperOblatraMenu.FindInChildren(gameObject, "03_tab_tutorial");
		tab_cyvalia_select = HelperOblatraMenu.FindInChildren(tab_cyvalia, "tab_select");

		tab_guide_select = HelperOblatraMenu.FindInChildren(tab_guide, "tab_select");
		tab_tutorial_select = HelperOblatraMenu.FindInChildren(tab_tutorial, "tab_select");
		m_ViewCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

		tuto_root=HelperOblatraMenu.FindInChildren(gameObject, "tuto_makeamatch");
		cyvalia_root=HelperOblatraMenu.FindInChildren(gameObject, "cyvalia");
		scrollingpage=HelperOblatraMenu.FindInChildren(cyvalia_root, "scrollingpage");
		thegame_root=HelperOblatraMenu.FindInChildren(gameObject, "thegame");
		scrollingpage2 = HelperOblatraMenu.FindInChildren(thegame_root, "scrollingpage");
		BGM.Log("TUTOROOT: "+tuto_root.name);
		// Marks the page layout as not yet computed; SetPages sets it to 0.
		startvecx=-100000;
		Active_cyvaliaX ();
		StartCoroutine(MoveTutorial());
		
		
	}

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so it picks 0, 1 or 2, one of the
    /// three clicks.
    /// </summary>
    void PlayClickSound()
    {
        switch (Random.Range(0, 3))
        {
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

	void SetPages()
	{
		Vector3 testpos=Vector3.zero;
		
		testpos.x=0;
		testpos.y=0;
		testpos.z=0;
		// The screen's width in world units is the world x at the right screen edge minus the
		// world x at the left edge.
		multiplier=m_ViewCamera.ScreenToWorldPoint(testpos).x;
		testpos.x+=Screen.width;
		multiplier=m_ViewCamera.ScreenToWorldPoint(testpos).x-multiplier;
			tuto_root.SetActiveRecursively(true);
		startvecx=0;
		for(int i=1;i<9;i++)
		{
			if(tuto_root.active==true)
			{
				BGM.Log("Tutorial activate");
			}
			// Pages are named makeamatch_page01 to makeamatch_page08, and the loop stops at the
			// first one that is missing.
			GameObject aPage=HelperOblatraMenu.FindInChildren(tuto_root, "makeamatch_page0"+i.ToString());
			if(aPage==null)
				break;
			
			
			GameObject vectorpos=HelperOblatraMenu.FindInChildren(aPage, "placeme");
			GameObject bottom = HelperOblatraMenu.FindInChildren(aPage, "bottom");
			
		}
		
		
	}
	
	/// <summary>
	/// Shows the first tab without the analytics event, which is how Awake uses it; Active_cyvalia
	/// adds the event.
	/// </summary>
	void Active_cyvaliaX()
	{
		cyvalia_root.SetActiveRecursively(true);
		tuto_root.SetActiveRecursively(false);
		thegame_root.SetActiveRecursively(false);
        tab_cyvalia_select.SetActiveRecursively(true);
		tab_guide_select.SetActiveRecursively(false);
		tab_tutorial_select.SetActiveRecursively(false);

	}
	void Active_cyvalia()
	{
        EasyAnalyticsExample.GAClicked("about-cyvalia");
		Active_cyvaliaX();
	}
	void Active_about()
	{
        EasyAnalyticsExample.GAClicked("about-game");
		cyvalia_root.SetActiveRecursively(false);
		thegame_root.SetActiveRecursively(true);
		tuto_root.SetActiveRecursively(false);
        tab_cyvalia_select.SetActiveRecursively(false);
		tab_guide_select.SetActiveRecursively(true);
		tab_tutorial_select.SetActiveRecursively(false);

	}
	void Active_register()
	{
        EasyAnalyticsExample.GAClicked("about-howtoplay");
		cyvalia_root.SetActiveRecursively(false);
		thegame_root.SetActiveRecursively(false);
		tuto_root.SetActiveRecursively(true);
        tab_cyvalia_select.SetActiveRecursively(false);
		tab_guide_select.SetActiveRecursively(false);
		tab_tutorial_select.SetActiveRecursively(true);

	}

    void Update()
    {
        // Input is ignored unless the tutorial node sits at exactly z -1.9.
        if (controlscrollbar.tutorialnode.transform.localPosition.z != -1.9f)
            return;
        RaycastHit Hit;


        Ray uiRay = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

        // The ray is built first, but nothing is handled while the login or message popup is open.
        if (popuplogin.PopupLogin.active)
            return;
        if (popupmessage.PopupMessage.active)
            return;
        // When colliders overlap, the later checks override the earlier ones, so the third tab
        // wins.
        if (Input.GetMouseButtonDown(0))
        {
            if (tab_cyvalia.collider.Raycast(uiRay, out Hit, 100000000))
                buttonhit = 1;
            if (tab_guide.collider.Raycast(uiRay, out Hit, 100000000))
                buttonhit = 2;
            if (tab_tutorial.collider.Raycast(uiRay, out Hit, 100000000))
                buttonhit = 3;

        }
        if (Input.GetMouseButtonUp(0))
        {
            if (buttonhit == 1)
            {
                // The first tab reapplies its state even when it is already selected, but plays
                // the click only when it was not. The other two tabs do nothing when already
                // selected.
                if (tab_cyvalia.collider.Raycast(uiRay, out Hit, 100000000))
                {
                    if(tab_cyvalia_select.active == false)
                    {
                        PlayClickSound();
                    }
                    Active_cyvalia();
                }

            }
            if (buttonhit == 2)
            {
                if (tab_guide.collider.Raycast(uiRay, out Hit, 100000000))
                {
                    if (tab_guide_select.active == false)
                    {
                        PlayClickSound();
                        Active_about();
                    }

                }

            }
            if (buttonhit == 3)
            {
                if (tab_tutorial.collider.Raycast(uiRay, out Hit, 100000000))
                {
                    if (tab_tutorial_select.active == false)
                    {
                        PlayClickSound();
                        Active_register();
                    }
                }

            }
            // Cleared on every release, so a press that started outside the tabs can never trigger
            // one.
            buttonhit = 0;
        }
		// htravel is the x distance from lastfingerpos, and scrollspeed the change since the
		// previous frame.
		if(!donothtravel && tuto_root.active)
		{
        if (hscrollbusy)
        {
            if (!Input.GetMouseButtonUp(0))
            {
                Vector3 temppos = m_ViewCamera.ScreenToWorldPoint(Input.mousePosition);
                htravel = temppos.x - lastfingerpos.x;
				
				scrollspeed =temppos.x-lastfingerpos2.x;
				lastfingerpos2 =temppos;
            }
        }
		}

        if (thegame_root.activeSelf)
        {
            if (vscrollbusy)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    vscrollbusy = false;
                }
                else
                {


                    Vector3 temppos = m_ViewCamera.ScreenToWorldPoint(Input.mousePosition);
                    float vtravel = temppos.y - lastfingerpos.y;

                    lastfingerpos = temppos;

                    temppos = scrollingpage2.transform.localPosition;

                    // The game page's offset is clamped to 0 to 0.5, both while dragging and while
                    // coasting.
                    temppos.y += vtravel;
                    if (temppos.y < 0)
                        temppos.y = 0;
                    if (temppos.y > 0.5f)
                        temppos.y = 0.5f;
                    // The last frame's delta is kept so the page coasts after release.
                    vscrolldef = vtravel;
                    scrollingpage2.transform.localPosition = temppos;

                }
            }
            else
            {
                // A new press zeroes vscrolldef, so touching the page stops any coasting at once.
                if (Input.GetMouseButtonDown(0))
                {
                    vscrollbusy = true;
                    lastfingerpos = m_ViewCamera.ScreenToWorldPoint(Input.mousePosition);
                    vscrolldef = 0;
                }
                if (vscrolldef != 0)
                {

                    Vector3 temppos = scrollingpage2.transform.localPosition;
                    temppos.y += vscrolldef;
                    if (temppos.y < 0)
                        temppos.y = 0;
                    if (temppos.y > 0.5f)
                        temppos.y = 0.5f;
                    // Each frame moves the page by the current delta, then shrinks it by 5%. A
                    // delta of 0.1 moves 0.1, 0.095, 0.09025 and so on, adding up to about 2 units
                    // in all unless a clamp stops it.
                    vscrolldef *= 0.95f;
                    scrollingpage2.transform.localPosition = temppos;
                }
            }
        }
        // Checks active rather than activeSelf, unlike the game page above. Only one of the two
        // roots is shown at a time, so the shared vscrollbusy and lastfingerpos serve whichever
        // page is visible.
        if (cyvalia_root.active)
        {
            if (vscrollbusy)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    vscrollbusy = false;
                }
                else
                {


                    Vector3 temppos = m_ViewCamera.ScreenToWorldPoint(Input.mousePosition);
                    float vtravel = temppos.y - lastfingerpos.y;

                    lastfingerpos = temppos;

                    temppos = scrollingpage.transform.localPosition;

                    temppos.y += vtravel;
                    if (temppos.y < 0)
                        temppos.y = 0;
                    // While dragging, this page may reach 8.1; while coasting it stops at 7.6.
                    if (temppos.y > 8.1f)
                        temppos.y =8.1f;
                    vscrolldef = vtravel;
                    scrollingpage.transform.localPosition = temppos;

                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    vscrollbusy = true;
                    lastfingerpos = m_ViewCamera.ScreenToWorldPoint(Input.mousePosition);
                    vscrolldef = 0;
                }
                if (vscrolldef != 0)
                {

                    Vector3 temppos = scrollingpage.transform.localPosition;
                    temppos.y += vscrolldef;
                    if (temppos.y < 0)
                        temppos.y = 0;
                    if (temppos.y > 7.6f)
                        temppos.y = 7.6f;
                    vscrolldef *= 0.95f;
                    scrollingpage.transform.localPosition = temppos;
                }
            }
        }

        }

	/// <summary>
	/// Waits 0.05 seconds in an endless loop and does nothing else.
	/// </summary>
	IEnumerator MoveTutorial()
	{
		for (;;)
		{
			yield return new WaitForSeconds (0.05f);
		}

	}
}
