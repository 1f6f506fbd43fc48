/*
 * Requests a plain interstitial when enabled: every third time under ggType 1 and every time under
 * 2 or 3. Other values only raise the counter.
 */
using UnityEngine;

public class OptionsOnEnable : MonoBehaviour
{
    

     void OnEnable()
    {
        AdsManager.OptionsOpeningCount++;

        if (AdsManager.ggType == 1)
        {
            if (AdsManager.OptionsOpeningCount >= 3)
            {
                AdsManager.OptionsOpeningCount = 0;
                AdsManager._instance.InterstitialPlay(0);
            }
        }
        else if (AdsManager.ggType == 3 || AdsManager.ggType == 2)
        {
            AdsManager.OptionsOpeningCount = 0;
            AdsManager._instance.InterstitialPlay(0);
        }

    }

}
