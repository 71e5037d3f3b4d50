/*
 * Reports a connection whenever Unity's internet reachability is anything other than NotReachable.
 */
using UnityEngine;

public static class Device
{
    public static bool IsConnected()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
