/*
 * Gives tap feedback on a child-name icon and records which child was chosen. Input is ignored
 * while a login or message popup is open, while the strip is being dragged or arrow-scrolled, or
 * while the register or tutorial node is brought forward. A release over the collider tints the
 * icon, scales it up, plays a click and starts Scaleback. When the shrink ends, the chosen child
 * is written to showhideselectedchild, bufferme and PlayerPrefs "endtype". getchildlist is then
 * turned on, and turned off again with endtype 0 when urlscheme.validatescheme fails.
 */
using UnityEngine;
using System.Collections;

public class button_selectchild : MonoBehaviour
{
	
    AudioSource audioSource;
    AudioClip soundbutton1;
    AudioClip soundbutton2;
    AudioClip soundbutton3;
  // Reference
	Camera m_ViewCamera;
	static GameObject testcam;
	/// <summary>
	/// getchildlist is static, so every instance shares it; each Awake looks it up again by the
	/// same name.
	/// </summary>
	public static GameObject getchildlist;
float timer=0;
	
    Vector3 MyScaler;
    Vector3 MyScalerTarget;
    float Mymultiplier=0;

    // Use this for initialization
    void Awake()
    {
getchildlist=GameObject.Find("getchildlist");	
        audioSource = this.gameObject.AddComponent<AudioSource>();
        soundbutton1 = Resources.Load("sfx_menu_clic_01") as AudioClip;
        soundbutton2 = Resources.Load("sfx_menu_clic_02") as AudioClip;
        soundbutton3 = Resources.Load("sfx_menu_clic_03") as AudioClip;
        MyScaler = this.gameObject.transform.localScale;
        m_ViewCamera = GameObject.Find("Main Camera").camera;
    }

    void OnEnable()
    {
timer=0;
 tk2dSprite MeshLogin = this.gameObject.GetComponent<tk2dSprite>();
        if (MeshLogin != null)
        {
            MeshLogin.color = new Color(1, 1, 1, 1);
        }

        audioSource.Stop();
    }


    // Update is called once per frame
    void Update()
    {
        // Check Inputs / Touches
        Ray viewRay;
        RaycastHit viewHit;
        viewRay = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

if(popuplogin.PopupLogin.active)
return;
if(popupmessage.PopupMessage.active)
return;
// distance is the horizontal pointer travel in pixels that controlscrollbar accumulates while
// dragging; above 8, the release ends a drag rather than a tap.
if(controlscrollbar.distance>8)
return;
// A z of -1.9 is the literal that controlregisterbar writes when it brings a node forward, so this
// exact comparison detects that state.
if(controlscrollbar.registernode.transform.localPosition.z==-1.9f)
return;
if(controlscrollbar.tutorialnode.transform.localPosition.z==-1.9f)
return;
// A nonzero scrollnamespower means an arrow scroll is still coasting, so taps are ignored until it
// decays to zero.
if(controlscrollbar.scrollnamespower!=0)
return;

        // This button reacts on release rather than on press, so a drag that starts on an icon is
        // rejected by the distance check above.
        if (Input.GetMouseButtonUp(0))
        {
            if (collider != null && collider.Raycast(viewRay, out viewHit, 1.0E+8F))
            {
		tk2dSprite MeshLogin = this.gameObject.GetComponent<tk2dSprite>();
                if (MeshLogin != null)
                {
                    MeshLogin.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                }

					MyScalerTarget.x=MyScaler.x*1.3f;
					MyScalerTarget.y=MyScaler.y*1.3f;
					MyScalerTarget.z=MyScaler.z*1.3f;
					// The multiplier starts at 1.3 and Scaleback takes it back to 1 in eight 0.04
					// steps, with the last step clamped.
					Mymultiplier=1.3f;
					this.gameObject.transform.localScale=MyScalerTarget;
					StartCoroutine("Scaleback");
					
					switch(Random.Range(0,3))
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
        }

        // A null collider skips the off-object test, so only a release resets the tint in that
        // case.
        if ((collider != null && !collider.Raycast(viewRay, out viewHit, 1.0E+8F)) || Input.GetMouseButtonUp(0))
        {
timer=6;
		tk2dSprite MeshLogin = this.gameObject.GetComponent<tk2dSprite>();
                if (MeshLogin != null)
                {
                    MeshLogin.color = new Color(1, 1, 1, 1);
                }
        }
		
		if(timer>0)
		{
 timer--;
            if(timer<=0)
                {
		tk2dSprite MeshLogin = this.gameObject.GetComponent<tk2dSprite>();
                if (MeshLogin != null)
                {
                    MeshLogin.color = new Color(1, 1, 1, 1);
                }
                }
		}

    }

    IEnumerator Scaleback()
    {
      while(Mymultiplier>1)
      {
		yield return new WaitForSeconds(0.03f);
					Mymultiplier-=0.04f;
					if(Mymultiplier<1) Mymultiplier=1;
					MyScalerTarget.x=MyScaler.x*(Mymultiplier);
					MyScalerTarget.y=MyScaler.y*(Mymultiplier);
					MyScalerTarget.z=MyScaler.z*(Mymultiplier);
					this.gameObject.transform.localScale=MyScalerTarget;
      }
      
         
      
// The guest icon is matched by reference against controlscrollbar.guest; it stores id -1 and
// endtype 1.
if(this.gameObject.transform.parent.gameObject==controlscrollbar.guest)
{
showhideselectedchild.selectedchildid=-1;
bufferme.SetKidName("guest");
PlayerPrefs.SetInt("endtype",1);
}
else
{
// Other icons are named by controlscrollbar after bufferme.LoadKidsName, so the parent's name is
// the key used to look up the child id.
showhideselectedchild.selectedchildid=bufferme.GetKidNameId(this.gameObject.transform.parent.gameObject.name);
Debug.Log("NEW CHILD ID:"+showhideselectedchild.selectedchildid);
bufferme.SetKidName(this.gameObject.transform.parent.gameObject.name);
PlayerPrefs.SetInt("endtype",2);
EasyAnalyticsExample.GAClicked("choose-child");
}
getchildlist.SetActiveRecursively(true);	
// getchildlist is activated first, so its components run OnEnable even when the check below turns
// it off again in the same frame.
if(!urlscheme.validatescheme("com.oblatra.motherapp"))
{
getchildlist.SetActiveRecursively(false);	
PlayerPrefs.SetInt("endtype",0);

}
    }
	
/// <summary>
/// Disabling the object stops Scaleback, so the rest scale is restored here.
/// </summary>
void OnDisable()
{
Mymultiplier=1;
					MyScalerTarget.x=MyScaler.x*(Mymultiplier);
					MyScalerTarget.y=MyScaler.y*(Mymultiplier);
					MyScalerTarget.z=MyScaler.z*(Mymultiplier);
					this.gameObject.transform.localScale=MyScalerTarget;

}

}
