using UnityEngine;

/// <summary>
/// tk2dDemoReloadController.cs
/// Controller for request reload code.
/// </summary>
[AddComponentMenu( "2D Toolkit/Demo/tk2dDemoReloadController" )]
public class tk2dDemoReloadController : MonoBehaviour
{
	
    /// <summary>
    /// Reload.
    /// </summary>
    void Reload()
    {
        // Reloads the current scene, resetting every object in it.
        Application.LoadLevel( Application.loadedLevel );
    }
}
