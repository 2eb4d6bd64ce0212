// Stand-in for the ads SDK wrapper: logs each ask; no ad is ever available.
using UnityEngine;

public class ADUtils
{
    public static ADUtils Instance = new ADUtils();

    public bool isCanShowAd()
    {
        Debug.Log("[Ads] isCanShowAd: no ad available");
        return false;
    }
}
