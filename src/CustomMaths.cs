/*
 * Vector helpers for 3D geometry. The segment type keeps its endpoints private and recomputes its
 * difference vectors and lengths on every change, so its getters are plain reads. The static
 * functions are independent calculations, and some of them work only in the horizontal XZ plane.
 */
using UnityEngine;

[System.Serializable]
public class SEGMENT
{
    public SEGMENT(Vector3 _v3fPointA, Vector3 _v3fPointB)
    {
        m_v3fPointA = _v3fPointA;
        m_v3fPointB = _v3fPointB;
        computeValues();
    }

    public void setA(Vector3 _v3fPointA)
    {
        m_v3fPointA = _v3fPointA; computeValues();
    }

    public Vector3 getA() { return m_v3fPointA; }

    public void setB(Vector3 _v3fPointB)
    {
        m_v3fPointB = _v3fPointB; computeValues();
    }

    public Vector3 getB() { return m_v3fPointB; }

    public Vector3 getAB() { return m_v3fVectorAB; }

    public Vector3 getBA() { return m_v3fVectorBA; }

    public float getLength() { return m_fLength; }

    public float getSquaredLength() { return m_fSquaredLength; }


    /// <summary>
    /// Called by the constructor and by both setters, so the cached values always match the current
    /// endpoints.
    /// </summary>
    private void computeValues()
    {
        m_v3fVectorAB = m_v3fPointB - m_v3fPointA;
        m_v3fVectorBA = -m_v3fVectorAB;
        m_fLength = m_v3fVectorAB.magnitude;
        m_fSquaredLength = m_v3fVectorAB.sqrMagnitude;
    }

    private float m_fLength;
    private float m_fSquaredLength;

    private Vector3 m_v3fPointA;
    private Vector3 m_v3fPointB;
    private Vector3 m_v3fVectorAB;
    private Vector3 m_v3fVectorBA;
}

public class CustomMaths
{
    public static Vector3 multiPlyVectors(Vector3 _v3fVec1, Vector3 _v3fVec2)
    {
        Vector3 v3fRes;

        v3fRes.x = _v3fVec1.x * _v3fVec2.x;
        v3fRes.y = _v3fVec1.y * _v3fVec2.y;
        v3fRes.z = _v3fVec1.z * _v3fVec2.z;

        return v3fRes;
    }

    public static Vector3 truncateVector(Vector3 _v3fVec, float _fMaxValue)
    {
        // Comparing squared lengths avoids a square root. A vector of length 5 with a maximum of 2
        // becomes its direction times 2.
        if (_v3fVec.sqrMagnitude > _fMaxValue * _fMaxValue)
        {
            _v3fVec = _v3fVec.normalized * _fMaxValue;
        }

        return _v3fVec;
    }

    public static float getVectorMax(Vector3 _v3fVec)
    {
        float fMax = _v3fVec.x;

        if (_v3fVec.y > fMax) { fMax = _v3fVec.y; }
        if (_v3fVec.z > fMax) { fMax = _v3fVec.z; }

        return fMax;
    }

    public static float projectPointOnSegment(Vector3 _v3fPoint, Vector3 _v3fSegmentA, Vector3 _v3fSegmentB)
    {
        Vector3 v3fAP = _v3fPoint - _v3fSegmentA;
        Vector3 v3fAB = _v3fSegmentB - _v3fSegmentA;

        // Zeroing Y measures the projection in the XZ plane, giving a fraction of AB: 0 at A, 1 at
        // B, and possibly outside that range. With A=(0,5,0), B=(4,0,0) and P=(2,9,0), the
        // flattened vectors give 8/16 = 0.5.
        _v3fSegmentA.y = _v3fSegmentB.y = v3fAP.y = v3fAB.y = 0;

        return Vector3.Dot(v3fAP, v3fAB) / v3fAB.sqrMagnitude;
    }

    public static float getSignedAngle(Vector3 _v3fSegmentA, Vector3 _v3fSegmentB)
    {
        float fAngle = Vector3.Angle(_v3fSegmentA, _v3fSegmentB);
        // For A=(1,0,0) and B=(0,0,1) the cross product's Y is -1, so the result is +90.
        float fSign = Vector3.Cross(_v3fSegmentA, _v3fSegmentB).y > 0 ? -1 : 1;

        return fAngle * fSign;
    }
}
