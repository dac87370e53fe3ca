/*
 * Each frame keeps this object pinned to the horizontal centre of the screen, at fraction
 * mPosition of the screen height, e.g. 0.5 for mid-screen.
 */
using UnityEngine;

public class AdaptNC : MonoBehaviour
{
	private Camera m_ViewCamera;
	public float mPosition;
	
	void ResetPosition()
	{
		Vector3 _Pos = new Vector3(Screen.width * 0.5f, Screen.height * mPosition, 0f);
		
		Vector3 scorePos = m_ViewCamera.ScreenToWorldPoint(_Pos);
		// Only x and y follow; the object keeps its own depth.
		scorePos.z = gameObject.transform.position.z;
		gameObject.transform.position = scorePos;
	}
	
	void Awake()
	{
		m_ViewCamera = GameObject.Find("Main Camera").camera;
		ResetPosition();
	}
	
	void Update()
	{
		ResetPosition();
	}
}
