// Stand-in for the iTween plug-in: a small working replacement, written from src/'s calls only (Hash, MoveTo, StopByName); see README.
// A tween is a component on the moved object; its Update (called by the player loop) moves it over frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // Running tweens, in start order.
    private static readonly List<iTween> ms_lstTweens = new List<iTween>();

    private string m_strName;
    private Vector3 m_v3fFrom;
    private Vector3 m_v3fTo;
    private float m_fTime = 1f;         // iTween's default duration
    private float m_fSpeed = -1f;       // units per second when given (then time = distance / speed)
    private float m_fBeginTime;         // game time when the delay ends
    private float m_fElapsed;
    private Func<float, float> m_easing;
    private string m_strOnComplete;
    private GameObject m_goOnCompleteTarget;
    private object m_objOnCompleteParams;
    private bool m_bHasParams;
    private bool m_bStarted;
    private bool m_bDone;

    // Pairs of key, value into a table; null (with an error) when the count is odd.
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        Hashtable ht = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            ht[args[i]] = args[i + 1];
        }
        return ht;
    }

    // Moves the object's position to "position" over "time" (or at "speed"), after "delay", eased by
    // "easetype"; then sends "oncomplete" to "oncompletetarget" with "oncompleteparams".
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null)
        {
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        foreach (DictionaryEntry e in args)
        {
            dic[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }

        // A new move replaces the moves running on that object.
        foreach (iTween old in RunningTweens())
        {
            if (old.gameObject == target)
            {
                old.Kill();
            }
        }

        iTween tw = target.AddComponent<iTween>();
        object o;
        tw.m_strName = dic.TryGetValue("name", out o) && o != null ? o.ToString() : null;
        if (dic.TryGetValue("position", out o))
        {
            tw.m_v3fTo = o is Transform ? ((Transform)o).position : (Vector3)o;
        }
        else
        {
            tw.m_v3fTo = target.transform.position;
        }
        if (dic.TryGetValue("time", out o))
        {
            tw.m_fTime = Convert.ToSingle(o);
        }
        if (dic.TryGetValue("speed", out o))
        {
            tw.m_fSpeed = Convert.ToSingle(o);
        }
        float fDelay = dic.TryGetValue("delay", out o) ? Convert.ToSingle(o) : 0f;
        tw.m_fBeginTime = Time.time + fDelay;
        tw.m_easing = GetEasing(dic.TryGetValue("easetype", out o) ? o : null);
        tw.m_strOnComplete = dic.TryGetValue("oncomplete", out o) && o != null ? o.ToString() : null;
        tw.m_goOnCompleteTarget = dic.TryGetValue("oncompletetarget", out o) && o is GameObject ? (GameObject)o : target;
        tw.m_bHasParams = dic.TryGetValue("oncompleteparams", out tw.m_objOnCompleteParams);
        ms_lstTweens.Add(tw);
    }

    // Stops the running tweens of that name; no callback.
    public static void StopByName(string name)
    {
        foreach (iTween tw in RunningTweens())
        {
            if (tw.m_strName == name)
            {
                tw.Kill();
            }
        }
    }

    // The live tweens (destroyed ones, e.g. by a scene load, are dropped).
    private static List<iTween> RunningTweens()
    {
        ms_lstTweens.RemoveAll(tw => tw == null || tw.m_bDone);
        return new List<iTween>(ms_lstTweens);
    }

    private void Kill()
    {
        m_bDone = true;
        ms_lstTweens.Remove(this);
        Destroy(this);
    }

    private void Update()
    {
        if (m_bDone || Time.time < m_fBeginTime)
        {
            return;
        }
        if (!m_bStarted)
        {
            // The move starts from where the object is when the delay ends.
            m_bStarted = true;
            m_v3fFrom = transform.position;
            if (m_fSpeed > 0f)
            {
                m_fTime = Vector3.Distance(m_v3fFrom, m_v3fTo) / m_fSpeed;
            }
            m_fElapsed = 0f;
        }
        m_fElapsed += Time.deltaTime;
        if (m_fTime <= 0f || m_fElapsed >= m_fTime - 1e-5f)
        {
            transform.position = m_v3fTo;
            Kill();
            if (m_strOnComplete != null && m_goOnCompleteTarget != null)
            {
                if (m_bHasParams)
                {
                    m_goOnCompleteTarget.SendMessage(m_strOnComplete, m_objOnCompleteParams, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    m_goOnCompleteTarget.SendMessage(m_strOnComplete, SendMessageOptions.DontRequireReceiver);
                }
            }
            return;
        }
        float f = m_easing(m_fElapsed / m_fTime);
        transform.position = m_v3fFrom + (m_v3fTo - m_v3fFrom) * f;
    }

    // The curves src/ names (Penner's formulas, from 0 to 1), plus linear; iTween's default is easeOutExpo.
    private static Func<float, float> GetEasing(object _easetype)
    {
        string str = _easetype == null ? "easeOutExpo" : _easetype.ToString();
        switch (str.ToLowerInvariant())
        {
            case "linear":
                return t => t;
            case "easeoutquad":
                return t => -t * (t - 2f);
            case "easeinoutsine":
                return t => -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
            case "easeoutexpo":
                return t => 1f - (float)Math.Pow(2.0, -10.0 * t);
            default:
                Debug.LogWarning("iTween: unknown easetype '" + str + "', easeOutExpo used.");
                return t => 1f - (float)Math.Pow(2.0, -10.0 * t);
        }
    }
}
