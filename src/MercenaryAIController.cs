using UnityEngine;

/// <summary>A hired mercenary fighting beside the player.</summary>
public class MercenaryAIController : MonoBehaviour
{
    public GameController gameController;
    public float HP = 100;
}
