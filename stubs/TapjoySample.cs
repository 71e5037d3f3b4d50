// Stand-in for the Tapjoy ad network's sample connector (not the SDK): Connect only records that
// it was asked to connect.
using UnityEngine;

public static class TapjoySample
{
    public static bool Connected { get; private set; }

    static TapjoySample() { EngineHost.Resetting += () => Connected = false; }

    public static void Connect() { Connected = true; }
}
