/*
 * Shows the level-complete panel. Each level calls ab when it finishes. ab may play an
 * interstitial, writes unlock progress and ad flags to PlayerPrefs, hides the driving buttons and
 * the minimap, then starts the panel slide. The slide is an InvokeRepeating loop of slidePanelIn
 * that moves the RectTransform offsets left by 12 per call until the offset drops below zero.
 * isPanelDisplayed stops a second slide from starting while one runs; slidePanelIn clears it at
 * the end.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;


public class LevelCompleteTransition : MonoBehaviour {
	public bool levelComplete;
	RectTransform trans;

	int panelOffset;
	GameObject MiniMap;
	public bool isPanelDisplayed;
	public gameManager GameManager;
    AdsCallerManager AdCallerScriptComboObj;
	public GameObject adsnot_available;
    public bool allow_Ads;

    public bool showAd = true;
    bool AdDisplay = true;

    void Awake()
    {
        AdCallerScriptComboObj = FindObjectOfType<AdsCallerManager>();
    }

    // Use this for initialization

    void Start() {
        AudioListener.pause = true;

		
			isPanelDisplayed = false;
			trans = GetComponent<RectTransform>();
			// At 12 per call, 1521 takes 127 calls to reach -3, where the slide stops.
			panelOffset = 1521;
		MiniMap = GameObject.Find("MiniMapCircle");
        // Ad flags are written only for build indices above 2.
        if(SceneManager.GetActiveScene().buildIndex > 2)
        {
            allow_Ads = true;
        }
    }

   public void ab()
    {
        if (AdsManager.ggType == 1 || AdsManager.ggType == 2 || AdsManager.ggType == 3 )
        {
            AdsManager._instance.InterstitialPlay(0);

        }


        GameManager.levelFailed = true;


		// Without a RectTransform, ab still plays the interstitial and sets levelFailed, but shows
		// no panel.
		if (trans){
			if(!isPanelDisplayed){
                GameManager.useTimer = false;
                RCCButtons.hide ();
                if (showAd)
                {
                    if (GameManager.boolcheckads == 1 && allow_Ads)
                    {
                        PlayerPrefs.SetInt("UnityAd", 1);
                    }
                    showAd = false;
                }
                
                if (levelComplete) {
                    // Saved progress only moves forward, and never for build index 12. For
                    // example, stored 5 and finishing index 7 stores 7; replaying index 4 leaves
                    // 5.
                    if (SceneManager.GetActiveScene().buildIndex != 12) {
                        if (PlayerPrefs.GetInt("level") < SceneManager.GetActiveScene().buildIndex) {
                            PlayerPrefs.SetInt("level", SceneManager.GetActiveScene().buildIndex);
                        }
                    }
                }

                // AdDisplay and showAd are one-shot per instance, so repeated ab calls don't write
                // the ad flags again.
                if (AdDisplay) {
                    if (GameManager.boolcheckads == 1) {
                        Debug.Log("Complete Ok");
                        if (allow_Ads) {
                        PlayerPrefs.SetInt ("LvlCompleteAdCallDB", 1);
						Debug.Log ("Complete Ok" + PlayerPrefs.GetInt ("LvlCompleteAdCallDB"));
                        }
                    }
					AdDisplay = false;
				}




                isPanelDisplayed = true;
				if(MiniMap){
				MiniMap.SetActive(false);
				}
				InvokeRepeating("slidePanelIn",0f,0.0002f);
			}
		}
		
	}
    void slidePanelIn() {
        trans.offsetMin = new Vector2(panelOffset, -30f);
        trans.offsetMax = new Vector2(panelOffset, 30f);
        panelOffset -= 12;
        if(panelOffset<=-1) {
            CancelInvoke();
            // Pins the panel in its final place. The next slide would start from 1031 instead of
            // 1521.
            trans.offsetMin = new Vector2(-30f, -30f);
            trans.offsetMax = new Vector2(30f, 30f);
            panelOffset = 1031;
            isPanelDisplayed = false;
        }
    }

}
