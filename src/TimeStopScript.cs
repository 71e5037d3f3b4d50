using UnityEngine;

public class TimeStopScript : MonoBehaviour {
	public AnimationCurve curve;
	public float timetostop;
	private bool timebool;
	public float timeinstop;

	// Use this for initialization
	void Start () {
		Invoke("StopTime", timetostop);
	}
	
	void StopTime()
	{
		timebool = true;
	}

	// Update is called once per frame
	void Update () {
		if (timebool) {
			// Uses unscaled time because timeScale is set here. At a scale of 0, scaled time would
			// stop the curve clock.
			timeinstop	+= Time.unscaledDeltaTime;
			Time.timeScale = curve.Evaluate (timeinstop);
		}
	}
}
