/*
 * A boss whose health starts at 1000; BuildGame makes two of them under Prefabs.
 */
using UnityEngine;

public class BossController : MonoBehaviour
{
    public float HP = 1000;
}
