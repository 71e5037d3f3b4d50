/*
 * Deactivates its own GameObject at Start and schedules TurnOn by name to reactivate it after Time
 * seconds; the Time field hides UnityEngine.Time inside this class.
 */
using UnityEngine;

public class TurnON : MonoBehaviour {
	public float Time;
	
	// Use this for initialization
	void Start () {
		gameObject.SetActive (false);
		this.Invoke("TurnOn", Time);
	}

	void TurnOn()
	{
		gameObject.SetActive (true);
	}
}
