// Plain stand-in for the Google Analytics plug-in: prints the session start and each event; one
// instance is kept across scenes.
using System;
using UnityEngine;

public class EventHitBuilder
{
    string category, action, label;
    public EventHitBuilder SetEventCategory(string v) { category = v; return this; }
    public EventHitBuilder SetEventAction(string v) { action = v; return this; }
    public EventHitBuilder SetEventLabel(string v) { label = v; return this; }
    public override string ToString() { return category + "/" + action + "/" + label; }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;
    void Awake()
    {
        if (instance == null) { instance = this; DontDestroyOnLoad(gameObject); }
        else if (instance != this) Destroy(gameObject);
    }
    public void StartSession() { Console.WriteLine("analytics: session start"); }
    public void LogEvent(EventHitBuilder builder) { Console.WriteLine("analytics: " + builder); }
}
