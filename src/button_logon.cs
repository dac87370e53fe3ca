using UnityEngine;

/// <summary>
/// Logon button, shown while nobody is logged in: a tap opens the login popup on its login page.
/// </summary>
public class button_logon : MonoBehaviour {
	private Camera m_ViewCamera;

	void Awake(){
		m_ViewCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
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
		if(controlscrollbar.registernode.transform.localPosition.z==-1.9f){
			return;
		}
		if(controlscrollbar.tutorialnode.transform.localPosition.z==-1.9f){
			return;
		}

		if ((Input.GetMouseButtonUp(0))&&(gameObject.collider.Raycast(ray, out hit, 100000000.0f))){
			popuplogin.showlogin=true;
			popuplogin.PopupLogin.SetActiveRecursively(true);
		}
	}
}
