/*
 * Plays a chosen animation clip on a target object when a collider enters this object's trigger,
 * either for any collider or only for one filter object.
 */
using UnityEngine;

public class PlayAnimOnTrigger : MonoBehaviour
{
	public GameObject m_goToTrigger;	// trigger filter
	public GameObject m_goToAnimate;
	public AnimationClip m_acAnimToPlay;

	// Use this for initialization
	void Start ()
	{
		// Checked once at start: a missing target or clip logs an error and disables the
		// component.
		if(m_goToAnimate == null)
		{
			Debug.LogError("PlayAnimOnTrigger.cs (Start) : No object assigned to script on gameobject " + this.gameObject.name + ". Script will be useless. Deactivating it.");
			this.enabled = false;
			return;
		}
		
		if(m_acAnimToPlay == null)
		{
			Debug.LogError("PlayAnimOnTrigger.cs (Start) : No animation assigned to script on gameobject " + this.gameObject.name + ". Script will be useless. Deactivating it.");
			this.enabled = false;
			return;
		}
	}

	void OnTriggerEnter (Collider _colTriggerer)
	{
		// A null filter lets any collider start the clip. The clip is assigned first so that
		// Play() runs it as the default clip.
		if(m_goToTrigger == null || m_goToTrigger == _colTriggerer.gameObject)
		{
			m_goToAnimate.GetComponent<Animation>().clip = m_acAnimToPlay;
			m_goToAnimate.GetComponent<Animation>().Play();
		}
	}
}
