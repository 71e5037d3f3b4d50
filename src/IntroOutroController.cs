using UnityEngine;

/// <summary>Plays the mission's intro or outro cutscene on its object for the set length.</summary>
public class IntroOutroController : MonoBehaviour, IIntroOutro
{
    public float IntroLength = 5f;
    public float OutroLength = 5f;

    public float Intro()
    {
        return Play(IntroLength);
    }

    public float Outro()
    {
        return Play(OutroLength);
    }

    public void Skip()
    {
        CancelInvoke("Skip");
        gameObject.SetActive(false);
    }

    float Play(float length)
    {
        gameObject.SetActive(true);
        Invoke("Skip", length);
        return length;
    }
}
