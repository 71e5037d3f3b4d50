using UnityEngine;

/// <summary>The shine over the video button.</summary>
public class ShineAdColony : MonoBehaviour
{
    public bool started;

    public void StartShining()
    {
        started = true;
    }

    public void StopShining()
    {
        started = false;
    }
}
