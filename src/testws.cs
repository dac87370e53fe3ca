/*
 * On Awake, looks up the Camera on the "Main Camera" object.
 */
using UnityEngine;

public class testws : MonoBehaviour {
	private Camera m_ViewCamera;
	
	
	
	void Awake(){
		m_ViewCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
			
        
	}

        

       
}
