/*
 * Nudges the object along a random XY direction with a sine wave for one random period, then
 * stops.
 */
using UnityEngine;

public class Wiggle : MonoBehaviour {
	public float Mintime = 1f;
	public float MaxTime = 2f;

	public float forcepos = 3;

	Vector3 target;

	private float time = 5f;

	private float temptime;
	private float sintime;
	private Vector3 startpos;
	private Vector3 startrot;
	// Use this for initialization
	void Start () {
		time = Random.Range (Mintime, MaxTime);
		target = new Vector3 (Random.Range (-1f, 1f), Random.Range (-1f, 1f), 0);
		// Angular frequency for exactly one full sine cycle over time; for time = 2 s it is π
		// radians per second.
		sintime = 2 * Mathf.PI / time;
		temptime = 0;
	}

	// Update is called once per frame
	void Update () {
		temptime += Time.deltaTime;
		if (temptime <= time) {
			// The offset is added to the current position every frame, so moves build up instead
			// of swinging around a fixed centre.
			transform.position = new Vector3(transform.position.x + forcepos * Mathf.Sin(temptime * sintime) * target.x,transform.position.y + forcepos*Mathf.Sin(temptime*sintime)*target.y,  transform.position.z);
		} else {
		}
	}
}
