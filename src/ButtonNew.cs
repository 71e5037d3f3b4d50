/*
 * Forwards a mouse press on this object's collider to a named method on another behaviour.
 */
using UnityEngine;

public class ButtonNew : MonoBehaviour {

    public MonoBehaviour control;
    public string methodToCall;

    private void OnMouseDown()
    {
        control.Invoke(methodToCall, 0f);
    }

}
