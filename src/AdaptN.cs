/*
 * Each frame keeps this object pinned to a point on the top edge of the screen, at fraction
 * mPosition of the screen width, converted to world space through the main camera.
 */
using UnityEngine;

public class AdaptN : MonoBehaviour
{
    private Camera m_ViewCamera;
    public float mPosition;

    void ResetPosition()
    {
        Vector3 _Pos = new Vector3(Screen.width * mPosition, Screen.height, 0f);

        Vector3 scorePos = m_ViewCamera.ScreenToWorldPoint(_Pos);
        // Only x and y follow the screen point; the object keeps its own depth.
        scorePos.z = gameObject.transform.position.z;
        gameObject.transform.position = scorePos;
    }

    void Awake()
    {
        m_ViewCamera = GameObject.Find("Main Camera").camera;
        ResetPosition();
    }

    void Update()
    {

        ResetPosition();

    }
}
