// Stand-in for the effects pack's demo controller (not the pack's code): spawns a copy of the
// current particle prefab.
using UnityEngine;

public class WFX_Demo : MonoBehaviour
{
    public GameObject[] ParticleExamples;
    public int exampleIndex;

    public GameObject spawnParticle()
    {
        return (GameObject)Instantiate(ParticleExamples[exampleIndex]);
    }
}
