using UnityEngine;

/// <summary>
/// Taps the IClickable that a click lands on, once lockTime has run out; the tap's answer locks
/// further clicks for that long.
/// </summary>
public class Clicker : MonoBehaviour
{
    public static float lockTime;

    void Update()
    {
        if (lockTime > 0)
        {
            lockTime -= Time.deltaTime;
            return;
        }

        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            IClickable clickable = (IClickable)hit.collider.GetComponent(typeof(IClickable));
            if (clickable != null)
            {
                lockTime = clickable.Clicked();
            }
        }
    }
}
