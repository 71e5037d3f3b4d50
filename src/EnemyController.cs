/*
 * An enemy that starts at 100 health and walks; StarDeessolveAnim only sets Dissolving.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public float HP = 100;
    public EnemyAI AI = EnemyAI.Walk;
    public bool Dissolving;

    public void StarDeessolveAnim()
    {
        Dissolving = true;
    }
}
