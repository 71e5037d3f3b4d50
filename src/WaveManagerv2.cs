using UnityEngine;

/// <summary>The mission's waves; it runs while its object is active.</summary>
public class WaveManagerv2 : MonoBehaviour
{
    public GameObject[] EnemysOnMap = new GameObject[0];
    public int Mission;
}
