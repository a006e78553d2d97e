/*
 * Plays a movie from StreamingAssets with its sound and draws it with immediate-mode GUI over a
 * black full-screen background that fades out after playback stops. All state is static and
 * shared; the last instance to run Start becomes the singleton that runs the loading coroutine and
 * owns the AudioSource. OnGUI draws the background first and the video on top of it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class lireVideo : MonoBehaviour {

	static bool displayVideo = false;
	static bool afficherFond = false;
	static bool needFadeSmoothly = false;
	static float alpha = 0.0f;
	static int width, height, x, y;
	static int m_iPadding;

    private static Texture2D textureFond;

    private static AudioSource	aud;

    private static MovieTexture	m_movVideo;

    private static lireVideo m_singleton;

    // Use this for initialization
    void Start () 
	{
		m_singleton = this;
		aud = GetComponent<AudioSource>();
    }

    // Get Singleton
    public static lireVideo getSingleton()
    {
        return m_singleton;
    }

    public void lancerLectureVideo(string url, int padding)
	{
		StartCoroutine(lancerLectureVideoRoutine(url, padding));
    }

    // Loads the video from StreamingAssets (url relative to it), then plays it with its sound
    private IEnumerator lancerLectureVideoRoutine(string url, int padding)
    {
		// The background appears at once, before the file has loaded.
		m_iPadding = padding;
		activerFond();
		WWW www = new WWW("file://" + Application.streamingAssetsPath + "/" + url);
		// Yields until the file has loaded; only then are the movie and its audio clip started
		// together.
		yield return www;
		m_movVideo = www.movie;
		aud.clip = m_movVideo.audioClip;
		m_movVideo.Play();
		aud.Play();
		RefreshSize();
		displayVideo = true;
    }

    public static void stopperLectureVideo()
	{
		// Stopping the coroutines cancels a load still in progress, so the video cannot start
		// after being stopped.
		if(m_singleton != null)
			m_singleton.StopAllCoroutines();
		if(m_movVideo != null)
			m_movVideo.Stop();
		if(aud != null)
			aud.Stop();
		displayVideo = false;
		desactiverFond();
    }

	public static void activerFond()
	{
		// The 1×1 black texture is made once and stretched over the whole screen.
		if(textureFond == null)
		{
			textureFond = new Texture2D(1, 1);
			textureFond.SetPixel(0, 0, Color.black);
			textureFond.Apply();
		}
		afficherFond = true;
		needFadeSmoothly = false;
		alpha = 1.0f;
	}
	
	public static void desactiverFond()
	{
		// A fade starts only if the background was on, so stopping twice does not restart it.
		if(afficherFond==true)
			needFadeSmoothly=true;
		
		afficherFond=false;
	}
	
	public static bool IsPlaying()
	{
		return displayVideo;
	}

	// The video fills the screen less the padding on each side
	public static void RefreshSize()
    {
		// Example: a 1920×1080 screen with padding 20 gives x = y = 20, width 1880 and height
		// 1040.
		x = m_iPadding;
		y = m_iPadding;
		width = Screen.width - 2 * m_iPadding;
		height = Screen.height - 2 * m_iPadding;
    }

	void OnGUI()
	{
		if(afficherFond || needFadeSmoothly)
		{
			if(needFadeSmoothly)
			{
				// Alpha loses Time.deltaTime per OnGUI call, so the fade from 1 lasts at most
				// about one second, less when OnGUI runs more than once per frame.
				alpha -= Time.deltaTime;
				if(alpha <= 0.0f)
				{
					alpha = 0.0f;
					needFadeSmoothly = false;
				}
			}
			// GUI.color is restored afterwards so later GUI drawing is not tinted by this alpha.
			Color colPrevious = GUI.color;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), textureFond);
			GUI.color = colPrevious;
		}

		if(displayVideo)
			GUI.DrawTexture(new Rect(x, y, width, height), m_movVideo);
    }

    void OnApplicationQuit()
	{
		stopperLectureVideo ();
	}
}
