/*
 * Drives the level panel's ads. Start shows Unlock only under ggType 3 and hides it again when the
 * saved level equals 12. Each enable counts toward an interstitial request.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelOnEnable : MonoBehaviour
{
    public GameObject Unlock;

    void Start()
    {
        if(AdsManager.ggType ==3)
        {
            Unlock.SetActive(true);
            if (PlayerPrefs.GetInt("level") == 12)
            {
                Unlock.SetActive(false);
            }
        }
        else
        {
            Unlock.SetActive(false);
        }
        
    }
    void OnEnable()
    {
        AdsManager.LevelPanelOpeningCount++;

        // Ads come every third enable under ggType 1, every second under 2 and every enable under
        // 3. Any other value only raises the counter.
        if (AdsManager.ggType == 1)
        {
            if (AdsManager.LevelPanelOpeningCount >= 3)
            {
                AdsManager.LevelPanelOpeningCount = 0;
                AdsManager._instance.InterstitialPlay(0);
            }
        }
        else if (AdsManager.ggType == 2)
        {
            if (AdsManager.LevelPanelOpeningCount >= 2)
            {
                AdsManager.LevelPanelOpeningCount = 0;
                AdsManager._instance.InterstitialPlay(0);
            }
        }
        else if (AdsManager.ggType == 3)
        {
            AdsManager.LevelPanelOpeningCount = 0;
            AdsManager._instance.InterstitialPlay(0);
        }

    }
}
