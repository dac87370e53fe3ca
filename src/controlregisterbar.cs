/*
 * Slides the register panel (the parent object) and swaps it with the selection and tutorial
 * views. ScrollIn runs for as long as the object stays active, easing the parent's y according to
 * the static showme flag. Tapping the collider opens the register view: registernode moves to z
 * -1.9, selectionnode and tutorialnode move to 0.9, PLAYSPRITE is hidden and quittab appears.
 * Tapping quittab reverses those steps. On enable and on application pause, either the download
 * page or the open page is hidden, depending on urlscheme.validatescheme.
 */
using UnityEngine;
using System.Collections;

public class controlregisterbar : MonoBehaviour {
  AudioSource audioSource1;
    AudioClip soundbutton1;					
  AudioSource audioSource2;
    AudioClip soundbutton2;					

	
  // Reference
	Camera m_ViewCamera;
	
	/// <summary>
	/// rot is the phase angle that ScrollIn maps to a y offset; π/2 is the rest position.
	/// </summary>
	float rot=0;
	GameObject father;
	GameObject quittab;
	
	GameObject reg_download;
	GameObject reg_open;
	
	/// <summary>
	/// showme is static, so other scripts can read whether the register panel is open.
	/// </summary>
	public static bool showme=false;
	
	Vector3 initvec;

         void Awake()
        {
father=this.gameObject.transform.parent.gameObject;
quittab=HelperOblatraMenu.FindInChildren(this.gameObject,"quittab");
             audioSource1 = this.gameObject.AddComponent<AudioSource>();
         soundbutton1 = Resources.Load("sfx_menu_clic_01") as AudioClip;
        audioSource2 = this.gameObject.AddComponent<AudioSource>();
        soundbutton2 = Resources.Load("sfx_menu_slide") as AudioClip;
        m_ViewCamera = GameObject.Find("Main Camera").camera;

// The parent is set to y 0.47 straight away, which matches ScrollIn's starting value for rot =
// π/2, so nothing jumps on the first frame.
initvec=father.transform.localPosition;
initvec.y=0.47f;
father.transform.localPosition=initvec;
showme=false;		
StartCoroutine("ScrollIn");
		
quittab.SetActiveRecursively(false);

         // These page lookups come after StartCoroutine, which is safe because ScrollIn never uses
         // them.
         reg_download= HelperOblatraMenu.FindInChildren(father, "page_download");
         reg_open= HelperOblatraMenu.FindInChildren(father, "page_open");
      	
        }
		
		
/// <summary>
/// This runs on both pause and resume; both pages are activated first, so exactly one stays visible
/// after the scheme check.
/// </summary>
public void OnApplicationPause(bool pause)
{
reg_download.SetActiveRecursively(true);
reg_open.SetActiveRecursively(true);
if(urlscheme.validatescheme("com.oblatra.stimulearn"))
        {
			    reg_download.SetActiveRecursively(false);
}
else
{
			    reg_open.SetActiveRecursively(false);
}
}

		
		
        void OnEnable()
        {
        // Disabling the object stops its coroutines, so ScrollIn is restarted here;
        // StopAllCoroutines first prevents two loops from running at once.
        StopAllCoroutines();
        StartCoroutine("ScrollIn");
		if(controlscrollbar.registernode!=null)
		{
		// quittab is shown only while registernode sits at z 0; this code itself writes only -1.9
		// and 0.9 to that z.
		if(controlscrollbar.registernode.transform.localPosition.z==0)
		{
			 quittab.SetActiveRecursively(true);
			 controlscrollbar.PLAYSPRITE.SetActiveRecursively(false);
		}
		else
		{
			 quittab.SetActiveRecursively(false);

		}
		}

if(urlscheme.validatescheme("com.oblatra.stimulearn"))
        {
			    reg_download.SetActiveRecursively(false);
}
else
{
			    reg_open.SetActiveRecursively(false);
}
        }
	
