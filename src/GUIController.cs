using UnityEngine;

/// <summary>The in-game interface's parts that GameController switches.</summary>
public class GUIController : MonoBehaviour
{
    public TextMesh BonusText;
    public GameObject Bonus;
    public GameObject InGameShop;
    public GameObject PauseButton;
    public GameObject GameInterface;
    public GameObject skull;
    public GameObject time;
}
