/*
 * On a click, casts the mouse ray against this object's own collider up to 9999 units. On a hit,
 * it spawns a demo particle there, turned so its forward axis follows the surface normal.
 */
using UnityEngine;

public class WFX_Demo_Wall : MonoBehaviour
{
	public WFX_Demo demo;

	void OnMouseDown()
	{
		RaycastHit hit = new RaycastHit();
		
		if (collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999))
		{
			GameObject hitParticle = demo.spawnParticle();
			hitParticle.transform.position = hit.point;
			hitParticle.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
		}
	}
}
