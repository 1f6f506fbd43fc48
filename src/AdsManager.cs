/*
 * Connects the game to the Android activity reached through UnityPlayer.currentActivity. It asks
 * the activity for an ad mode, requests interstitials tagged with a type number, shows Android
 * toasts and grants rewards in handler methods. The mode is stored in the static ggType by
 * setGGType. The panel scripts read ggType together with the static counters here to decide when
 * to request an ad. Update shows or hides the free-money buttons and refreshes money labels from
 * the shared Money key, which the shop and sign-in code also spend and fill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AdsManager : MonoBehaviour
{

    public static AdsManager _instance;

    /// <summary>
    /// These per-panel enable counters are shared by the OnEnable scripts. Being static, they
    /// survive scene loads, and each script resets its own counter to 0 when it requests an ad.
    /// </summary>
    public static int MenuOpeningCount = 0;
    public static int SignOpeningCount = 0;
    public static int ShopOpeningCount = 0;
    public static int LevelPanelOpeningCount = 0;
    public static int OptionsOpeningCount = 0;
    public static int PasuedOpeningCount = 0;
    public static int GameEndOpeningCount = 0;

    //gg
    public static int ggType =0;

    public static string Money = "Money";

    /// <summary>
    /// The key is built once, when the class is first used, by appending the text before the first
    /// space of DateTime.Now.ToString(). Under date-first formats the daily claim counter therefore
    /// gets a new key each day, but not during a session that runs past midnight.
    /// </summary>
    public static string addMoneyByGG = "addMoneyByGG" + System.DateTime.Now.ToString().Split(' ')[0];

    public GameObject[] addMoneyGG1;
    public GameObject[] addMoneyGG2;

    public Text[] moneyTexts;

    void Awake()
    {

        if (_instance == null)
        {

            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        if (!PlayerPrefs.HasKey(addMoneyByGG))
        {
            PlayerPrefs.SetInt(addMoneyByGG, 0);
        }
    }
    void Start()
    {
        getgg();
    }
    void addListenerMoney(Button b) {

        b.onClick.RemoveAllListeners();
        b.onClick.AddListener(addMoneyByClick);
    }
    /// <summary>
    /// Seconds until the free-money buttons may show again. It starts at 0, and unscaled time keeps
    /// it counting down while timeScale is 0.
    /// </summary>
    float addMoneyCooldown ;
    void Update()
    {
        addMoneyCooldown -= Time.unscaledDeltaTime;
        if (Time.frameCount % 15 == 0)
        {
            updateAddMoneyButton(addMoneyGG1);
            updateAddMoneyButton(addMoneyGG2);
        }
        if (Time.frameCount % 30 == 0)
        {
            for (int i=0;i< moneyTexts.Length;i++) { 

            if (moneyTexts[i])
            {
                    moneyTexts[i].text =    PlayerPrefs.GetInt(Money,0).ToString();
            }
            }
        }


    }

    private void updateAddMoneyButton(GameObject[] buttons)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i])
            {
                    // Listeners are cleared before one is added, so calling this every 15 frames
                    // leaves a single runtime addMoneyByClick listener.
                    addListenerMoney(buttons[i].GetComponent<Button>());
                    if (AdsManager.ggType == 2 || AdsManager.ggType == 3)
                    {
                        // A button shows only under ggType 2 or 3, after the cooldown ends, and
                        // while fewer than 5 claims were made today. After the fifth
                        // addCoinsHandler call the count is 5 and the button stays hidden.
                        if (addMoneyCooldown <= 0 && PlayerPrefs.GetInt(addMoneyByGG) < 5)
                        {
                            buttons[i].SetActive(true);
                        }
                        else
                        {
                            buttons[i].SetActive(false);
                        }
                    }
                    else
                    {
                        buttons[i].SetActive(false);
                    }
            }
        }
    }

    /// <summary>
    /// Only requests an ad of type 1 and shows a hint. The 500 coins are added in addCoinsHandler,
    /// not here.
    /// </summary>
    public void addMoneyByClick()
    {
        print("free");
        InterstitialPlay(1);
        Toast("点击装广告领取500钞票");
    }

    public void setToast(string id)
    {
        print("------------setToast----------------"+id);
        switch (id)
        {
            case "1": Toast("未成功点击安装广告无法领取奖励!");
                break;
            case "2": Toast("未成功点击安装广告无法获得双倍签到奖励!");
                break;
            case "3": Toast("未成功点击安装广告无法获得奖励!");
                break;
            case "4": Toast("未成功点击安装广告无法增加时间!");
                break;
            default:
                break;
        }
    }
    public void addTime() {
        gameManager gamem =  GameObject.Find("GameManager").GetComponent<gameManager>();
        gamem.CarBustedtimer += 30 ;
    }
    public void setTimeOne()
    {
        Time.timeScale = 1;
    }

    public void addCoinsHandler()
    {
        print("------------addCoins---------500金币----");
        // Each grant adds 500 money, raises today's claim count by one and restarts the 60-second
        // cooldown that updateAddMoneyButton checks.
        PlayerPrefs.SetInt(Money, PlayerPrefs.GetInt(Money) + 500);
        PlayerPrefs.SetInt(addMoneyByGG, PlayerPrefs.GetInt(addMoneyByGG) + 1);
        Toast("成功领取500钞票");
        addMoneyCooldown = 60;
    }
    //广告
    public void getgg()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("getGGType");

    }
    public void setGGType(string id)
    {

        print("-------setGGType-------" + id);
        // int.Parse throws on a non-numeric id and leaves ggType unchanged. After a successful
        // parse, the mainMenu on the object named Canvas is refreshed.
        ggType = int.Parse(id);
        GameObject.Find("Canvas").GetComponent<mainMenu>().setMoreGame();

    }
    public static void Toast(string props)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        // Android toasts must be created on the UI thread, so the call is posted with
        // runOnUiThread instead of running on Unity's thread.
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            toast.CallStatic<AndroidJavaObject>("makeText", context, props, toast.GetStatic<int>("LENGTH_SHORT")).Call("show");
        }));
    }

    public void InterstitialPlaySkin(int id)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // 获取Android的Context
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The skin index is written to the activity's static skinID field before showadOfSkin is
        // called.
        currentActivity.SetStatic("skinID", id);
        currentActivity.Call("showadOfSkin");
    }
    public void InterstitialPlay(int ggTP)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // 获取Android的Context
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // ggtp tags the request: panel scripts pass 0, the free-money button 1, double sign-in 2
        // and add-time 4.
        currentActivity.SetStatic("ggtp", ggTP);
        currentActivity.Call("showad");
    }
    //退出游戏
    public void exitgame() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("exitGame");
    }
    //更多游戏
    public void moreGame() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("moreGame");
    }
}//class