    // Update is called once per frame
    void Update()
    {
		        // Check Inputs / Touches

				if(popuplogin.PopupLogin.active)
				return;
				
		if(popupmessage.PopupMessage.active)
				return;
		  if(controlscrollbar.LoadingIcons)
           return;
		   
        Ray viewRay;
        RaycastHit viewHit;
        viewRay = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

		if (Input.GetMouseButtonUp(0))
		{
			 // While quittab is visible, a tap can only close the register view; the main collider
			 // is tested only when quittab is hidden.
			 if(quittab.active)
			{
				if(quittab.collider.Raycast(viewRay, out viewHit, 1.0E+8F))
				{
controltutorialbar.sunnyshow=true;

		audioSource1.clip = soundbutton1;
				audioSource1.Play(); 
				audioSource2.clip = soundbutton2;
				audioSource2.Play(); 

				quittab.SetActiveRecursively(false);
                controlscrollbar.PLAYSPRITE.SetActiveRecursively(true);
				showme=false;
				
// Closing brings selectionnode forward to z -1.9 and pushes registernode and tutorialnode back to
// 0.9, the reverse of the opening branch.
Vector3 vec=controlscrollbar.registernode.transform.localPosition;
vec.z=0.9f;
controlscrollbar.registernode.transform.localPosition=vec;

 vec=controlscrollbar.selectionnode.transform.localPosition;
vec.z=-1.9f;
controlscrollbar.selectionnode.transform.localPosition=vec;

 vec=controlscrollbar.tutorialnode.transform.localPosition;
vec.z=0.9f;
controlscrollbar.tutorialnode.transform.localPosition=vec;

				}
			}
			else
			{
									// Opening is ignored unless both nodes rest at y 0.47, so a
									// tap while either one is sliding does nothing.
									if(controlscrollbar.registernode.transform.localPosition.y!=0.47f)
						return;	
			if(controlscrollbar.tutorialnode.transform.localPosition.y!=0.47f)
						return;	
            if (collider.Raycast(viewRay, out viewHit, 1.0E+8F))
            {				
	
EasyAnalyticsExample.GAClicked("register");
controltutorialbar.sunnyshow=false;

		audioSource1.clip = soundbutton1;
				audioSource1.Play(); 
				audioSource2.clip = soundbutton2;
				audioSource2.Play(); 

				Vector3 vec=controlscrollbar.registernode.transform.localPosition;
vec.z=-1.9f;
controlscrollbar.registernode.transform.localPosition=vec;
 vec=controlscrollbar.selectionnode.transform.localPosition;
vec.z=0.9f;
controlscrollbar.selectionnode.transform.localPosition=vec;
 vec=controlscrollbar.tutorialnode.transform.localPosition;
vec.z=0.9f;
controlscrollbar.tutorialnode.transform.localPosition=vec;

controlscrollbar.PLAYSPRITE.SetActiveRecursively(false);

				showme=true;
				quittab.SetActiveRecursively(true);
            }
			}
        }


    }

    IEnumerator ScrollIn()
    {
		// y = 0.47 + 0.9 × (1 − sin rot): rot π/2 gives 0.47 and rot 0 gives 1.37. In 0.2 steps,
		// eight decrements take rot from about 1.571 to about −0.03, so the open position lands
		// slightly past 1.37.
		rot=Mathf.PI/2.0f;
      while(true)
      {
		
 Vector3 initvec = father.transform.localPosition;
	initvec.y = 0.47f + (0.9f) * (1 - Mathf.Sin(rot));
	father.transform.localPosition = initvec;
		
		if(showme==false)
		{
			if(rot<Mathf.PI/2)
			rot+=0.2f;
		}
		else
		{
			if(rot>0)
			rot-=0.2f;
		}
		
      // One step every 0.05 s makes a full slide take about 0.4 s.
      yield return new WaitForSeconds(0.05f);
      }
    }
}
