/*
 * Every few random seconds, rocks the object's rotation around the angles it had at Start. It uses
 * a sine wave whose size fades to zero over a random duration, then puts the rotation back and
 * schedules the next shake. Each shake uses a fresh random axis mix and strength.
 */
using UnityEngine;
using System.Collections;

public class ShakeIt : MonoBehaviour {
	private Vector3 rot;
	private Vector3 direction;

	public float minTimeToShake = 4f;
	public float maxTimeToShake = 8f;

	public float minForce = 2f;
	public float maxForce = 5f;

	public float minDuration = 5f;
	public float maxDuration = 10f;

	public float SinFrequency = 3f;

	public float szybkoscchamowania = 2f;

	// Use this for initialization
	void Start () {
		rot = transform.eulerAngles;

		Invoke("StartShake",Random.Range(minTimeToShake,maxTimeToShake));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartShake()
	{
		StartCoroutine("Shake");
	}

	public IEnumerator HandIdle()
	{

		Vector3 IdleDirection = new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-1f,1f));
		yield return null;
		while(true)
		{
			yield return null;
		}
	}
	
	public IEnumerator Shake()
	{
		direction = new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-1f,1f));
		float force = Random.Range(minForce,maxForce);
		float duration = Random.Range(minDuration,maxDuration);

		float time = 0f;
		while(time <= duration)
		{
			time += Time.deltaTime;
			float temp = Force(time,force,duration);
			// Each axis is scaled by its own direction component in [-1, 1], so the rocking is
			// spread unevenly across x, y and z.
			transform.eulerAngles = new Vector3(rot.x + direction.x*temp, rot.y + direction.y*temp, rot.z + direction.z*temp );
			yield return null;
		}
		// Puts back the exact starting angles so no leftover offset carries into the next shake.
		transform.eulerAngles = rot;

		Invoke("StartShake",Random.Range(minTimeToShake,maxTimeToShake));
	}	

	/// <summary>
	/// The sine is multiplied by (1 - t/duration) raised to szybkoscchamowania, which reaches zero
	/// at the end. With force 4, duration 5 and exponent 2 at t = 2.5, that is 4 × sin(7.5) × 0.25,
	/// about 0.94 degrees.
	/// </summary>
	private float Force(float time, float force, float duration)
	{
		return force*Mathf.Sin(time*SinFrequency)*Mathf.Pow(1f-(time/duration),szybkoscchamowania);
	}
}
