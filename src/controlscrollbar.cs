/*
 * Lays out, scrolls and highlights a horizontal strip of child-name icons, and publishes shared
 * state through static fields that the button scripts read. When nperso differs from lastnperso,
 * LoadAndMoveChildren rebuilds the strip: it destroys the old icons and creates one copy of the
 * "dynamic" template per child, placed left to right and sized to its text. Update swaps logon and
 * logout by child count, then handles dragging with inertia and arrow taps with a decaying push.
 * The strip's x is clamped between a width-based limit and 0, and the selected child's label is
 * shown green.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class controlscrollbar : MonoBehaviour
{
	
    AudioSource audioSource2;
    AudioClip soundbutton2;					
	
  // Reference
	Camera m_ViewCamera;
	Vector3 startpos;
	Vector3 newpos;	
	bool dragstarted=false;
	/// <summary>
	/// distance sums the pointer's horizontal pixel travel since the press, until it reaches 20;
	/// button_selectchild reads it to tell a drag from a tap.
	/// </summary>
	public static float distance=0;
	
	float difference=0;
	
	public static int nperso;
	/// <summary>
	/// lastnperso is the count the current icons were built for. It starts at 1, so with nperso at
	/// 0 the first frame still triggers a rebuild that shows the register and guest layout.
	/// </summary>
	public static int lastnperso=1;
	
	float screenwidth;
	GameObject[] currenticons;
	GameObject scrollbg;
		GameObject dynamic;
		public static GameObject guest;
		GameObject logon;
		GameObject logout;
		
		GameObject arrowleft;
		GameObject arrowright;
		
		/// <summary>
		/// xposfull is the total laid-out width of the icons, set at the end of each rebuild; it
		/// fixes how far left the strip may scroll.
		/// </summary>
		float xposfull;
		/// <summary>
		/// LoadingIcons stays true while the icons are being rebuilt, and the input handlers here
		/// and in the other bars skip work while it is set.
		/// </summary>
		public static bool LoadingIcons=false;
		
/// <summary>
/// displaytryingtoload blocks Update from restarting the loader on every frame while the web
/// request is still pending, before LoadingIcons is set.
/// </summary>
bool displaytryingtoload=false;
public static GameObject registernode;	
public static GameObject selectionnode;	
public static GameObject tutorialnode;	

public static GameObject PLAYSPRITE;	

/// <summary>
/// scrollnamespower is a per-frame x push from the arrow taps; Update multiplies it by 0.85 each
/// frame.
/// </summary>
public static float scrollnamespower=0;

         void Awake()
        {
		
		displaytryingtoload=false;
		
        audioSource2 = this.gameObject.AddComponent<AudioSource>();
        soundbutton2 = Resources.Load("sfx_menu_slide") as AudioClip;		
	registernode = GameObject.Find("registernode");
	selectionnode = GameObject.Find("selectionnode");
	tutorialnode = GameObject.Find("tutorialnode");
	PLAYSPRITE = GameObject.Find("PLAYSPRITE");


logon=HelperOblatraMenu.FindInChildren(this.gameObject.transform.parent.gameObject,"logon");
 logout=HelperOblatraMenu.FindInChildren(this.gameObject.transform.parent.gameObject,"logout");
 
        m_ViewCamera = GameObject.Find("Main Camera").camera;
         scrollbg= GameObject.Find("scrollbgbar");
         dynamic= HelperOblatraMenu.FindInChildren(this.gameObject, "dynamic");
        dynamic.SetActiveRecursively(false);
          guest= HelperOblatraMenu.FindInChildren(this.gameObject, "guest");
	
	Vector3 screenedge;
	
// The width is capped at 1.5 times the screen height; for example, 2400×1080 uses 1620 px. Twice
// the world x of that screen point becomes screenwidth for all the layout math.
if(Screen.width>Screen.height*1.5f)
screenedge.x=Screen.height*1.5f;
else
screenedge.x=Screen.width;

screenedge.y=0;
screenedge.z=0;

screenedge = m_ViewCamera.ScreenToWorldPoint(screenedge);	
screenwidth=screenedge.x*2;
	
GameObject parenttut=  this.gameObject.transform.parent.gameObject;
arrowleft= HelperOblatraMenu.FindInChildren(parenttut, "arrowleft");
arrowright= HelperOblatraMenu.FindInChildren(parenttut, "arrowright");
	scrollnamespower=0;
	
        }

    // Update is called once per frame
    void Update()
    {
		
	   if(launchsequence.launchsequencedone)
		{
        if(nperso <=0)
        {
			// With no children, the kid name is forced to "GUEST" and the log-on control is shown.
			if(bufferme.GetKidName() != "GUEST")
				{
					bufferme.SetKidName("GUEST");
				}
            logon.SetActiveRecursively(true);
            logout.SetActiveRecursively(false);
        }
        else
        {
            logon.SetActiveRecursively(false);
            logout.SetActiveRecursively(true);
        }
		
		}
	
	   if(LoadingIcons)
           return;
		   
		   
 // A changed count restarts the loader from scratch, and StopAllCoroutines drops any rebuild
 // already in progress.
 if(nperso!=lastnperso && displaytryingtoload==false)
{
 StopAllCoroutines();
 StartCoroutine("LoadAndMoveChildren");   
}
		if(popuplogin.PopupLogin.active)
				return;
		if(popupmessage.PopupMessage.active)
				return;
		
        // Check Inputs / Touches
        Ray viewRay;
        RaycastHit viewHit;
        viewRay = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

		Vector3 vectorgoal;
		if (dragstarted)
		{
								// While the pointer stays over the background, the strip moves by
								// the world-space delta between the last and current pointer
								// positions, and startpos then becomes the current position, so
								// the strip follows the finger one to one. Leaving the background
								// ends the drag.
								if (scrollbg.collider.Raycast(viewRay, out viewHit, 1.0E+8F))
            {				
			

						vectorgoal=m_ViewCamera.ScreenToWorldPoint(startpos);

newpos=m_ViewCamera.ScreenToWorldPoint(Input.mousePosition);

if(distance<20)
{
	distance+=Mathf.Abs(Input.mousePosition.x-startpos.x);
	if(distance>=20)
	{
  		// maxpos = −(xposfull − screenwidth × 1.3 / 2.2). With xposfull 10 and screenwidth 8, that
  		// is about −5.27; content narrower than the view gives a positive value, which is clamped
  		// to 0, and then the slide sound does not play.
  		float maxpos=-(xposfull-(screenwidth*1.3f/2.2f));
		if(maxpos>0) maxpos=0;
		if(maxpos<0)
		{
		audioSource2.clip = soundbutton2;
		audioSource2.Play();
		}
	}
}


difference=(newpos.x-vectorgoal.x);

vectorgoal=this.gameObject.transform.localPosition;

vectorgoal.x+=difference;
this.gameObject.transform.localPosition=vectorgoal;

startpos=Input.mousePosition;
}
else
{
dragstarted=false;
}

		}
		else
		{
			distance=0;
			// After release, the last drag delta carries on and decays 15% per frame (0.1, 0.085,
			// 0.072, …), which gives the strip inertia.
			difference=difference*0.85f;
			
			vectorgoal=this.gameObject.transform.localPosition;
vectorgoal.x+=difference;

this.gameObject.transform.localPosition=vectorgoal;
		}
		
		
		float maxpos2=-(xposfull-(screenwidth*1.3f/2.2f));
		if(maxpos2>0) maxpos2=0;

		vectorgoal=this.gameObject.transform.localPosition;
		
		
		if(scrollnamespower!=0)
		{
			vectorgoal.x+=scrollnamespower;
			scrollnamespower=scrollnamespower*0.85f;
			// Below 1e-4, the value snaps to exactly 0, which is the condition button_selectchild
			// waits for. One arrow tap of 0.05 moves the strip about 0.05 / 0.15 ≈ 0.33 units in
			// total.
			if(scrollnamespower>-0.0001f && scrollnamespower<0.0001f)
				scrollnamespower=0;
		}
		
		
		
		// The strip's x stays within [maxpos2, 0], so its left edge never moves right of the start
		// and it never scrolls past the last icon.
		if(vectorgoal.x>0)
		vectorgoal.x=0;
		if(vectorgoal.x<maxpos2)
		vectorgoal.x=maxpos2;

        this.gameObject.transform.localPosition = vectorgoal;
		
// Arrows take priority over the background. The left arrow gives a positive push, which moves the
// strip right to reveal earlier names.
if (Input.GetMouseButtonDown(0))
		{
			      if (arrowleft.active && arrowleft.collider.Raycast(viewRay, out viewHit, 1.0E+8F))
				  {
					scrollnamespower=0.05f;
				  }
				  else
			      if (arrowright.active && arrowright.collider.Raycast(viewRay, out viewHit, 1.0E+8F))
				  {
					scrollnamespower=-0.05f;
				  }
				  else
			      if (scrollbg.collider.Raycast(viewRay, out viewHit, 1.0E+8F))
				  {
					startpos=Input.mousePosition;
					dragstarted=true;
					distance=0;
				  }
		}
		
		if (Input.GetMouseButtonUp(0))
		{
					 dragstarted=false;
		}
	
		if(LoadingIcons==false && currenticons!=null)
		{
		for(int i=0;i<currenticons.Length;i++)
		{
		GameObject obj2= HelperOblatraMenu.FindInChildren(currenticons[i], "Plane");
		tk2dSlicedSprite prot2= obj2.GetComponent<tk2dSlicedSprite>();
		// Labels are recolored every frame: the icon at index selectedchildid gets the green
		// sprite, and every other icon gets yellow and a BoxCollider if it lacks one.
		if(i!=showhideselectedchild.selectedchildid)
		{
		if(obj2.collider==null)
		obj2.AddComponent<BoxCollider>();
		
		prot2.spriteId = prot2.GetSpriteIdByName("etiquette_jaunef");
		}
		else
		{
		prot2.spriteId = prot2.GetSpriteIdByName("etiquette_verte");
		}
		}
		}
		
    }

	
public void KillMyRoutines()
{
StopAllCoroutines();
}	
		
    /// <summary>
    /// currentnperso is captured at the start, so the layout uses one consistent count even if
    /// nperso changes while the request is pending.
    /// </summary>
    IEnumerator LoadAndMoveChildren()
    {	
	displaytryingtoload=true;
	int i=0;
	int currentnperso=nperso;
	
float time=0;
BGM.Log("LoadAndMove");

 WWW internet;
 internet = new WWW("http://www.google.com/");
// The rebuild goes ahead only after this request completes, whether or not it returns an error.
yield return internet;

if(internet.error!=null)
{
time=4;
}
else
{
	  time=0;
}
	
	LoadingIcons=true;

      //Destroy dynamically told
    if(currenticons!=null)
    {
		BGM.Log("Destroy "+lastnperso);
        // The loop destroys lastnperso icons, the count from the previous build, before the array
        // is replaced.
        for(i=0;i<lastnperso;i++)
        {
			 Destroy(currenticons[i]);
        }
    }
	
    currenticons=new GameObject[currentnperso];
	
	Vector3 vec=logon.transform.localPosition;
	vec.x=-(screenwidth*0.95f/2.0f);

	logon.transform.localPosition=vec;
	logout.transform.localPosition=vec;
	
	vec=guest.transform.localPosition;
	// The guest icon sits 0.4 × (count + 1) right of the left edge; with two children, that is
	// 1.2. Its y is 0.298 when there are no children and −3 otherwise.
	vec.x=-(screenwidth*0.95f/2.0f)+0.4f*(currentnperso+1);
	
	if(currentnperso==0)
	{
	registernode.SetActiveRecursively(false);
	// Turning registernode off and then on makes its components run OnEnable again.
	registernode.SetActiveRecursively(true);
	vec.y=0.298293f;
	}
	else
	{
	registernode.SetActiveRecursively(false);
	vec.y=-3f;
	}
	
	guest.transform.localPosition=vec;
	
		BGM.Log("Trying to load :"+currentnperso);
	
	
	// Each icon advances xpos by 0.62 × text width, takes that position as its centre, then
	// advances by the same amount again. For a text width of 1.0, the icon centre is 0.62 past the
	// previous end, and the next icon starts 1.24 after the previous one.
	float xpos=-(screenwidth*0.95f/2.0f)+0.5f;
	
	for( i=0; i<currentnperso; i++)
    {

    currenticons[i] = Instantiate(dynamic) as GameObject;
                    currenticons[i].SetActiveRecursively(true);
					  currenticons[i].transform.parent=this.gameObject.transform;

currenticons[i].name=bufferme.LoadKidsName(i);
				  
									  Vector3 vec2=logon.transform.localPosition;
					  vec2.z=0.69165f;
					  
					GameObject textobj= HelperOblatraMenu.FindInChildren(currenticons[i], "TextMesh");
				tk2dTextMesh mesh = textobj.GetComponent<tk2dTextMesh>();
				ForceText(mesh, currenticons[i].name);		
				// The collider added here supplies the bounds that are read just below to measure
				// the text width.
				textobj.AddComponent<BoxCollider>();
				
				
		GameObject baselinesprite= HelperOblatraMenu.FindInChildren(currenticons[i], "Plane");
		
    tk2dSlicedSprite sprite;
    sprite = baselinesprite.GetComponent<tk2dSlicedSprite>();
    	Vector2 dim2 = sprite.dimensions;
		
		
		
			  xpos+=textobj.collider.bounds.size.x*0.62f;
			  
		 vec2.x=xpos;				
					xpos+=textobj.collider.bounds.size.x*0.62f;	
					
					
		
					  currenticons[i].transform.localPosition=vec2;
					  
    // The sliced background's width is derived from the measured text width, so longer names get
    // wider labels.
    dim2.x = (textobj.collider.bounds.size.x*900f);

                    sprite.dimensions = dim2;

					  baselinesprite.AddComponent<BoxCollider>();
					
					
	}					
	xposfull=xpos-(-(screenwidth*0.95f/2.0f)+0.5f);
					
      // Input stays blocked for this half second; lastnperso is updated only afterwards, which
      // marks the rebuild as matching nperso.
      yield return new WaitForSeconds(0.5f);      
	  lastnperso=currentnperso;
	displaytryingtoload=false;
	LoadingIcons=false;
      yield return new WaitForSeconds(1f);      
	
    }


/// <summary>
/// maxChars is set to the string length so tk2dTextMesh does not cut off long names, and Commit
/// rebuilds the mesh with the new text.
/// </summary>
static void ForceText(tk2dTextMesh mesh, string str)
         {
         	        mesh.text = str;
	mesh.maxChars = str.Length;   
	        mesh.Commit();    
         }
}
