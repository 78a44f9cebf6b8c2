// Stand-in for the analytics script LANRIDORFlurry: prints each event to the log; nothing is sent.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public void pSetEventStr(string eventName)
    {
        Debug.Log("Analytics event: " + eventName);
    }
}
