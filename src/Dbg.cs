using UnityEngine;
using System;

/// <summary>
/// The interaction trace. Messages begin with ", " to follow the time stamp.
/// </summary>
public static class Dbg
{
    public static void Trace(string message)
    {
        Debug.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + message);
    }
}
