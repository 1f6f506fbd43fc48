/*
 * Counts main menu enables in the shared static counter and requests a plain interstitial (type
 * 0). This happens every third enable under ggType 1, every second under 2 and every enable under
 * 3, and never otherwise.
 */
using UnityEngine;

public class MainMenuOnEnable : MonoBehaviour
{


    void OnEnable()
    {
        AdsManager.MenuOpeningCount++;

        if (AdsManager.ggType == 1)
        {
            if (AdsManager.MenuOpeningCount >= 3)
            {
                AdsManager.MenuOpeningCount = 0;
                AdsManager._instance.InterstitialPlay(0);
            }
        }
        else if (AdsManager.ggType == 2)
        {
            if (AdsManager.MenuOpeningCount >= 2)
            {
                AdsManager.MenuOpeningCount = 0;
                AdsManager._instance.InterstitialPlay(0);
            }
        }
        else if (AdsManager.ggType == 3)
        {
            AdsManager.MenuOpeningCount = 0;
            AdsManager._instance.InterstitialPlay(0);
        }
    }
}
