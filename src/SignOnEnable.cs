/*
 * Counts sign panel enables in the shared static counter and requests a plain interstitial (type
 * 0). This happens every third enable under ggType 1, every second under 2 and every enable under
 * 3, and never otherwise.
 */
using UnityEngine;

public class SignOnEnable : MonoBehaviour {

    
  
     void OnEnable()
    {
        AdsManager.SignOpeningCount++;

        if (AdsManager.ggType == 1)
        {
            if (AdsManager.SignOpeningCount >= 3)
            {
                AdsManager.SignOpeningCount = 0;
                AdsManager._instance.InterstitialPlay(0);
            }
        }
        else if (AdsManager.ggType == 2)
        {
            if (AdsManager.SignOpeningCount >= 2)
            {
                AdsManager.SignOpeningCount = 0;
                AdsManager._instance.InterstitialPlay(0);
            }
        }
        else if (AdsManager.ggType == 3)
        {
            AdsManager.SignOpeningCount = 0;
            AdsManager._instance.InterstitialPlay(0);
        }
    }
}
