/*
 * Holds two iTween moves for this object, in to TrainInPosition and out to TrainOutPosition, each
 * with its own time and easing. Nothing in this class calls either one.
 */
using UnityEngine;

public class TrainMoving : MonoBehaviour {
	public Vector3 TrainInPosition = Vector3.zero;
	public float TrainInTime;
	public iTween.EaseType TrainInEaseType;

	public Vector3 TrainOutPosition= Vector3.zero;
	public float TrainOutTime;
	public iTween.EaseType TrainOutEaseType;

	// Use this for initialization
	void Start () {
	}
	
	void MoveIn()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position",TrainInPosition,"time",TrainInTime,"easetype",TrainInEaseType));
	}

	void MoveOut()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position",TrainOutPosition,"time",TrainOutTime,"easetype",TrainOutEaseType));
	}
}
