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

    private static lireVideo m_singleton;

    // Use this for initialization
    void Start () 
	{
    }

    // Get Singleton
    public static lireVideo getSingleton()
    {
        return m_singleton;
    }

    public void lancerLectureVideo(string ur, int padd)
	{
    }

    private IEnumerator lancerLectureVideoRoutine(string url, int padding)
    {
        return null;
    }

    public static void stopperLectureVideo()
	{
    }

	public static void activerFond()
	{
	}
	
	public static void desactiverFond()
	{
		if(afficherFond==true)
			needFadeSmoothly=true;
		
		afficherFond=false;
	}
	
	public static bool IsPlaying()
	{
		return displayVideo;
	}

	public static void RefreshSize()
    {
    }

	void OnGUI()
	{
    }

    void OnApplicationQuit()
	{
		stopperLectureVideo ();
	}
}
