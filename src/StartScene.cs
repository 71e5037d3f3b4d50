/*
 * Splash scene: it keeps the screen awake, plays a sound after a delay and loads Scene after Delay
 * seconds. A skip button appears only once the tutorial has been marked done.
 */
using UnityEngine;

public class StartScene : MonoBehaviour {
	public string Scene;
	public float Delay;

	public GameObject SkipButton;

	public AudioSource Sound;
	public float SoundDelay;
	 
	// Use this for initialization
	void Start () {
		Unibiller.Initialise (null);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Sound.PlayDelayed (SoundDelay);

		if(PlayerPrefs.GetInt("TutorialDone",0) == 0)
		{
			SkipButton.SetActive (false);
		}else
		{
			SkipButton.SetActive (true);
		}


		Invoke ("RunScene", Delay);
	}

	void RunScene()
	{
		Application.LoadLevel (Scene);
	}

	public void Skip()
	{
		// Cancelling the pending RunScene stops the scene from being loaded a second time.
		CancelInvoke("RunScene");
		Application.LoadLevel (Scene);
	}
}
