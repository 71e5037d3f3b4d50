/*
 * Makes a character follow the object tagged Player. Each frame it drops the character onto the
 * Ground-tagged collider, turns it to face the player and plays the walk animation. Both tagged
 * objects must exist when Start runs.
 */
using UnityEngine;

public class ZombieAnimator : MonoBehaviour {
	public GameObject target;
	public Collider Ground;
	private Animator anim;
	public string walkanim = "SlowWalk";
	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag ("Player");
		Ground = GameObject.FindGameObjectWithTag ("Ground").collider;
		anim = gameObject.GetComponent<Animator> ();
	}

	// Update is called once per frame
	void Update () {
		SetOnGround ();
		Vector3 dir = target.transform.position - transform.position;
		if (dir != Vector3.zero) {
			Quaternion rot = Quaternion.LookRotation(target.transform.position-transform.position);
			// Zeroing the quaternion's x and z parts removes pitch and roll, so the character does
			// not tilt toward a player standing higher or lower.
			rot.x = 0;
			rot.z = 0;
			transform.rotation = rot;
			anim.Play(walkanim);
		} 
	}

	void SetOnGround()
	{
		Vector3 pos = gameObject.transform.position;
		// The ray starts 2 units up and reaches 5 units, so ground from 2 above to 3 below the
		// feet is found. If it misses, the position stays as it is.
		pos.y += 2;
		Ray ray = new Ray (pos, Vector3.down);
		RaycastHit hit;
		if(Ground.Raycast(ray, out hit, 5))
		{
			transform.position = hit.point;
		}
	}
}
