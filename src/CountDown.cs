/*
 * Shows the time elapsed since Start as mm:ss on this object's tk2dTextMesh, and stops refreshing
 * the text while the end-of-game popup is displayed.
 */
using UnityEngine;

public class CountDown : MonoBehaviour {

	public static float starttime;

	// Use this for initialization
	void Start () {

		starttime = Time.time;

	}

	tk2dTextMesh texttochange;

	GameObject time;
	
	// Update is called once per frame
	void Update () {

		if(EOGPopup.EOGDisplay) return;

		float guitime = (Time.time - starttime);
		string minutes;

		int iminutes;
		int iseconds = (int)guitime;
		iminutes = iseconds / 60;
		// Example: 75.4 s gives iseconds 75 and iminutes 1, then iseconds 15, shown as "01:15";
		// minutes from 10 up are not padded.
		iseconds -= iminutes * 60;

		if(iminutes < 10)
		{
			if(iseconds < 10){
				minutes = "0" + iminutes.ToString() + ":" + "0" + iseconds.ToString();
			}
			else
			{
				minutes = "0" + iminutes.ToString() + ":" + iseconds.ToString();
			}
		}
		else
		{
			if(iseconds < 10){
				minutes = iminutes.ToString() + ":" + "0" + iseconds.ToString();
			}
			else
			{
				minutes = iminutes.ToString() + ":" + iseconds.ToString();
			}
		}

		texttochange = gameObject.GetComponent<tk2dTextMesh>();
		ForceText(texttochange, minutes);

	}

	void ForceText(tk2dTextMesh mesh, string str)
	{
		mesh.text = str;
		// maxChars is set to the string length before Commit so the mesh has room for every
		// character.
		mesh.maxChars = str.Length;
		mesh.Commit();
	}


}
