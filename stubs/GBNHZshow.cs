// Stand-in for the interstitial ad service GBNHZshow: it shows and sells nothing, only prints that
// an ad was asked for and counts the requests.
using UnityEngine;

public class GBNHZshow
{
    static GBNHZshow instance;
    public static GBNHZshow Instance { get { return instance ?? (instance = new GBNHZshow()); } }

    public int requests;

    public void ShowNow()
    {
        requests++;
        Debug.Log("Ad requested (" + requests + ")");
    }
}
