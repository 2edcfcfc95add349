// Stand-in for the Amplitude analytics client: each event is logged.
using System.Collections.Generic;
using UnityEngine;

public class Amplitude
{
    public static Amplitude Instance { get; } = new Amplitude();

    public void logEvent(string evt) => Debug.Log("Analytics: " + evt);

    public void logEvent(string evt, IDictionary<string, object> properties) => logEvent(evt);
}
