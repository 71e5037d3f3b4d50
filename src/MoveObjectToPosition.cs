/*
 * Snaps ObjectToMove to StartPosition and tweens it with iTween to EndPosition, using the chosen
 * time and easing. It starts after startTimeDelay, either on Start or through ForceStart. When
 * IsLoop is set, it repeats after time + timeBetweenLoop seconds.
 */
using UnityEngine;

public class MoveObjectToPosition : MonoBehaviour {
	public GameObject ObjectToMove;

	public GameObject StartPosition;
	public GameObject EndPosition;

	public float time = 3f;
	public float startTimeDelay;

	public bool IsLoop;
	public float timeBetweenLoop;

	public bool PlayOnStart = true;
	
	public iTween.EaseType EaseType;

	// Use this for initialization
	void Start () {
		if(PlayOnStart)
			Invoke("Move",startTimeDelay);
	}

	/// <summary>
	/// For use when PlayOnStart is off. Each call begins its own Invoke chain, so calling it while
	/// a loop runs adds a second loop.
	/// </summary>
	public void ForceStart()
	{
		Invoke("Move",startTimeDelay);
	}

	// Update is called once per frame
	void Update () {
	
	}

	void Move()
	{
		ObjectToMove.transform.position = StartPosition.transform.position;
		iTween.MoveTo(ObjectToMove,iTween.Hash("position",EndPosition.transform.position,"time",time,"easetype",EaseType));
		if(IsLoop)
			Invoke("Move",time + timeBetweenLoop);
	}
}
