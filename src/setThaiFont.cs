/*
 * Declares a public scale factor, defaulting to 1 and settable in the Inspector.
 */
using UnityEngine;

public class setThaiFont : MonoBehaviour {
	private tk2dTextMesh tmesh;
	private tk2dTextMesh thai_font;
	
	void Awake(){
	}
	
	void Start(){
	}
	
	
	public float scaler = 1f;
}
