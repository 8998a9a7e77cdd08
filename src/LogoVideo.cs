/*
 * Plays the logo video once it is prepared; at its end, stops it, hides the mask and this object,
 * and calls the music toggle with false, undoing Start's true.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Video;

public class LogoVideo : MonoBehaviour {
	public GameObject m_maskLayer;
	public VideoPlayer m_video;

	// Use this for initialization
	IEnumerator Start () {
		m_video.prepareCompleted += VideoPrepareCompleted;
		yield return new WaitForEndOfFrame ();

		SoundManager.share.pauseOrPlayBGMusic (true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void VideoPrepareCompleted(VideoPlayer video)
	{
		video.Play ();

		// Hooked only after preparation, so the end handler cannot run before playback starts.
		m_video.loopPointReached += VideoLoopReached;
	}

	private void VideoLoopReached(VideoPlayer video)
	{
		m_video.Stop ();

		m_maskLayer.SetActive (false);
		gameObject.SetActive (false);

		SoundManager.share.pauseOrPlayBGMusic (false);
	}
}
