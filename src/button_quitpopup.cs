/*
 * Gives press feedback on this object and then closes or switches popups. A press on the object's
 * collider tints its tk2dSprite grey, grows it to 1.3 times its rest scale, plays one of three
 * click sounds and sets popuplogin.showlogin. The Scaleback coroutine then shrinks the object back
 * in small timed steps. When the shrink ends, it reads the popuplogin and popupmessage state to
 * choose which panels to show, and in most branches it deactivates this object's parent. OnEnable
 * clears the tint and timer, and OnDisable restores the rest scale.
 */
using UnityEngine;
using System.Collections;

public class button_quitpopup : MonoBehaviour
{
	
    AudioSource audioSource;
    AudioClip soundbutton1;
    AudioClip soundbutton2;
    AudioClip soundbutton3;
  // Reference
	Camera m_ViewCamera;
	static GameObject testcam;
float timer=0;
	
    /// <summary>
    /// MyScaler is the rest scale captured in Awake; MyScalerTarget is a scratch vector recomputed
    /// as MyScaler times Mymultiplier each time a scale is applied.
    /// </summary>
    Vector3 MyScaler;
    Vector3 MyScalerTarget;
    float Mymultiplier;

    // Use this for initialization
    void Awake()
    {
        audioSource = this.gameObject.AddComponent<AudioSource>();
        soundbutton1 = Resources.Load("sfx_menu_clic_01") as AudioClip;
        soundbutton2 = Resources.Load("sfx_menu_clic_02") as AudioClip;
        soundbutton3 = Resources.Load("sfx_menu_clic_03") as AudioClip;
        MyScaler = this.gameObject.transform.localScale;
        // Update turns the pointer position into a ray with this camera, so a scene object named
        // "Main Camera" with a camera is required.
        m_ViewCamera = GameObject.Find("Main Camera").camera;
    }

    void OnEnable()
    {
// Clearing the timer stops a countdown left from before the object was disabled from changing the
// tint again.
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

        if (Input.GetMouseButtonDown(0))
        {
            // The hit test is against this object's own collider only, out to 1e8 units, so
            // touches on other objects are ignored.
            if (collider.Raycast(viewRay, out viewHit, 1.0E+8F))
            {
		tk2dSprite MeshLogin = this.gameObject.GetComponent<tk2dSprite>();
                if (MeshLogin != null)
                {
                    MeshLogin.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                }

					MyScalerTarget.x=MyScaler.x*1.3f;
					MyScalerTarget.y=MyScaler.y*1.3f;
					MyScalerTarget.z=MyScaler.z*1.3f;
					// Scaleback subtracts 0.04 every 0.03 s from 1.3: 0.3 / 0.04 = 7.5, so eight
					// steps with the last one clamped to 1, roughly a quarter second.
					Mymultiplier=1.3f;
					this.gameObject.transform.localScale=MyScalerTarget;
					StartCoroutine("Scaleback");
					
					// The integer overload of Random.Range excludes its upper bound, so 0, 1 and 2
					// each pick one of the three clips.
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

		popuplogin.showlogin=true;

            }
        }

        // The pointer is on the collider when a press lands, so the grey tint stays until the
        // button is released or the pointer leaves the object; then the tint returns to white.
        if (!collider.Raycast(viewRay, out viewHit, 1.0E+8F) || Input.GetMouseButtonUp(0))
        {
timer=6;
		tk2dSprite MeshLogin = this.gameObject.GetComponent<tk2dSprite>();
                if (MeshLogin != null)
                {
                    MeshLogin.color = new Color(1, 1, 1, 1);
                }
        }
		
		// The timer counts down one per frame from 6 and repeats the white tint when it reaches
		// zero.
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
      
         
      
     	// If the login popup is open with its login panel hidden, the popup is shown again with
     	// the forgotten panel hidden; if the login panel is already visible, only this button's
     	// parent is closed.
     	if(popuplogin.PopupLogin.active)
{
	if(!popuplogin.login.active)
	{
		popuplogin.showlogin=true;
		popuplogin.PopupLogin.SetActiveRecursively(true);
		popuplogin.forgotton.SetActiveRecursively(false);
	}
	else
	{
		this.gameObject.transform.parent.gameObject.SetActiveRecursively(false);
	}
}
else if(popupmessage.PopupMessage.active)
{
    // Error types 1 and 2 reopen the login panel, 3 opens the popup on the forgotten panel instead
    // of login, and 4 hides the login popup; any other value leaves the popups alone, and the
    // parent closes in every case.
    switch (popupmessage.errortype)
    {
        case 1:
        case 2:
            popuplogin.showlogin = true;
            popuplogin.PopupLogin.SetActiveRecursively(true);
            break;
        case 3:
            popuplogin.showlogin = false;
            popuplogin.PopupLogin.SetActiveRecursively(true);
            popuplogin.forgotton.SetActiveRecursively(true);
            popuplogin.login.SetActiveRecursively(false);
            break;
        case 4:
            popuplogin.showlogin = false;
            popuplogin.PopupLogin.SetActiveRecursively(false);
            break;
    }
        
    this.gameObject.transform.parent.gameObject.SetActiveRecursively(false);
}
else
{
this.gameObject.transform.parent.gameObject.SetActiveRecursively(false);
}


    }
	
/// <summary>
/// Deactivating the object stops Scaleback partway through, so the rest scale is reapplied here to
/// avoid leaving the button enlarged.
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
