/*
 * Requests a plain interstitial when the pause object is enabled: every third time under ggType 1
 * and every time under 2 or 3.
 */
using UnityEngine;

public class PauseOnEnable : MonoBehaviour {

   

    void OnEnable()
    {
        AdsManager.PasuedOpeningCount++;
        if (AdsManager.ggType == 1)
        {
            if (AdsManager.PasuedOpeningCount >= 3)
            {
                AdsManager.PasuedOpeningCount = 0;
                AdsManager._instance.InterstitialPlay(0);
            }
        }
        else if (AdsManager.ggType == 3 || AdsManager.ggType == 2)
        {
            AdsManager.PasuedOpeningCount = 0;
            AdsManager._instance.InterstitialPlay(0);
        }


    }
}
