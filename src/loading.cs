/*
 * Starts loading the mainmenu scene asynchronously as soon as this object starts.
 */
using UnityEngine;

public class loading : MonoBehaviour
{
	void Start ()
	{
		Application.LoadLevelAsync("mainmenu");
	}
}
