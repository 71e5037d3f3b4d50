/*
 * An empty component that BuildGame attaches to an active Hints object.
 */
using UnityEngine;

public class HintsController : MonoBehaviour
{
}
