/*
 * Keeps this object pinned to the screen's top-right corner by converting the screen point (width,
 * height) to world space. It repeats this every frame so resolution or orientation changes are
 * followed.
 */
using UnityEngine;

public class nidomenuadaptNW : MonoBehaviour
{
	private Camera m_ViewCamera;

	void ResetPosition()
	{
		Vector3 screenPos;
		screenPos.x = Screen.width;
		screenPos.y = Screen.height;
		screenPos.z = 0;
		
		Vector3 position = m_ViewCamera.ScreenToWorldPoint(screenPos);
		
		// Keeps the object's own depth so only x and y follow the screen corner.
		position.z = gameObject.transform.position.z;
		gameObject.transform.position = position;
	}
	
	void Awake ()
	{
		m_ViewCamera = GameObject.Find ("Main Camera").GetComponent<Camera>();
		ResetPosition();	
	}
	
	void Update ()
	{
		ResetPosition();
	}
}
