/*
 * Shows one shared message popup. Awake stores static references to the popup and its title and
 * body meshes, and Start hides it. Each static method activates it, sets errortype, and fills the
 * texts from localization. Calling them before Awake has run finds PopupMessage null.
 */
using UnityEngine;

public class popupmessage : MonoBehaviour
{
	/// <summary>
	/// Codes set here: 1 login error, 2 network error, 3 invalid email, 4 forgot-password
	/// confirmation.
	/// </summary>
	public static int errortype;

	public static GameObject PopupMessage = null;
	
	private static tk2dTextMesh title;
	private static tk2dTextMesh body;
	
	void Awake ()
	{
		PopupMessage = this.gameObject;	
		
		title = HelperOblatraMenu.FindInChildren(this.gameObject,"MessageTitle").GetComponent<tk2dTextMesh>();
		body = HelperOblatraMenu.FindInChildren(this.gameObject,"MessageBody").GetComponent<tk2dTextMesh>();
		
	}

	void Start ()
	{
		this.gameObject.SetActiveRecursively(false);
	}

	public static void ErrorLogin ()
	{
		EasyAnalyticsExample.GASendPage("INCORRECT LOGIN");
		errortype = 1;
		PopupMessage.SetActiveRecursively(true);
		ForceText(title,localization.GetTextWithKey("COMMON_POPUP_INVALID_TT"));
		ForceText(body,localization.GetTextWithKey("COMMON_POPUP_INVALID_TXT"));
	}
	
	public static void ErrorLogin401 ()
	{
		EasyAnalyticsExample.GASendPage("INCORRECT LOGIN");
		errortype = 1;
		PopupMessage.SetActiveRecursively(true);
		ForceText(title,localization.GetTextWithKey("COMMON_POPUP_INVALID_401_TT"));
		ForceText(body,localization.GetTextWithKey("COMMON_POPUP_INVALID_401_TXT"));
	}

	public static void ErrorNetwork ()
	{
		EasyAnalyticsExample.GASendPage("NETWORK UNREACHABLE");
		errortype = 2;
		PopupMessage.SetActiveRecursively(true);
		ForceText(title,localization.GetTextWithKey("COMMON_POPUP_NETWORK_TT"));
		ForceText(body,localization.GetTextWithKey("COMMON_POPUP_NETWORK_TXT"));
	}
	
	/// <summary>
	/// Reuses the invalid-login texts but records errortype 3.
	/// </summary>
	public static void ErrorInvalidEmail ()
	{
		EasyAnalyticsExample.GASendPage("INCORRECT LOGIN");
		errortype = 3;
		PopupMessage.SetActiveRecursively(true);
		ForceText(title,localization.GetTextWithKey("COMMON_POPUP_INVALID_TT"));
		ForceText(body,localization.GetTextWithKey("COMMON_POPUP_INVALID_TXT"));
	}

	/// <summary>
	/// The only method here that sends no analytics page.
	/// </summary>
	public static void GoodPasswordDemandSent ()
	{
		errortype = 4;
		PopupMessage.SetActiveRecursively(true);
		ForceText(title,localization.GetTextWithKey("COMMON_POPUP_FORGOT_CONFIRM_TT"));
		ForceText(body,localization.GetTextWithKey("COMMON_POPUP_FORGOT_CONFIRM_TXT"));
	}
	
	static void ForceText(tk2dTextMesh mesh, string str)
	{
		mesh.text = str;
		mesh.maxChars = str.Length; // your new text may be longer than the original
		mesh.Commit();
	}
}
