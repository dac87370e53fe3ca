/*
 * On Start, replaces the text of this GameObject's tk2dTextMesh with the localized string for
 * m_key.
 */
using UnityEngine;

public class setloctext : MonoBehaviour {
	public string m_key;
	private tk2dTextMesh tmesh;
	private tk2dTextMesh thai_font;
	
	// Use this for initialization
	void Awake(){
		tmesh = this.gameObject.GetComponent<tk2dTextMesh>();

	
	}
	
	void Start(){
		ForceText(tmesh,localization.GetTextWithKey(m_key));
	}
	
	static void ForceText(tk2dTextMesh mesh , string str) {
        
       					
		mesh.text = str;
		// maxChars is set to the string's length so the whole localized string fits the mesh
		// before Commit rebuilds it.
		mesh.maxChars= str.Length;
		mesh.Commit();

     
    }
	
}
