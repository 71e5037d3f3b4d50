/*
 * Shakes the object's position and rotation on its own, playing through the Cycles list in order
 * and wrapping back to the start. Each cycle picks a random force for movement and for turning,
 * and a random length. It then splits that length into CurveInCyclePos position segments and
 * CurveInCycleRot rotation segments. Each segment plays CycleCurve once in a randomly picked
 * direction. Offsets are always measured from the pose recorded in Start, so they never build up.
 */
using UnityEngine;

public class HendShake : MonoBehaviour {
	/// <summary>
	/// Must hold at least one entry, because Start reads index 0.
	/// </summary>
	public Cycle[] Cycles;
	private int index = 0;

	private float time;
	private float timeoncurvepos;
	private float timeoncurverot;
	private float temptimeoncurvepos;
	private float temptimeoncurverot;
	private float forcepos;
	private float forcerot;

	private Direction positiondirectionpos;
	private Direction positiondirectionrot;

	private Vector3 temppos;
	private Vector3 temprot;

	// Use this for initialization
	void Start () {
		temppos = transform.position;
		temprot = transform.eulerAngles;

		StartCyles ();
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;

		temptimeoncurvepos -= Time.deltaTime;
		temptimeoncurverot -= Time.deltaTime;

		if(time>=0f)
		{
			switch (positiondirectionpos) {
			case Direction.UP:
				// Progress runs from 0 to 1 across a segment. With a 2 s cycle and 4 position
				// segments, each segment lasts 0.5 s, and 0.2 s remaining evaluates the curve at
				// 0.6.
				transform.position = new Vector3(temppos.x, temppos.y + Cycles[index].CycleCurve.Evaluate(1f-temptimeoncurvepos/timeoncurvepos)*forcepos, temppos.z);
				break;
			case Direction.DOWN:
				transform.position = new Vector3(temppos.x, temppos.y - Cycles[index].CycleCurve.Evaluate(1f-temptimeoncurvepos/timeoncurvepos)*forcepos, temppos.z);
				break;
			case Direction.LEFT:
				transform.position = new Vector3(temppos.x - Cycles[index].CycleCurve.Evaluate(1f-temptimeoncurvepos/timeoncurvepos)*forcepos, temppos.y, temppos.z);
				break;
			case Direction.RIGHT:
				transform.position = new Vector3(temppos.x + Cycles[index].CycleCurve.Evaluate(1f-temptimeoncurvepos/timeoncurvepos)*forcepos, temppos.y, temppos.z);
				break;
			}

			switch (positiondirectionrot) {
			case Direction.UP:
				// Rotation directions change pitch for UP and DOWN and yaw for LEFT and RIGHT.
				transform.eulerAngles = new Vector3(temprot.x - Cycles[index].CycleCurve.Evaluate(1f-temptimeoncurverot/timeoncurverot)*forcerot, temprot.y, temprot.z);
				break;
			case Direction.DOWN:
				transform.eulerAngles = new Vector3(temprot.x + Cycles[index].CycleCurve.Evaluate(1f-temptimeoncurverot/timeoncurverot)*forcerot, temprot.y, temprot.z);
				break;
			case Direction.LEFT:
				transform.eulerAngles = new Vector3(temprot.x, temprot.y - Cycles[index].CycleCurve.Evaluate(1f-temptimeoncurverot/timeoncurverot)*forcerot, temprot.z);
				break;
			case Direction.RIGHT:
				transform.eulerAngles = new Vector3(temprot.x, temprot.y + Cycles[index].CycleCurve.Evaluate(1f-temptimeoncurverot/timeoncurverot)*forcerot, temprot.z);
				break;
			}

			if(temptimeoncurvepos <= 0f)
			{
				temptimeoncurvepos = timeoncurvepos;
				// Random.Range with ints leaves out the upper bound, so this picks one of the
				// values 0 to 3.
				positiondirectionpos = (Direction)Random.Range(0,4);
			}
			if(temptimeoncurverot <= 0f)
			{
				temptimeoncurverot = timeoncurverot;
				positiondirectionrot = (Direction)Random.Range(0,4);
			}
		}else
		{
			// The frame that switches cycles does not move the object.
			NextCycle();
		}
	}

	void StartCyles()
	{
		forcepos = Random.Range(Cycles[index].MinForcePos, Cycles[index].MaxForcePos);
		forcerot = Random.Range(Cycles[index].MinForceRot, Cycles[index].MaxForceRot);
		time = Random.Range(Cycles[index].MinRangeSec,Cycles[index].MaxRangeSec);
		// Both segment counts divide the cycle length, so they must be positive.
		timeoncurvepos = time/Cycles[index].CurveInCyclePos;
		timeoncurverot = time/Cycles[index].CurveInCycleRot;
		temptimeoncurvepos = timeoncurvepos;
		temptimeoncurverot = timeoncurverot;
		positiondirectionpos = (Direction)Random.Range(0,4);
		positiondirectionrot = (Direction)Random.Range(0,4);
	}

	void NextCycle()
	{
		index++;
		if(index>=Cycles.Length)
		{
			index = 0;
		}
		StartCyles ();
	}

}

[System.Serializable]
public class Cycle
{
	public string name;
	public AnimationCurve CycleCurve;
	public int CurveInCyclePos;
	public int CurveInCycleRot;
	public float MinRangeSec;
	public float MaxRangeSec;

	public float MinForcePos;
	public float MaxForcePos;

	public float MinForceRot;
	public float MaxForceRot;
}
