// Firebase analytics stand-in: an event is recorded in the trace as one Debug line and sent nowhere.
using UnityEngine;

public static class FireBaseAnalytic
{
    public static void LogEvent(string name) => Debug.Log("Analytics " + name);
}
