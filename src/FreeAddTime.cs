/*
 * Shows the add-time button only when ggType is 2 or 3, and rewires its click each time the object
 * is enabled so listeners do not pile up. A click requests ad type 4 and shows a toast.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 免费获得游戏时间
/// </summary>
public class FreeAddTime : MonoBehaviour
{
    public GameObject addTime;

    void OnEnable()
    {
        if (AdsManager.ggType == 2 || AdsManager.ggType == 3)
        {
            addTime.SetActive(true);
            addTime.GetComponent<Button>().onClick.RemoveAllListeners();
            addTime.GetComponent<Button>().onClick.AddListener(addTimeOfGG);
        }
        else
        {
            addTime.SetActive(false);
        }
    }
    void addTimeOfGG()
    {
        print("点击广告免费增加游戏时间");
        AdsManager._instance.InterstitialPlay(4);
        AdsManager.Toast("点击广告免费增加游戏时间");
    }
}
