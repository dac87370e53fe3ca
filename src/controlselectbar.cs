/*
 * Holds click and slide audio and pins its parent at y 0.47 when it starts. Each frame on Android,
 * releasing the back key quits the application. After that, pointer handling returns early while a
 * popup is open or icons are loading.
 */
using UnityEngine;

public class controlselectbar : MonoBehaviour {

AudioSource audioSource1;
    AudioClip soundbutton1;
	
  AudioSource audioSource2;
    AudioClip soundbutton2;					

	
  // Reference
	Camera m_ViewCamera;
	
	float rot=0;
	GameObject father;
	
	public static bool showme=false;
	
	Vector3 initvec;

         void Awake()
        {

             audioSource1 = this.gameObject.AddComponent<AudioSource>();
         soundbutton1 = Resources.Load("sfx_menu_clic_01") as AudioClip;
        audioSource2 = this.gameObject.AddComponent<AudioSource>();
        soundbutton2 = Resources.Load("sfx_menu_slide") as AudioClip;
        m_ViewCamera = GameObject.Find("Main Camera").camera;

// father is the parent object whose local y is fixed to 0.47 here, the same rest height the
// register bar uses.
father=this.gameObject.transform.parent.gameObject;

initvec=father.transform.localPosition;
initvec.y=0.47f;
father.transform.localPosition=initvec;
		
        }

    // Update is called once per frame
    void Update()
    {
	
	
	// Android reports its back button as KeyCode.Escape. This check runs before the popup checks,
	// so quitting still works while a popup is open.
	if ((Application.platform == RuntimePlatform.Android) )
		{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
                Application.Quit();
				}
		}

	
		if(popuplogin.PopupLogin.active)
				return;
		if(popupmessage.PopupMessage.active)
				return;
        // Check Inputs / Touches
		  if(controlscrollbar.LoadingIcons)
           return;
		   
        Ray viewRay;
        RaycastHit viewHit;
        viewRay = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

		if (Input.GetMouseButtonUp(0))
		{
		}

    }



}
