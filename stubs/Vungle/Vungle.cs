// Plain stand-in for the Vungle plug-in: one rewarded video from launch; playing it runs to the end
// and raises onAdFinishedEvent; the next is ready 30 s of game time later.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs { }

public static class Vungle
{
    static readonly Dictionary<string, float> readyAt = new Dictionary<string, float>();
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static void init(string appId, string[] placements) { foreach (string p in placements) readyAt[p] = 0; }
    public static bool isAdvertAvailable(string placement) { return readyAt.TryGetValue(placement, out float at) && Time.time >= at; }
    public static void playAd(string placement)
    {
        if (!isAdvertAvailable(placement)) return;
        Console.WriteLine("ad: Vungle rewarded video");
        readyAt[placement] = Time.time + 30;
        onAdFinishedEvent?.Invoke(placement, new AdFinishedEventArgs());
    }
}
