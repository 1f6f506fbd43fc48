/*
 * Runs a seven-day sign-in. PlayerPrefs keep the last sign-in date as a string and a running day
 * count, and one claim per new calendar day advances the count and pays that day's money.
 * InitSignDay compares today with the stored date to set the sign button, the optional
 * double-reward button and each day item's look. signContent records the claim, and both click
 * handlers pay after calling it. Enabling the panel hides the main menu and may request an
 * interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignManager : MonoBehaviour
{

    public GameObject SignPanel;
    public GameObject MainMenuPanel;

    /// <summary>
    /// Rewards for days 1 to 7. The claim that raises signNum to n pays signItemMoney[n - 1].
    /// </summary>
    public static int[] signItemMoney = { 100, 200, 300, 500, 800, 1200, 3000 };
    // 签到日期和连续签到天数
    const string signTime = "signTime";
    const string signNum = "signNum";

    /// <summary>
    /// On first run this stores the date part of DateTime.MinValue, so the day difference in
    /// InitSignDay is far above 1 and signing is open at once. The stored text must parse back with
    /// DateTime.Parse.
    /// </summary>
    private void Awake()
    {
        // 初始化没有签到
        if (!PlayerPrefs.HasKey(signTime))
            PlayerPrefs.SetString(signTime, new System.DateTime(System.DateTime.MinValue.Year, System.DateTime.MinValue.Month, System.DateTime.MinValue.Day).ToString().Split(' ')[0]);
        if (!PlayerPrefs.HasKey(signNum))
            PlayerPrefs.SetInt(signNum, 0);
	}
    public GameObject doubleSign;
    // Use this for initialization
    void Start()
    {
        InitSignMoney();
        InitSignDay();
    }
    void OnEnable()
    {
        MainMenuPanel.SetActive(false);
        AdsManager.SignOpeningCount++;

        // Under ggType 1 an ad comes every second enable; under 2 or 3 it comes every enable.
        if (AdsManager.ggType == 1)
        {
            if (AdsManager.SignOpeningCount >= 2)
            {
                AdsManager.SignOpeningCount = 0;
                print("---SignOpeningCount---ggType = 1----------");
                AdsManager._instance.InterstitialPlay(0);
            }
        }
        else if (AdsManager.ggType == 2 || AdsManager.ggType == 3)
        {
            print("---SignOpeningCount---ggType = 2----------");
            AdsManager._instance.InterstitialPlay(0);
        }
    }
    void OnDisable()
    {
        MainMenuPanel.SetActive(true);
    }
    public Button signButton;
    public GameObject[] signItems;
    // 看当前是否已经已经签到  是否累计计数
    public void InitSignDay()
    {
        // 获取本地时间  判断是否已经签到计数

        System.DateTime dt1 = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        // Both sides are whole dates, so ts.Days is 0 on the day of a claim and at least 1 on any
        // later day.
        System.DateTime dt2 = System.DateTime.Parse(PlayerPrefs.GetString(signTime));
        System.TimeSpan ts = dt1.Subtract(dt2);
        if (ts.Days >= 1)
        {///签到按钮可以签到

            if (AdsManager.ggType == 2 || AdsManager.ggType == 3)
            {
                doubleSign.SetActive(true);
            }
            else
            {
                doubleSign.SetActive(false);
            }
            signButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("sign/qiandao6");
            
        }
        else
        {
            signButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("sign/qiandao7");
            signButton.interactable = false;
            doubleSign.SetActive(false);
        }
        // After the seventh claim the count resets to 0 on the next new day, so the week restarts
        // at day 1.
        if (PlayerPrefs.GetInt(signNum) >= 7)
        {
            if (ts.Days >= 1)
            {
                PlayerPrefs.SetInt(signNum, 0);
                PlayerPrefs.Save();
            }
            // Items below signNum are marked claimed, the item at signNum is highlighted as next,
            // and later ones stay plain. For example, with signNum 2, items 0 and 1 are claimed
            // and item 2 is next.
            for (int i = 0; i < signItems.Length; i++)
            {
                signItems[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("sign/qiandao2");
                if (PlayerPrefs.GetInt(signNum) < i)
                {// 还没有领取的
                    signItems[i].transform.Find("bg").gameObject.SetActive(false);
                    
                }
                else if (PlayerPrefs.GetInt(signNum) == i)
                {// 下一个要领取的
                    print("888888888888888888888");
                    signItems[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("sign/qiandao3");

                }
                else
                {// 已经领取的
                    signItems[i].transform.Find("bg").gameObject.SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < signItems.Length; i++)
            {
                signItems[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("sign/qiandao2");
                if (PlayerPrefs.GetInt(signNum) < i)
                {// 还没有领取的
                    signItems[i].transform.Find("bg").gameObject.SetActive(false);
                }
                else if (PlayerPrefs.GetInt(signNum) == i)
                {// 下一个要领取的
                    signItems[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("sign/qiandao3");

                }
                else
                {// 已经领取的
                    signItems[i].transform.Find("bg").gameObject.SetActive(true);
                }
            }
        }
    }
    public void signClick()
    {
        mainMenu.instence.showButtonSound();
        signContent();

        // signContent raises signNum first, so the reward uses the new count minus one. From 0 the
        // count becomes 1 and pays signItemMoney[0], which is 100.
        PlayerPrefs.SetInt(AdsManager.Money, PlayerPrefs.GetInt(AdsManager.Money) + signItemMoney[PlayerPrefs.GetInt(signNum) - 1]);
        PlayerPrefs.Save();
    }
    // 签到计数
    public void signContent()
    {
        System.DateTime dt1 = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        System.DateTime dt2 = System.DateTime.Parse(PlayerPrefs.GetString(signTime));
        System.TimeSpan ts = dt1.Subtract(dt2);
        if (ts.Days >= 1)
        {///签到按钮可以签到
            PlayerPrefs.SetInt(signNum, PlayerPrefs.GetInt(signNum) + 1);
            // Only the date part is saved, matching what DateTime.Parse reads back.
            PlayerPrefs.SetString(signTime, new System.DateTime(dt1.Year, dt1.Month, dt1.Day).ToString().Split(' ')[0]);
            PlayerPrefs.Save();
        }
        InitSignDay();
    }
    public void doubleSignClick()
    {
        mainMenu.instence.showButtonSound();
        // Requests ad type 2. The doubled reward is paid in doubleSignClickHandler.
        AdsManager._instance.InterstitialPlay(2);
        AdsManager.Toast("点击广告免费获得双倍奖励");
    }
    public void doubleSignClickHandler()
    {
        signContent();
        // Pays the signClick amount doubled: moving signNum from 3 to 4 pays 500 * 2 = 1000.
        PlayerPrefs.SetInt(AdsManager.Money, PlayerPrefs.GetInt(AdsManager.Money) + signItemMoney[PlayerPrefs.GetInt(signNum) - 1] * 2);
        AdsManager.Toast("已成功获得奖励");
    }
    public void closeSign()
    {
        mainMenu.instence.showButtonSound();
        SignPanel.SetActive(false);
        
    }
    public void InitSignMoney() {

        for (int i = 0; i < signItems.Length; i++)
        {
            // Labels each day item with its reward, so signItems must not have more than seven
            // entries.
            signItems[i].transform.Find("Panel/money").GetComponent<Text>().text= "X" + signItemMoney[i];
        }
    }
}
