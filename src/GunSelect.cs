using UnityEngine;

/// <summary>The armory's gun list; entry i shows gun ID i + 1.</summary>
public class GunSelect : MonoBehaviour
{
    public GunInfo[] gunsInfo;

    public void UpdateGunSelect()
    {
        for (int i = 0; i < gunsInfo.Length; i++)
        {
            gunsInfo[i].GunName.text = GunData.GetGunName(i + 1);
        }
    }
}

[System.Serializable]
public class GunInfo
{
    public Sprite GunTexture;
    public TextMesh GunName;
}
