/*
 * An empty component that BuildGame attaches to an inactive BuySilverHUD object.
 */
using UnityEngine;

public class BuySilverHUDcontroller : MonoBehaviour
{
}
