/*
 * Runs one level's in-game flow. Awake reads saved settings from PlayerPrefs, Update drives a
 * countdown timer each frame, and an animated objective popup pauses time once it is fully
 * visible. When the timer runs out, the level either offers a reward dialogue once (when the saved
 * "checkAds" flag is 1) or reports a failure and calls lvlFail.ab(). A reward result arrives
 * through the "RewardWacthed" pref, which Update polls each frame: 1 grants the reward picked by
 * rewardcounter, 2 fails the level, and either way the pref goes back to 0. The pause, resume,
 * restart, menu and next-level buttons manage Time.timeScale, AudioListener.pause and scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class gameManager : MonoBehaviour
{
    public GameObject miniMap;
    public GameObject timerPanel;
    public GameObject hitsPanel;
    public bl_MiniMap miniMapClick;
    public bool isLevel1;

    public bool soundOn;
    public bool vibrationOn;

    /// <summary>
    /// When true, timer expiry does not open the reward dialogue; this class never sets it to true
    /// itself.
    /// </summary>
    public bool levelFailed = false;
    public bool useTimer;
    /// <summary>
    /// Set by showObjectiveMessage and cleared when fadeOutPopup finishes; while it is true, Update
    /// does not run the countdown.
    /// </summary>
    public bool objectivePaneldisplaying;
    public GameObject objectivePanel;
    public GameObject pausePanel;
    
    private Image objImage;
    private RectTransform objPanel;
    private Text objectiveText;
    
    public Text miniMapObj;
    public Text timerText;
    private Button okBtn;
    private Button cam;

    /// <summary>
    /// Cursor into msgString and frame counter for typeMessage, which types one character every 16
    /// calls.
    /// </summary>
    private int msgCount, typeFrame;
    private string msgString;

    private RCCCarControllerV2[] vehicles;

    public int language;
    public AudioSource backgroundMusic;

    /// <summary>
    /// Remaining seconds. Update lowers it by Time.deltaTime, a time reward sets it to 30, and it
    /// is set to 0 on expiry.
    /// </summary>
    public float CarBustedtimer;
    public LevelCompleteTransition lvlFail;
    public Animator timerPulsing;
    public AudioSource buttonSound;

    public GameObject RewardAdTimeDialogue;
    public bool stoptimer = false;
    public AdsCallerManager AdCallerScriptComboObj;
    public GameObject AdObject;
    /// <summary>
    /// Picks which reward Update grants when "RewardWacthed" is 1: 1 restarts the timer, 2 restores
    /// truck hits. Within this class, only Yes_Click sets it, and only to 1.
    /// </summary>
    public int rewardcounter = 0;
    /// <summary>
    /// Copy of the "checkAds" pref taken in Awake. A value of 1 enables reward polling, the
    /// one-time reward dialogue and the pause ad flag.
    /// </summary>
    public int boolcheckads;
    public truckController truckctrlScript;
    public GameObject RateUs_PAnel;
    /// <summary>
    /// Resets "Next" and "RewardWacthed" so that a value left over from an earlier scene cannot
    /// trigger Update's reward branch in this one.
    /// </summary>
    private void Awake()
    {
        PlayerPrefs.SetInt("Next", 0);
        PlayerPrefs.SetInt("RewardWacthed", 0);

        AdCallerScriptComboObj = FindObjectOfType<AdsCallerManager>();
        AdObject = GameObject.FindGameObjectWithTag("Ad");

        if (PlayerPrefs.GetInt("vibration") == 1)
        {
            vibrationOn = true;
        }
        else {
            vibrationOn = false;
        }


        if (PlayerPrefs.GetInt("language") == 1)
        {
            language = 1;
        }
        else {
            language = 0;
        }

        // These child indices fix the expected hierarchy: child 0 of objectivePanel holds the
        // image, its own child 0 holds the text, and child 2 is the OK button. Reordering the
        // children in the scene breaks these lookups.
        objectiveText = objectivePanel.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>();
        objImage = objectivePanel.transform.GetChild(0).gameObject.GetComponent<Image>();
        okBtn = objectivePanel.transform.GetChild(2).gameObject.GetComponent<Button>();

        okBtn.onClick.AddListener(() =>
        {
            hideObjectiveMessage();
        });
        // The OK button stays hidden until fadeInPopup reaches full opacity.
        okBtn.gameObject.SetActive(false);
        objectivePanel.SetActive(false);
        objectiveText.text = string.Empty;
        objPanel = objectivePanel.GetComponent<RectTransform>();
        // Found by exact object name. If the object is renamed, GameObject.Find returns null and
        // the GetComponent call throws.
        cam = GameObject.Find("Change Camera Button").GetComponent<Button>();
        // Snapshot of the vehicles that exist at Awake. Vehicles spawned later are not in the
        // array used by stopAllVehicles and startAllVehicles.
        vehicles = FindObjectsOfType<RCCCarControllerV2>();

        boolcheckads = PlayerPrefs.GetInt("checkAds");
    }

    /// <summary>
    /// A "sound" pref of 0 means sound is on, which is also the case when the pref is unset, since
    /// GetInt then returns 0. Sound on plays the music at 0.6 volume; sound off pauses the global
    /// listener.
    /// </summary>
    private void onSound()
    {


        if (PlayerPrefs.GetInt("sound") == 0)
        {
            soundOn = true;
            AudioListener.pause = false;
            backgroundMusic.volume = 0.6f;
            backgroundMusic.Play();

        }
        else
        {

            soundOn = false;
            AudioListener.pause = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        

        if (PlayerPrefs.GetInt("rateusclick") == 1)
        {
            RateUs_PAnel.SetActive(false);
        }

        if (!useTimer)
        {
            timerPanel.SetActive(false);
        }

        // Delayed 0.2 s by name, so the string must match the method name.
        Invoke("onSound", 0.2f);

        // The level number is the build index minus 1; for example, the scene at index 3 sends
        // "level_start2".
        int level_num = SceneManager.GetActiveScene().buildIndex - 1;
        string Telemetry_text = "level_start" + level_num;
        Analytics.CustomEvent(Telemetry_text, new Dictionary<string, object>
         {
           { "level_num", level_num },
         });
        Analytics.CustomEvent("LevelFailedScreen");


        Handheld.StopActivityIndicator();

        // Puts freeBen into the first addMoneyGG1 slot; this needs AdsManager._instance to exist
        // already.
        AdsManager._instance.addMoneyGG1[0] = freeBen;

    }
    public GameObject freeBen;
    /// <summary>
    /// Makes sure the time-reward dialogue is offered only on the first expiry; a second expiry
    /// fails the level.
    /// </summary>
    bool rewardonce = true;
    public bool hitsrewardonce = true;
    // Update is called once per frame
    void Update()
    {
        if (boolcheckads == 1)
        {
            // The reward result is read from PlayerPrefs each frame instead of through a callback,
            // and is reset to 0 after handling so that it is applied only once.
            if (PlayerPrefs.GetInt("RewardWacthed") == 1)
            {
                // Resumes time, gives 30 s, and turns the timer back on, since expiry had switched
                // useTimer off.
                if (rewardcounter == 1) {

                    Time.timeScale = 1f;
                    CarBustedtimer = 30;
                    RewardAdTimeDialogue.SetActive(false);
                    useTimer = true;
                }
                else if (rewardcounter == 2) {
                    Debug.Log("......");
                    Time.timeScale = 1f;
                    // Restores three hits: it sets the count to 3, reactivates health icons 3 and
                    // 4, and colors icons 2 to 4 green. healthHits must hold at least five
                    // entries.
                    RCCButtons.show();
                    truckctrlScript.rewardpanel.SetActive(false);
                    truckctrlScript.hits = 3;
                    truckctrlScript.healthHits[3].SetActive(true);
                    truckctrlScript.healthHits[4].SetActive(true);
                    for (int i = 2; i < 5; i++) {
                        truckctrlScript.healthHits[i].GetComponent<Image>().color = Color.green;
                    }
                    stoptimer = false;
                }
                PlayerPrefs.SetInt("RewardWacthed", 0);
            }
            else if (PlayerPrefs.GetInt("RewardWacthed") == 2) {

                // A value of 2 means the reward was not granted: it sends the failure telemetry,
                // closes both reward panels and shows the fail screen.
                int level_num = SceneManager.GetActiveScene().buildIndex - 1;
                string Telemetry_text = "level_failed" + level_num;
                Dictionary<string, object> TelemetryDictionary = new Dictionary<string, object>
                        {
                           { "level_num", level_num },
                        };
                Analytics.CustomEvent(Telemetry_text, TelemetryDictionary);
                Analytics.CustomEvent("LevelFailedScreen");

                RewardAdTimeDialogue.SetActive(false);
                truckctrlScript.rewardpanel.SetActive(false);
                lvlFail.ab();
                lvlFail.showAd = true;
                PlayerPrefs.SetInt("RewardWacthed", 0);
            }
        }
        // stoptimer freezes both the decrement and the display, but the expiry check below still
        // runs.
        if (useTimer && !objectivePaneldisplaying)
        {
            if (!stoptimer)
            {
                CarBustedtimer -= Time.deltaTime;
                // Example: 75.437 s gives minutes 1, seconds 15 and fraction (int)7543.7 % 100 =
                // 43, which displays as "01:15:43".
                minutes = (int)CarBustedtimer / 60;
                seconds = (int)CarBustedtimer % 60;
                fraction = (int)(CarBustedtimer * 100) % 100;
                timerText.text = String.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, fraction);
                // The red color and pulse stay on once set, because nothing in this class turns
                // them off.
                if (seconds == 30 && minutes == 0)
                {
                    timerText.color = Color.red;
                    timerPulsing.enabled = true;
                }
            }
            // Setting useTimer to false stops further ticks, and the timer is then forced to 0.
            if (CarBustedtimer <= 0)
            {
                useTimer = false;
                if (boolcheckads == 1)
                {
                    // On the first expiry with ads enabled, the dialogue opens unless the level
                    // has already failed. After that, any expiry goes straight to failure.
                    if (rewardonce)
                    {
                        if (!levelFailed)
                        {
                            RewardAdTimeDialogue.SetActive(true);
                        }
                        rewardonce = false;
                    }
                    else
                    {

                        int level_num = SceneManager.GetActiveScene().buildIndex - 1;
                        string Telemetry_text = "level_failed" + level_num;
                        Dictionary<string, object> TelemetryDictionary = new Dictionary<string, object>
                        {
                           { "level_num", level_num },
                        };
                        Analytics.CustomEvent(Telemetry_text, TelemetryDictionary);
                        Analytics.CustomEvent("LevelFailedScreen");

                        lvlFail.ab();
                        lvlFail.showAd = true;
                    }
                }
                else
                {
                    // Without ads, the level fails at once; unlike the other failure paths, showAd
                    // is not set here.
                    int level_num = SceneManager.GetActiveScene().buildIndex - 1;
                    string Telemetry_text = "level_failed" + level_num;
                    Dictionary<string, object> TelemetryDictionary = new Dictionary<string, object>
                        {
                           { "level_num", level_num },
                        };
                    Analytics.CustomEvent(Telemetry_text, TelemetryDictionary);
                    Analytics.CustomEvent("LevelFailedScreen");

                    lvlFail.ab();
                }
                CarBustedtimer = 0;
            }
        }

        // Escape, which is also the Android back key, opens the pause panel only when it is not
        // already open.
        if (!pausePanel.activeSelf && Input.GetKeyDown(KeyCode.Escape))
        {
            pauseClick();
        }
    }

    /// <summary>
    /// Marks "Next" as 1, destroys the ad object and, after a 1 s Invoke, loads scene 1. The Invoke
    /// delay follows Time.timeScale.
    /// </summary>
    public void nextLevelClick()
    {
        if (soundOn)
            buttonSound.Play();

        PlayerPrefs.SetInt("Next", 1);
        StartCoroutine(Load());
        if (AdObject != null)
        {
            Destroy(AdObject);
        }
        Invoke("DelayLevelNext", 1f);
    }
    void DelayLevelNext()
    {
        SceneManager.LoadScene(1);
    }

    public void hideMiniMap()
    {
        miniMap.layer = LayerMask.NameToLayer("IgnoreMainCamera");
    }

    /// <summary>
    /// Sets the alpha of the three graphics and the scale to 0, hides the driving buttons and the
    /// camera button, writes the full text at once and then grows the popup with fadeInPopup.
    /// </summary>
    public void showObjectiveMessage(string msg)
    {
        objectivePaneldisplaying = true;
        miniMapObj.text = msg;

        if (objectivePanel)
        {
            objPanel.localScale = Vector3.zero;
            var col = objImage.color;
            col.a = 0;
            objImage.color = col;

            var col2 = objectiveText.gameObject.GetComponent<Text>().color;
            col2.a = 0;
            objectiveText.gameObject.GetComponent<Text>().color = col2;

            var col3 = objectivePanel.GetComponent<Image>().color;
            col3.a = 0;
            objectivePanel.GetComponent<Image>().color = col3;

            msgString = msg;
            msgCount = 0;
            objectivePanel.SetActive(true);
            RCCButtons.hide();
            cam.gameObject.SetActive(false);
            objectiveText.text = msgString;

            InvokeRepeating("fadeInPopup", 0, 0.001f);
        }
    }
    /// <summary>
    /// Time.timeScale has to be 1 before the fade-out starts, because Invoke calls do not advance
    /// while fadeInPopup has left time frozen at 0.
    /// </summary>
    void hideObjectiveMessage()
    {
        if (soundOn)
            buttonSound.Play();

        Time.timeScale = 1f;
        okBtn.gameObject.SetActive(false);
        InvokeRepeating("fadeOutPopup", 0, 0.001f);
    }
    /// <summary>
    /// Each call raises the image and text alpha and the scale by 0.009, while the background alpha
    /// stops near 0.75. After 112 calls the image alpha is about 1.008, so the 113th call shows OK,
    /// freezes time and cancels the repeat, but still applies one last increment. CancelInvoke with
    /// no arguments cancels every pending Invoke on this component.
    /// </summary>
    void fadeInPopup()
    {
        var colImg = objImage.color;
        if (colImg.a >= 1f)
        {
            okBtn.gameObject.SetActive(true);
            Time.timeScale = 0;
            CancelInvoke();
        }
        colImg.a += 0.009f;
        objImage.color = colImg;

        var col = objectiveText.gameObject.GetComponent<Text>().color;
        col.a += 0.009f;
        objectiveText.gameObject.GetComponent<Text>().color = col;

        var col2 = objectivePanel.GetComponent<Image>().color;
        if (col2.a < 0.75f)
        {
            col2.a += 0.009f;
            objectivePanel.GetComponent<Image>().color = col2;
        }


        objPanel.localScale += new Vector3(0.009f, 0.009f, 0.009f);
    }
    /// <summary>
    /// Lowers the alphas and the scale by 0.01 per call. Once the image alpha reaches 0 or less,
    /// everything is zeroed, the panel is hidden, the buttons and time come back, and clearing
    /// objectivePaneldisplaying lets the countdown resume.
    /// </summary>
    void fadeOutPopup()
    {
        var colImg = objImage.color;
        var col = objectiveText.gameObject.GetComponent<Text>().color;
        var col2 = objectivePanel.GetComponent<Image>().color;

        if (colImg.a <= 0f)
        {
            colImg.a = 0;
            objImage.color = colImg;

            col.a = 0;
            objectiveText.gameObject.GetComponent<Text>().color = col;

            col2.a = 0;
            objectivePanel.GetComponent<Image>().color = col2;

            objPanel.localScale = Vector3.zero;
            objectiveText.text = string.Empty;
            objectivePanel.gameObject.SetActive(false);
            RCCButtons.show();
            Time.timeScale = 1f;
            cam.gameObject.SetActive(true);
            CancelInvoke();
            objectivePaneldisplaying = false;

            if (isLevel1)
                isLevel1 = false;
        }
        else
        {
            colImg.a -= 0.01f;
            objImage.color = colImg;

            col.a -= 0.01f;
            objectiveText.gameObject.GetComponent<Text>().color = col;

            if (col2.a > 0)
            {
                col2.a -= 0.01f;
                objectivePanel.GetComponent<Image>().color = col2;
            }

            objPanel.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
        }
    }

    /// <summary>
    /// Counts typeFrame 0 to 15 and then wraps it to 0, so a character is appended only every 16th
    /// call. When the string is done, it shows OK and cancels all invokes.
    /// </summary>
    void typeMessage()
    {
        if (typeFrame == 0)
        {
            if (msgCount < msgString.Length)
            {
                objectiveText.text += msgString[msgCount++];
            }
            else
            {
                okBtn.gameObject.SetActive(true);
                CancelInvoke();
            }
        }
        else if (typeFrame == 15)//to controll speed by which message is typed
            typeFrame = -1;
        typeFrame++;
    }

    public void showMiniMap()
    {
        miniMap.layer = LayerMask.NameToLayer("Road");
    }

    /// <summary>
    /// Both language values route one fixed message through showObjectiveMessage.
    /// </summary>
    void showMessageWhenLevelComplete()
    {
        if (language == 0)
        {
            showObjectiveMessage("当你驾驶卡车，查看地图找到目标的地.");
        }
        else
        {
            showObjectiveMessage("当你驾驶卡车，查看地图找到目标的地。");
        }
    }

    void hideArrow()
    {
        miniMapClick.changeViewButtonDown();
    }

    /// <summary>
    /// Freezes the position and rotation of each rigidbody in the Awake snapshot; startAllVehicles
    /// clears every constraint again.
    /// </summary>
    void stopAllVehicles()
    {
        foreach (RCCCarControllerV2 vehicle in vehicles)
        {
            if (vehicle.gameObject != null)
                vehicle.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ
                 | RigidbodyConstraints.FreezeRotation;
        }
    }

    void startAllVehicles()
    {
        foreach (RCCCarControllerV2 vehicle in vehicles)
        {
            if (vehicle.gameObject != null)
                vehicle.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None
                 | RigidbodyConstraints.None;
        }
    }

    public void hideHitsPanel() {
        hitsPanel.SetActive(false);
    }

    public void showHitsPanel() {
        hitsPanel.SetActive(true);
    }

    /// <summary>
    /// Hiding the panel also stops the countdown, but the remaining time is kept.
    /// </summary>
    public void hidetimerPanel()
    {
        useTimer = false;
        timerPanel.SetActive(false);
    }

    public void showtimerPanel()
    {
        useTimer = true;
        timerPanel.SetActive(true);
    }

    /// <summary>
    /// With ads enabled and a build index above 2, the "PauseAdCallDB" pref is set to 1. Pausing
    /// then freezes time and counts pause openings: ggType 1 plays an interstitial every third
    /// pause, ggType 2 or 3 plays one on every pause, and the counter resets whenever one plays.
    /// </summary>
    public void pauseClick()
    {
        if (boolcheckads == 1) {


            Debug.Log("pause Ok");
            if (SceneManager.GetActiveScene().buildIndex > 2)
            {
                PlayerPrefs.SetInt("PauseAdCallDB", 1);
                Debug.Log("pause Ok" + PlayerPrefs.GetInt("PauseAdCallDB"));
            }
        }
        pausePanel.SetActive(true);
        if (soundOn)
        {
            AudioListener.pause = true;
        }
        Time.timeScale = 0f;
        AdsManager.PasuedOpeningCount++;
        if (AdsManager.ggType == 1 && AdsManager.PasuedOpeningCount >= 3)
        {
            AdsManager.PasuedOpeningCount = 0;
            AdsManager._instance.InterstitialPlay(0);
        }
        else if (AdsManager.ggType == 3 || AdsManager.ggType == 2)
        {
            AdsManager.PasuedOpeningCount = 0;
            AdsManager._instance.InterstitialPlay(0);
        }
    }
    

    /// <summary>
    /// Audio is unpaused only when soundOn is true, which matches the condition pauseClick used to
    /// pause it.
    /// </summary>
    public void resumeClick()
    {
        if (soundOn)
            buttonSound.Play();

        Time.timeScale = 1f;
        pausePanel.SetActive(false);

        if (soundOn)
        {
            AudioListener.pause = false;
        }
    }

    /// <summary>
    /// Time.timeScale is global and is not reset by a scene load, so it is restored to 1 before the
    /// reload.
    /// </summary>
    public void restartClick()
    {
        if (soundOn)
            buttonSound.Play();
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        StartCoroutine(Load());
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
   
        if (soundOn)
        {
            AudioListener.pause = false;
        }
    }

    public void mainMenuClick()
    {
        if (soundOn)
            buttonSound.Play();
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        StartCoroutine(Load());
        if (AdObject != null)
        {
            Destroy(AdObject);
        }
        // Unlike nextLevelClick, this loads scene 1 immediately, with no delay.
        SceneManager.LoadScene(1);

        if (soundOn)
        {
            AudioListener.pause = false;
        }

    }

    private float minutes;
    private float seconds;
    private float fraction;

    /// <summary>
    /// Does not grant anything by itself. It sets "RewardAdCallDB" and rewardcounter to 1, so that
    /// when "RewardWacthed" later becomes 1, Update grants the 30 s.
    /// </summary>
    public void Yes_Click() {
        PlayerPrefs.SetInt("RewardAdCallDB", 1);

        rewardcounter = 1;
    }
    /// <summary>
    /// Declining the reward fails the level and sends the same telemetry as Update's failure paths.
    /// </summary>
    public void No_Click() {
        lvlFail.ab();

        int level_num = SceneManager.GetActiveScene().buildIndex - 1;
        string Telemetry_text = "level_failed" + level_num;
        Dictionary<string, object> TelemetryDictionary = new Dictionary<string, object>
                        {
                           { "level_num", level_num },
                        };
        Analytics.CustomEvent(Telemetry_text, TelemetryDictionary);
        Analytics.CustomEvent("LevelFailedScreen");

        lvlFail.showAd = true;
        RewardAdTimeDialogue.SetActive(false);
    }

    /// <summary>
    /// Opens the store page only when online and then records "rateusclick", so Start hides the
    /// panel in later levels. Offline, it only hides the panel for now, without recording anything.
    /// </summary>
    public void Rate_Us() {
        if (PlayerPrefs.GetInt("rateusclick") == 0)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                RateUs_PAnel.SetActive(false);
            }
            else
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.velnerel.construction.simulator.forklift");
                PlayerPrefs.SetInt("rateusclick", 1);
                RateUs_PAnel.SetActive(false);
            }
        }
        else
        {
            RateUs_PAnel.SetActive(false);
        }
    }
    /// <summary>
    /// Shows the device's activity indicator; Start in the next loaded gameManager stops it.
    /// </summary>
    IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedLarge);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0);
    }
}
