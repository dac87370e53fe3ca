/*
 * Exposes an Inspector float, scaleme; Start calls Awake, whose body is empty.
 */
using UnityEngine;

public class scalethai : MonoBehaviour
{
	public float scaleme;

	private tk2dTextMesh thai_font;

	void Awake ()
	{
	}


	void Start ()
	{
		Awake();
	}
}
