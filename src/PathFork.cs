/*
 * Pairs a target path with an integer weight for PathBase.pickFork; the parameterless constructor
 * defaults the weight to 1.
 */
using UnityEngine;

[System.Serializable]
public class PathFork
{
    public PathBase m_scrForkPath;
    public int m_iForkWeight;

    public PathFork()
    {
        m_scrForkPath = null;
        m_iForkWeight = 1;
    }

    public PathFork(PathBase _scrPath, int _iWeight)
    {
        m_scrForkPath = _scrPath;
        m_iForkWeight = _iWeight;
    }
}
