/*
 * Sets buttonpressed when a left-button release hits this object's collider. urlroot is built once
 * from the static base and version strings.
 */
using UnityEngine;

public class getchildlist : MonoBehaviour
{
	public static string basicurl = "http://kids-menu.example/api/";
	public static string versionurl = "v1/";
	private string urlroot;
	
	private bool buttonpressed;
	
	private Camera m_ViewCamera;
	
	void Awake ()
	{
		m_ViewCamera = GameObject.Find ("Main Camera").GetComponent<Camera>();
		urlroot = basicurl+versionurl;
		buttonpressed = false;
	}

	void Update ()
	{
		
		Ray ray = m_ViewCamera.ScreenPointToRay ( Input.mousePosition );
		if( Input.GetMouseButtonUp(0) )
		{
		RaycastHit hit;
			if (gameObject.collider.Raycast (ray, out hit, 1e8f))
			{
				buttonpressed = true;			
			}
		}
	}
}
