/*
 * An empty marker component that BuildGame attaches for the game's viewfinder field.
 */
using UnityEngine;

public class AutoAimViewFinder : MonoBehaviour
{
}
