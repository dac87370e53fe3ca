using UnityEngine;

/// <summary>
/// tk2dDemoButtonController.cs
/// Controller for spin left and right button code.
/// </summary>
[AddComponentMenu( "2D Toolkit/Demo/tk2dDemoButtonController" )]
public class tk2dDemoButtonController : MonoBehaviour
{
    /// <summary>
    /// Speed of spin.
    /// </summary>
    float spinSpeed = 0;

    /// <summary>
    /// The rotate our button node.
    /// </summary>
    void Update()
    {
        // Speed is in degrees per second and is scaled by frame time, so at 4 a full turn takes 90
        // seconds at any frame rate.
        transform.Rotate( Vector3.up, spinSpeed * Time.deltaTime );
    }

    /// <summary>
    /// Spin left.
    /// </summary>
    void SpinLeft()
    {
        spinSpeed = 4.0f;
    }

    /// <summary>
    /// Spin Right.
    /// </summary>
    void SpinRight()
    {
        spinSpeed = -4.0f;
    }

    /// <summary>
    /// Stop Spinning.
    /// </summary>
    void StopSpinning()
    {
        spinSpeed = 0.0f;
    }
}
