/*
 * Toggles the light on and off each time `time` seconds have passed, measured by summing frame
 * deltas.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {
	
	public float time = 0.05f;
	private float timer;

	void Start () {
		timer = time;

		StartCoroutine("Flicker");
	}
	
	IEnumerator Flicker () {
		while(true) {
			light.enabled = !light.enabled;

			// The do-while always waits at least one frame, so a `time` of 0 toggles the light
			// every frame.
			do {
				timer -= Time.deltaTime;
				yield return null;
			} while (timer > 0);

			timer = time;
		}
	}
}
