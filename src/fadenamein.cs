/*
 * Two seconds after the object wakes, fades in the panel as white and its "paneltext" child as
 * black, raising both alphas by 0.01 per frame until they reach 1, about 100 frames.
 */
using UnityEngine;

public class fadenamein : MonoBehaviour
{

    private float timelapsed;
    private Color startcol = new Color(1f, 1f, 1f, 0f);
    private Color startcol2 = new Color(0f, 0f, 0f, 0f);
    private tk2dSlicedSprite panel;
    private tk2dTextMesh mytext;
    
    // Use this for initialization
    void Awake()
    {
        panel = gameObject.GetComponent<tk2dSlicedSprite>();
        mytext = HelperOblatraMenu.FindInChildren(this.gameObject, "paneltext").GetComponent<tk2dTextMesh>();
        timelapsed = 0f;
    }

    // Update is called once per frame
    void Update()
    {
		timelapsed+=Time.deltaTime;
		if(timelapsed>2f){
			startcol.a+=0.01f;
			startcol2.a+=0.01f;
			if(startcol.a>1f){
				startcol.a=1f;
			}
			if(startcol2.a>1f){
				startcol2.a=1f;
			}
			panel.color=startcol;
			mytext.color=startcol2;
		}
        
    }
}
