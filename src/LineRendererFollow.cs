/*
 * Keeps a line renderer's points on a list of transforms, setting point i each frame from
 * transform i. Start disables the component when no line renderer is attached or when every entry
 * is null.
 */
using UnityEngine;

public class LineRendererFollow : MonoBehaviour
{
    public Transform[] m_atrsPointsToFollow;

    private bool m_bIsValid = false;

    private LineRenderer m_scrRenderer;

    // Use this for initialization
    void Start()
    {
        m_scrRenderer = gameObject.GetComponent<LineRenderer>();
        if (m_scrRenderer != null)
        {
            if (m_atrsPointsToFollow.Length > 0)
            {
                bool bIsEmpty = true;
                // The loop stops at the first non-null entry, because one is enough to make the
                // script valid.
                for (int i = 0; bIsEmpty && i < m_atrsPointsToFollow.Length; i++)
                {
                    if (m_atrsPointsToFollow[i] != null)
                    {
                        bIsEmpty = false;
                    }
                }
                m_bIsValid = !bIsEmpty;
            }

            if (!m_bIsValid)
            {
                Debug.LogWarning("LineRendererFollow.cs (Start) : Array is empty, script will be useless. Deactivating it.");
                enabled = false;
            }
        }
        else
        {
            Debug.LogWarning("LineRendererFollow.cs (Start) : No line renderer attached ot this gameobject, script will be useless. Deactivating it.");
            enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bIsValid)
        {
            for (int i = 0; i < m_atrsPointsToFollow.Length; i++)
            {
                // A null entry leaves its point where it was. The renderer's position count is not
                // changed here, so it must already cover every index.
                if (m_atrsPointsToFollow[i] != null)
                {
                    m_scrRenderer.SetPosition(i, m_atrsPointsToFollow[i].position);
                }
            }
        }
    }

}
