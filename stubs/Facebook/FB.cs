// Stand-in for the Facebook SDK (sign-in; not rebuilt): Init answers at once, Login logs the player in and
// calls back.
using System;
using UnityEngine;

public static class FB
{
    public static bool IsLoggedIn { get; private set; }

    public static void Init(Action onInitComplete)
    {
        Debug.Log("FB.Init");
        onInitComplete();
    }

    public static void Login(string scope, Action callback)
    {
        IsLoggedIn = true;
        Debug.Log("FB.Login " + scope);
        callback();
    }
}
