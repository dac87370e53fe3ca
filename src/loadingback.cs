/*
 * Starts loading the basicmenu scene asynchronously as soon as this object starts.
 */
using UnityEngine;

public class loadingback : MonoBehaviour
{
	void Start ()
	{
		Application.LoadLevelAsync("basicmenu");
	}
}
