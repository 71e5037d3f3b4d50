using UnityEngine;

/// <summary>A destructible object; it hands itself to GameController when it appears.</summary>
public class ShootingDownObject : MonoBehaviour, IShootingDown
{
    public GameController gameController;

    void Start()
    {
        gameController.AddShootingDownObjects(gameObject);
    }
}
