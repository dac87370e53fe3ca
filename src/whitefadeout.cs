using UnityEngine;

/// <summary>
/// Fades a white overlay out and then disables it.
/// </summary>
public class whitefadeout : MonoBehaviour {
	private tk2dSprite filtre;
	private Color startcol=new Color(1,1,1, 1);
	
	// Use this for initialization
	void Awake () 
	{
		filtre=gameObject.GetComponent<tk2dSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		
		startcol.a-=0.04f;
		// Checks the alpha applied on the previous frame, so the object is disabled one frame
		// after it reaches 0. Starting from 1 at 0.04 per frame, that takes about 25 frames.
		if(filtre.color.a<=0)
		{
			gameObject.SetActiveRecursively(false);
		}
		filtre.color=startcol;
	}
}
