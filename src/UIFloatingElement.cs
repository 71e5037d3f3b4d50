using UnityEngine;

/// <summary>Keeps side-anchored menu elements at their side on screens wider than the design.</summary>
public class UIFloatingElement
{
    public enum UIFloatSide { Left, Right }
    public enum UIFloatType { Relative }

    // The menus are laid out for a 3:2 screen 640 units high (plain values; the real ones are not known).
    const float DesignAspect = 1.5f;
    const float DesignHeight = 640f;

    /// <summary>Moves x toward its side by half the width that the screen's wider aspect adds.</summary>
    public static Vector3 AdjustPosition(Vector3 position, UIFloatSide side, UIFloatType type)
    {
        float extra = ((float)Screen.width / Screen.height - DesignAspect) * DesignHeight / 2f;
        position.x += side == UIFloatSide.Left ? -extra : extra;
        return position;
    }
}
