/*
 * Stateless scene helpers, apart from one helper object that is created on the first request and
 * reused by later calls. Children, bounds and component copies are handled by walking Unity's
 * transform, renderer and reflection data. The comparers fit List.Sort.
 */
using UnityEngine;

public class CustomTools
{
    private static GameObject m_goITweenLookAt = null;

    public static GameObject getITweenLookAt()
    {
        // Unity's null check also treats a destroyed helper as missing, so a new one is made after
        // it is destroyed, for example by a scene unload.
        if (m_goITweenLookAt == null)
        {
            m_goITweenLookAt = new GameObject("iTweenLookAtCustomTool");
        }

        return m_goITweenLookAt;
    }

    public static void setChildActive(Transform _trToSet, bool _bActive)
    {
        if(_trToSet != null)
        {
            // Only direct children are toggled. Grandchildren keep their own active flag, but they
            // are hidden while their parent is inactive.
            for(int i = 0; i < _trToSet.childCount; i++)
            {
                _trToSet.GetChild(i).gameObject.SetActive(_bActive);
            }
        }
    }

    public static void setChildActive(GameObject _goToSet, bool _bActive)
    {
        if (_goToSet != null)
        {
            setChildActive(_goToSet.transform, _bActive);
        }
    }

    public static int sortObjectPartByName(OBJECT_PART _appt1, OBJECT_PART _appt2)
    {
        return _appt1.m_goPart.name.CompareTo(_appt2.m_goPart.name);
    }

    public static int sortGameObjectByName(GameObject _go1, GameObject _go2)
    {
        return _go1.name.CompareTo(_go2.name);
    }

    public static void lookAt(GameObject _goWhoLooks, Vector3 _v3fToLook, bool _bImmediate = false, float _fSpeed = 0)
    {
        if (!_bImmediate)
        {
            // On this path only the shared helper object is tweened to the target position, with a
            // sine ease at the given speed.
            iTween.MoveTo(getITweenLookAt(), iTween.Hash("position", _v3fToLook, "easeType", "easeInOutSine", "speed", _fSpeed));
        }
        else
        {
            _goWhoLooks.transform.rotation = Quaternion.LookRotation(_v3fToLook - _goWhoLooks.transform.position);
        }
    }

    public static Bounds getBounds(GameObject _goToGetBounds)
    {
        Bounds bdsRes;

        // Without a renderer on the root, the bounds start as a zero-size box at its position, so
        // that point is always inside the result.
        if (_goToGetBounds.GetComponent<Renderer>() != null)
        {
            bdsRes = _goToGetBounds.GetComponent<Renderer>().bounds;
        }
        else
        {
            bdsRes = new Bounds();
            bdsRes.center = _goToGetBounds.transform.position;
        }

        Renderer[] rends = _goToGetBounds.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in rends)
        {
            // The root's own renderer is returned here too, which leaves its bounds unchanged.
            // Trail renderers are left out.
            if(renderer.GetType() != typeof(TrailRenderer))
                bdsRes.Encapsulate(renderer.bounds);
        }

        return bdsRes;
    }

    public static T copyComponent<T>(T original, GameObject destination) where T : Component
    {
        System.Type type = original.GetType();
        Component copy = destination.AddComponent(type);
        // Copied fields can be restricted with BindingFlags
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy as T;
    }

    public static Component copyComponent(Component original, GameObject destination)
    {
        System.Type type = original.GetType();
        Component copy = destination.AddComponent(type);
        // Copied fields can be restricted with BindingFlags
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy;
    }
}
