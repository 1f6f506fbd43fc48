/*
 * Runs the main menu scene. It picks the Chinese or the default set of menu panels from the system
 * language, restores the sound, vibration and control settings from PlayerPrefs, and handles UI
 * button clicks by switching which panel is active. Awake must run before Start because it rebinds
 * mainMenuPanel, levelSelectionPanel and optionsPanel, and every later method goes through those
 * fields, so they all act on the chosen language set. Each toggle writes its setting back to
 * PlayerPrefs, and the "Next" and "handpointer" keys carry menu state across scene loads. Ads,
 * money and the exit flow go through the shared AdsManager instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class mainMenu : MonoBehaviour
{
    public GameObject mainMenuPanel, levelSelectionPanel, optionsPanel,mainMenuPanelChinese, levelSelectionPanelChinese, optionsPanelChinese;
    public AudioSource buttonSound;
    public Sprite onSprite, offSprite;
    public Sprite[] controls;
    public Image soundSprite, vibrationSprite, controlSprite;
    /// <summary>
    /// Only vibrationOn gets the initializer, so soundOn starts false; Start overwrites both from
    /// PlayerPrefs anyway.
    /// </summary>
    public bool soundOn, vibrationOn = true;
    public int control;
    public static SystemLanguage SL;
    public GameObject LoadingPanel, ExitPanel;
    /// <summary>
    /// optionClick sets this to 1 so that backtoMenuClick can tell it is returning from options and
    /// skip the loading panel; backtoMenuClick resets it to 0.
    /// </summary>
    private int OptionClickCounter;
    public GameObject BkMusic;
    public AdsCallerManager AdCallerScriptComboObj;
    /// <summary>
    /// Static, so it survives scene reloads: the ads manager prefab is instantiated only on the
    /// first Awake of the app run, not every time the menu scene loads.
    /// </summary>
    public static bool IsHaveUsed = false;
    public GameObject privacypolicyobj;
    public GameObject playhand;
    public GameObject lvlhand;
    public GameObject AdsManagerObj;
    private GameObject adsManager;
    /// <summary>
    /// Holds the menu that most recently ran Awake.
    /// </summary>
    public static mainMenu instence;

    public GameObject signPanel, shopPanel;
    public Text moneyText;
    public GameObject[] freeMoneyBtn;
    public GameObject moreGameBtn;

    void Awake()
    {
        instence = this;
        if (!IsHaveUsed)
        {
            adsManager = Instantiate(AdsManagerObj);
            IsHaveUsed = true;
            adsManager.name = "AdsManager";
            // Kept alive across scene loads, because this object is created only once per run.
            DontDestroyOnLoad(adsManager.transform.gameObject);
        }

        SL = Application.systemLanguage;
        // For any Chinese system language, the field references are pointed at the Chinese panels,
        // so the rest of the class drives those without checking again; the default main panel is
        // hidden because it would otherwise stay visible.
        if (SL == SystemLanguage.ChineseSimplified || SL == SystemLanguage.ChineseTraditional || SL == SystemLanguage.Chinese)
        {
            PlayerPrefs.SetInt("language", 1);
            mainMenuPanel.SetActive(false);
            mainMenuPanel = mainMenuPanelChinese;
            levelSelectionPanel = levelSelectionPanelChinese;
            optionsPanel = optionsPanelChinese;
            levelSelectionPanel.SetActive(false);
        }
        else
        {
            mainMenuPanelChinese.SetActive(false);
            levelSelectionPanel.SetActive(false);
            PlayerPrefs.SetInt("language", 0);
        }
        // The loading panel and activity indicator are shown at startup, and laodingScreen hides
        // both one second later.
        StartCoroutine(Load());
        LoadingPanel.SetActive(true);
        Invoke("laodingScreen", 1.0f);
        
    }

    void Start()
    {
        // Once any level has been opened (openLevel sets this key), the pointing-hand hints stay
        // hidden.
        if (PlayerPrefs.GetInt("handpointer") == 1)
        {
                playhand.SetActive(false);
                lvlhand.SetActive(false);
        }

        if (PlayerPrefs.GetInt("privacypolicy") == 0)
        {
            PlayerPrefs.SetInt("privacypolicy", 1);

        }
        // When "Next" is 1 the menu opens on level selection instead of the main menu; both
        // branches reset it to 0, so it applies to one visit only.
        if (PlayerPrefs.GetInt("Next") == 1)
        {
            // Reading the saved language repeats the swap from Awake; by now the fields already
            // hold the Chinese panels, so assigning them again has no further effect.
            if (PlayerPrefs.GetInt("language") == 1)
            {
                mainMenuPanel.SetActive(false);
                mainMenuPanelChinese.SetActive(false);
                mainMenuPanel = mainMenuPanelChinese;
                levelSelectionPanel = levelSelectionPanelChinese;
                optionsPanel = optionsPanelChinese;
                levelSelectionPanel.SetActive(true);
            }
            else
            {
                mainMenuPanel.SetActive(false);
                mainMenuPanelChinese.SetActive(false);
                levelSelectionPanel.SetActive(true);
            }
            PlayerPrefs.SetInt("Next", 0);
        }
        else
        {
            if (PlayerPrefs.GetInt("language") == 1)
            {
                mainMenuPanel.SetActive(false);
                mainMenuPanelChinese.SetActive(true);
                mainMenuPanel = mainMenuPanelChinese;
                levelSelectionPanel = levelSelectionPanelChinese;
                optionsPanel = optionsPanelChinese;
                levelSelectionPanel.SetActive(false);
            }
            else
            {
                mainMenuPanelChinese.SetActive(false);
                levelSelectionPanel.SetActive(false);
            }
            PlayerPrefs.SetInt("Next", 0);
        }

        

        // Sound is stored inverted, with 0 meaning on and 1 meaning off, so a missing key (GetInt
        // returns 0) starts with sound on; vibration uses 1 for on, so a missing key starts it
        // off.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            BkMusic.SetActive(true);
            soundOn = true;
            soundSprite.sprite = onSprite;
            AudioListener.pause = false;
        }
        else
        {
            BkMusic.SetActive(false);
            soundOn = false;
            soundSprite.sprite = offSprite;
        }

        if (PlayerPrefs.GetInt("vibration") == 1)
        {
            vibrationOn = true;
            vibrationSprite.sprite = onSprite;
        }
        else
        {
            vibrationOn = false;
            vibrationSprite.sprite = offSprite;
        }
        // The index runs from 0 to 2 as set by the control buttons, so controls needs at least
        // three sprites.
        control = PlayerPrefs.GetInt("controls");
        controlSprite.sprite = controls[control];
        addAdsFreeBtn();
    }

    public void setMoreGame()
    {
        // The more-games button shows only for ggType 2 or 3; Update rechecks this every 14th
        // frame, so a change in AdsManager appears without an event.
        if (AdsManager.ggType == 2 || AdsManager.ggType == 3)
        {
            moreGameBtn.SetActive(true);
        }
        else
        {
            moreGameBtn.SetActive(false);
        }
    }
    private void addAdsFreeBtn() {
        // Each button goes into the same index of AdsManager's addMoneyGG1, which must have at
        // least as many slots as freeMoneyBtn.
        for (int i = 0; i < freeMoneyBtn.Length; i++) {
            AdsManager._instance.addMoneyGG1[i] = freeMoneyBtn[i];
        }
    }

    void Update()
    {
        // Back closes the first active overlay in this order and returns to the main menu; only
        // when the main menu itself is showing does it start the exit flow, with an interstitial
        // added for ggType 1 to 3.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (levelSelectionPanel.activeSelf)
            {
                mainMenuPanel.SetActive(true);
                levelSelectionPanel.SetActive(false);
            }
            else if (optionsPanel.activeSelf)
            {
                mainMenuPanel.SetActive(true);
                optionsPanel.SetActive(false);
            }
            else if (signPanel.activeSelf)
            {
                mainMenuPanel.SetActive(true);
                signPanel.SetActive(false);
            }
            else if (shopPanel.activeSelf)
            {
                mainMenuPanel.SetActive(true);
                shopPanel.SetActive(false);
            }
            else if (mainMenuPanel.activeSelf)
            {
                AdsManager._instance.exitgame();
                if (AdsManager.ggType == 1 || AdsManager.ggType == 2 || AdsManager.ggType == 3)
                {
                    AdsManager._instance.InterstitialPlay(0);
                }
            }
        }
        if (Time.frameCount % 14 == 0) { 
            setMoreGame();
        }

        if (Time.frameCount % 20 == 0)
        {
            // Money is polled from PlayerPrefs every 20th frame, so changes made elsewhere show up
            // within 20 frames.
            moneyText.text = PlayerPrefs.GetInt(AdsManager.Money).ToString();
        }
    }


    public void showSignPanel()
    {
        if (soundOn)
            buttonSound.Play();

        signPanel.SetActive(true);
        mainMenuPanel.SetActive(false);
    }

    public void showShopPanel()
    {
        if (soundOn)
            buttonSound.Play();

        shopPanel.SetActive(true);
        mainMenuPanel.SetActive(false);
    }

    public void showButtonSound() {
        if (soundOn)
            buttonSound.Play();
    }

    void ShowBannerNow()
    {
        
    }

    /// <summary>
    /// laodingScreen and laodingScreen2 both hide the loading panel and stop the spinner that Load
    /// started; they are only reached by name through Invoke.
    /// </summary>
    void laodingScreen()
    {
        LoadingPanel.SetActive(false);
        Handheld.StopActivityIndicator();
    }

    void laodingScreen2()
    {
        LoadingPanel.SetActive(false);
        Handheld.StopActivityIndicator();
    }

    void LevelSelectionScreen()
    {
        levelSelectionPanel.SetActive(true);

    }

    public void playClick()
    {
        // Shows the loading panel and spinner, then schedules laodingScreen2 and
        // LevelSelectionScreen by name through Invoke with no delay, which hides the loader and
        // opens level selection.
        Analytics.CustomEvent("MenuPlayBtnClick");
        LoadingPanel.SetActive(true);
        StartCoroutine(Load());
        Invoke("laodingScreen2", 0f);
        Invoke("LevelSelectionScreen", 0f);
        if (soundOn)
            buttonSound.Play();
        mainMenuPanel.SetActive(false);
        optionsPanel.SetActive(false);


    }

    public void optionClick()
    {
        if (soundOn)
            buttonSound.Play();

        mainMenuPanel.SetActive(false);
        optionsPanel.SetActive(true);
        levelSelectionPanel.SetActive(false);
        OptionClickCounter = 1;

    }
    public void moreClick()
    {
        if (soundOn)
            buttonSound.Play();

        AdsManager._instance.moreGame();

    }

    public void shareClick()
    {
        if (soundOn)
            buttonSound.Play();
    }


    public void backtoMenuClick()
    {
        // Coming from options (counter 1) goes straight back to the menu; any other caller, such
        // as level selection, shows the loading panel and spinner first.
        if (OptionClickCounter == 1)
            OptionClickCounter = 0;
        else
        {
            LoadingPanel.SetActive(true);
            StartCoroutine(Load());
            Invoke("laodingScreen", 0f);
        }
        if (soundOn)
            buttonSound.Play();

        mainMenuPanel.SetActive(true);
        levelSelectionPanel.SetActive(false);
        optionsPanel.SetActive(false);
    }


    public void openLevel(int no)
    {
        // Records that a level has been opened, which hides the hand hints on later visits to this
        // menu.
        UnityEngine.PlayerPrefs.SetInt("handpointer",1);
        LoadingPanel.SetActive(true);
        StartCoroutine(Load());

        if (soundOn)
            buttonSound.Play();
        AudioListener.pause = false;
        Handheld.StartActivityIndicator();
        // no is a scene index in the build settings list.
        SceneManager.LoadScene(no);
    }

    public void togglesoundButtonClick()
    {
        // The click plays only if sound was on before the flip, so turning sound off still clicks
        // and turning it on does not.
        if (soundOn)
            buttonSound.Play();

        soundOn = !soundOn;

        if (soundOn)
        {
            // Background music is switched by activating or deactivating its GameObject, and the
            // choice is saved at once.
            BkMusic.SetActive(true);
            soundSprite.sprite = onSprite;
            PlayerPrefs.SetInt("sound", 0);
            AudioListener.pause = false;
        }
        else
        {
            BkMusic.SetActive(false);
            soundSprite.sprite = offSprite;
            PlayerPrefs.SetInt("sound", 1);
        }


    }

    public void togglevibrationButtonClick()
    {
        if (soundOn)
            buttonSound.Play();

        vibrationOn = !vibrationOn;

        if (vibrationOn)
        {
            vibrationSprite.sprite = onSprite;
            PlayerPrefs.SetInt("vibration", 1);
        }
        else
        {
            vibrationSprite.sprite = offSprite;
            PlayerPrefs.SetInt("vibration", 0);
        }
    }

    public void nextControlClick()
    {
        if (soundOn)
            buttonSound.Play();

        // Cycles forward through 0, 1 and 2, wrapping from 2 back to 0, and saves the new index
        // immediately.
        control++;

        if (control > 2)
            control = 0;


        controlSprite.sprite = controls[control];
        PlayerPrefs.SetInt("controls", control);
    }

    public void prevControlClick()
    {
        if (soundOn)
            buttonSound.Play();

        // Cycles backward, wrapping from 0 to 2.
        control--;

        if (control < 0)
            control = 2;


        controlSprite.sprite = controls[control];
        PlayerPrefs.SetInt("controls", control);
    }




    public void ExitBtnClick()
    {
        AdsManager._instance.exitgame();

    }

    public void ExitYesClick()
    {

        // Application.Quit does nothing inside the Unity editor.
        Application.Quit();
        

    }

    public void ExitNoClick()
    {

        ExitPanel.SetActive(false);

    }

    /// <summary>
    /// Sets the small Android spinner style and starts it; the coroutine ends after a zero-second
    /// wait, and the spinner keeps running until laodingScreen or laodingScreen2 stops it.
    /// </summary>
    IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();

        yield return new WaitForSeconds(0);
    }

    public void FBBtn_Click()
    {
    }
    public void g_plusBtn_Click()
    {
    }
    public void TwitterBtn_Click()
    {
    }

    public void privacypolicylink()
    {
    }
}
