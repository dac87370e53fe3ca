/*
 * Drives the login and forgot-password popup. Static references let other scripts show it, and
 * showlogin, set before activation, decides which subpanel OnEnable hides. Taps on active field
 * backgrounds start keyboard coroutines that mirror typed text into text meshes. The password is
 * shown as asterisks while its raw text is kept in the static password field. inputting blocks new
 * taps until the keyboard closes.
 */
using UnityEngine;
using System.Collections;

public class popuplogin : MonoBehaviour
{
	/// <summary>
	/// Read in OnEnable: true hides the forgot panel and false hides the login panel.
	/// </summary>
	public static bool showlogin = true;
	/// <summary>
	/// Holds the raw typed password, while the text mesh only ever shows asterisks.
	/// </summary>
	public static string password = string.Empty;
	
	public static GameObject PopupLogin;
	public static GameObject forgotton;
	public static GameObject	login;
	
	private Camera m_ViewCamera;
	private bool inputting;
	
	private GameObject passwordbg;
	private GameObject usernamebg;
	private GameObject emailbg;
	private iPhoneKeyboard keyboard;
	

	void Awake ()
	{
		keyboard = null;
		m_ViewCamera = GameObject.Find ("Main Camera").GetComponent<Camera>();
		// Awake registers the static references and Start then deactivates the object, so the
		// popup starts hidden but can still be found.
		PopupLogin = this.gameObject;
		forgotton = HelperOblatraMenu.FindInChildren(this.gameObject,"forgotton");
		login = HelperOblatraMenu.FindInChildren(this.gameObject,"login");
		
		passwordbg = HelperOblatraMenu.FindInChildren(this.gameObject,"passwordbg");
		usernamebg = HelperOblatraMenu.FindInChildren(this.gameObject,"usernamebg");
		emailbg = HelperOblatraMenu.FindInChildren(this.gameObject,"emailbg");
		
		StartInitPassword();
	}

	void Start ()
	{
		this.gameObject.SetActiveRecursively(false);
	}
	
	void OnDisable()
	{
		this.StopAllCoroutines(); 
		// Stopped coroutines never reach their own cleanup, so the keyboard and inputting are
		// reset here.
		if (keyboard != null) { keyboard.active = false; }
		inputting = false;
	}
	
	
	void OnEnable()
	{
		if (showlogin == true)
		{
			forgotton.SetActiveRecursively(false);
		}
		else
		{
			login.SetActiveRecursively(false);
		}
	}
	
	void Update ()
	{
		if (inputting) { return; }
		
		Ray ray = m_ViewCamera.ScreenPointToRay ( Input.mousePosition );
		if( Input.GetMouseButtonUp(0) )
		{
			RaycastHit hit;
			// Each field is tested on its own, and only active backgrounds respond to a tap.
			if (emailbg.active)
			{
				if (emailbg.collider.Raycast (ray, out hit, 1e8f))
				{
				StartCoroutine( EmailInput());
				}
			}
			if (usernamebg.active)
			{
			if (usernamebg.collider.Raycast (ray, out hit, 1e8f))
			{
				
			StartCoroutine( LoginInput());
			}
			}

			if (passwordbg.active)
			{
			if (passwordbg.collider.Raycast (ray, out hit, 1e8f))
			{
		
			StartCoroutine( LoginPassword());
			
			}
			}

		}
	}
	
	static void ForceText(tk2dTextMesh mesh, string str)
	{
		mesh.text = str;
		mesh.maxChars = str.Length; // your new text may be longer than the original
		mesh.Commit();
	}

	
	IEnumerator EmailInput ()
	{
		GameObject obj = HelperOblatraMenu.FindInChildren(this.gameObject,"emailname");
		tk2dTextMesh mytext = obj.GetComponent<tk2dTextMesh>();
		inputting = true;
		// Opens with the current text and mirrors keyboard input into the mesh every frame while
		// it is open.
		keyboard = iPhoneKeyboard.Open( mytext.text, iPhoneKeyboardType.EmailAddress , false , false, false, false, string.Empty) ; 
		while (keyboard.active)
		{
			ForceText(mytext,keyboard.text);
			yield return null;
		}
		yield return keyboard;
				
		// After the keyboard closes, the email is lower-cased before it is shown.
		keyboard.text = keyboard.text.ToLower();
		ForceText(mytext,keyboard.text);
		inputting = false;
		keyboard = null;
	}
	
	IEnumerator LoginInput ()
	{
		GameObject obj = HelperOblatraMenu.FindInChildren(this.gameObject,"username");
		tk2dTextMesh mytext = obj.GetComponent<tk2dTextMesh>();
		inputting = true;
		keyboard = iPhoneKeyboard.Open( mytext.text, iPhoneKeyboardType.Default , false , false, false, false, string.Empty) ; 
		while (keyboard.active)
		{
			ForceText(mytext,keyboard.text);
			yield return null;
		}
		yield return keyboard;
				
		ForceText(mytext,keyboard.text);
		inputting = false;
		keyboard = null;
	}
	
	IEnumerator LoginPassword ()
	{
		GameObject obj = HelperOblatraMenu.FindInChildren(this.gameObject,"password");
		tk2dTextMesh mytext = obj.GetComponent<tk2dTextMesh>();
		inputting = true;
		// The fifth argument opens the keyboard in secure mode.
		keyboard = iPhoneKeyboard.Open( mytext.text, iPhoneKeyboardType.Default , false , false, true, false, string.Empty) ; 
		
		while (keyboard.active)
		{
			// Rebuilt each frame with one asterisk per character, so "abc" displays as "***".
			string disptext2 = string.Empty;
			for (int j=0;j<keyboard.text.Length;j++)
			{
				disptext2 +="*";
			}
			ForceText(mytext,disptext2);
			password = keyboard.text;		
			yield return null;
		}
		yield return keyboard;
		string disptext = string.Empty;
		for (int i=0;i<keyboard.text.Length;i++)
		{
			disptext +="*";
		}
		ForceText(mytext,disptext);
		password = keyboard.text;		
		inputting = false;
		keyboard = null;
	}
	
	void StartInitPassword ()
	{		
		// Whatever text the password mesh holds at Awake becomes the initial password, and the
		// mesh then shows only asterisks.
		GameObject obj = HelperOblatraMenu.FindInChildren(this.gameObject,"password");
		tk2dTextMesh mytext = obj.GetComponent<tk2dTextMesh>();
		string disptext;
			string rawpasswordtext = mytext.text;
			disptext = string.Empty;
			for (int i=0;i<rawpasswordtext.Length;i++)
			{
				disptext +="*";
			}
			ForceText(mytext,disptext);
			password = rawpasswordtext;		
	}
}
