/*
 * An empty component that BuildGame attaches to an inactive BuyItemHUD object.
 */
using UnityEngine;

public class BuyItemHUDController : MonoBehaviour
{
}
