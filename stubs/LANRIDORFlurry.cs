// Stand-in for the analytics script LANRIDORFlurry: prints each event and keeps it; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public List<string> events = new List<string>();

    public void pSetEventStr(string eventName)
    {
        events.Add(eventName);
        Debug.Log("Analytics event: " + eventName);
    }
}
