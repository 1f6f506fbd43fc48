/*
 * Requests a plain interstitial on every enable whenever ggType is 1, 2 or 3.
 */
using UnityEngine;

public class ObjecticeOnEnable : MonoBehaviour {


    void OnEnable()
    {

        
        if (AdsManager.ggType == 1|| AdsManager.ggType == 2 || AdsManager.ggType == 3)
        {
            AdsManager._instance.InterstitialPlay(0);
        }
    }

}
