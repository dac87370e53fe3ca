/*
 * Static helpers shared by the menu code: extension methods on GameObject that find a named object
 * in its hierarchy, show or hide all its renderers, and measure a point's offset along its own
 * right and up axes, plus math for turning a rotation matrix into a quaternion, elastic easing and
 * line-plane intersection. The only shared state is the DEBUG flag, which gates DebugTrace.
 * LinePlaneIntersection relies on SetVectorLength to scale the line direction.
 */
using System;
using UnityEngine;


public static class HelperOblatraMenu
{
    #region Static Accessors
    public static bool DEBUG = false;

    /// <summary>
    /// The search includes go itself and returns the first match in hierarchy order, or null when
    /// none matches; inactive children are skipped by GetComponentsInChildren's default.
    /// </summary>
    public static GameObject FindInChildren(this GameObject go, string name)
    {

        Transform[] allChildren = go.GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            if (child.gameObject.name == name)
            {
                return child.gameObject;
            }
        }

        return null;
    }

    public static void SetVisible(this GameObject go, bool bVisible)
    {
        Renderer[] look_renderers = go.GetComponentsInChildren<Renderer>();
        for (int rendererIndex = 0; rendererIndex < look_renderers.Length; rendererIndex++)
        {
            look_renderers[rendererIndex].enabled = bVisible;
        }

        if (go.GetComponent<Renderer>() != null)
        {
            go.renderer.enabled = bVisible;
        }
    }


    /// <summary>
    /// Each component's magnitude comes from the diagonal, with Max(0, ...) keeping rounding from
    /// feeding Sqrt a negative; its sign comes from the off-diagonal differences. For the identity
    /// matrix, w = 1 and x, y, z = 0.
    /// </summary>
    public static Quaternion QuaternionFromMatrix(Matrix4x4 m)
    {
        Quaternion q = new Quaternion();
        q.w = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] + m[1, 1] + m[2, 2])) / 2;
        q.x = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] - m[1, 1] - m[2, 2])) / 2;
        q.y = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] + m[1, 1] - m[2, 2])) / 2;
        q.z = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] - m[1, 1] + m[2, 2])) / 2;
        q.x *= Mathf.Sign(q.x * (m[2, 1] - m[1, 2]));
        q.y *= Mathf.Sign(q.y * (m[0, 2] - m[2, 0]));
        q.z *= Mathf.Sign(q.z * (m[1, 0] - m[0, 1]));
        return q;
    }

    /// <summary>
    /// t is elapsed time, b the start, c the change, d the duration, a the amplitude and p the
    /// period. With t = 0 it returns b, and with t = d it returns b + c.
    /// </summary>
    public static float ElasticEaseOut(float t, float b, float c, float d, float a, float p)
    {
        if (t == 0)
        {
            return b;
        }

        if ((t = t / d) == 1)
        {
            return b + c;
        }

        // A zero period defaults to 0.3 of the duration.
        if (p == 0)
        {
            p = d * 0.3f;
        }

        float s = 0;

        if (a == 0f || a < Mathf.Abs(c))
        {
            a = c;
            s = p / 4;
        }
        else
        {
            s = p / (2 * Mathf.PI) * Mathf.Asin(c / a);
        }

        return (a * Mathf.Pow(2, -10 * t) * Mathf.Sin((t * d - s) * (2 * Mathf.PI) / p) + c + b);
    }

    public static void DebugTrace(string debugString)
    {
        if (DEBUG) Debug.Log(debugString);
    }

    /// <summary>
    /// A zero dot product means the line runs parallel to the plane; intersection is then zero and
    /// false is returned.
    /// </summary>
    public static bool LinePlaneIntersection(out Vector3 intersection, Vector3 linePoint, Vector3 lineVec, Vector3 planeNormal, Vector3 planePoint)
    {
        float length;
        float planeDistance = Vector3.Dot(planePoint - linePoint, planeNormal);
        float dotNumerator = Vector3.Dot(lineVec, planeNormal);

        if (dotNumerator != 0)
        {
            length = planeDistance / dotNumerator;

            Vector3 vector = SetVectorLength(lineVec, length);

            intersection = linePoint + vector;

            return true;
        }
        else
        {
            intersection = Vector3.zero;

            return false;
        }
    }

    /// <summary>
    /// z is left at zero, so only the offset in go's local right/up plane is returned.
    /// </summary>
    public static Vector3 GetDistanceFromCenter(this GameObject go, Vector3 point)
    {
        Vector3 result = Vector3.zero;

        Transform t = go.transform;

        Vector3 targetpt = point - t.position;

        result.x = Vector3.Dot(targetpt, t.right);
        result.y = Vector3.Dot(targetpt, t.up);

        return result;

    }

    public static Vector3 SetVectorLength(Vector3 vector, float size)
    {
        //normalize the vector  
        Vector3 vectorNormalized = Vector3.Normalize(vector);
        //scale the vector  
        return vectorNormalized *= size;
    }
    #endregion
}
