/*
 * Drives the level-select screen. initLevel reads the saved "level" progress and locks every
 * button from the first locked index onward. Update and slideButtonIn then slide the buttons in
 * one at a time. Each slide is an InvokeRepeating loop that shifts the offsets left 30 per call
 * until they go below zero. It then advances currentUnlockedButton and lets Update start the next
 * button. UnlockAllLevels raises the stored progress by one and reopens the buttons it covers.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButtonsTransition : MonoBehaviour {
	public int num;
	public int  currentUnlockedButton;
	public int currentlockedButton;
	public int num2;
	public int unlockedLevels;
	public int length;
	public bool isPanelDisplayed;
	public Button[] btns;
	public Text[] btnsText;
	public Sprite lockedSprite;
	public Sprite buttonSprite;



	public RectTransform[] buttons;
	RectTransform currButton;
	// Use this for initialization
	void Start () {

		initLevel ();


	}
	public void initLevel(){
		print (31111111111111L);

		// For example, stored 7 gives unlockedLevels 6, so buttons from index 6 up are locked;
		// stored 0 and 1 both give 0.
		if (PlayerPrefs.GetInt ("level") == 0) {
			unlockedLevels = PlayerPrefs.GetInt ("level");
			Debug.Log ("No");
		}
		else {
			unlockedLevels = PlayerPrefs.GetInt ("level")-1;
			Debug.Log ("Yesss");

		}
		length = buttons.Length;



		for (int i = unlockedLevels; i < length; i++) {
			btns[i].GetComponent<Image>().sprite = lockedSprite;
			// Turns off the button's first persistent click listener, so a locked button does
			// nothing when pressed.
			btns [i].onClick.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.Off);

			ColorBlock colorButton = btns [i].GetComponent<Button>().colors;
			colorButton.pressedColor = Color.red;
			btns [i].GetComponent<Button> ().colors = colorButton;




			btnsText [i].enabled = false;
		}

		Debug.Log ("unlockedLevels:"+unlockedLevels);
		Debug.Log ("Pref Val:"+PlayerPrefs.GetInt ("level"));

	}

	public void unLockButton()	{
        AdsManager._instance.InterstitialPlay(3);
		AdsManager.Toast ("点击广告解锁一个关卡");

	}


	void Update () {
		if (!isPanelDisplayed) {
			isPanelDisplayed = true;
			// The slide starts from the button's current horizontal offset and runs down to zero.
			num = (int)buttons [currentUnlockedButton].offsetMin.x;
			if (PlayerPrefs.GetInt ("sound") == 0) {
				buttons [currentUnlockedButton].GetComponent<AudioSource> ().Play (); //play sound
			}
			currButton = buttons [currentUnlockedButton];
			InvokeRepeating ("slideButtonIn", 0f, 0.001f);
		} 
	}
    void slideButtonIn() {
        currButton.offsetMin = new Vector2(num, 0f);
        currButton.offsetMax = new Vector2(num, 0f);
        num -= 30;
        // Once past zero, the slide stops. The previous button's sound is stopped only if another
        // button remains, and Update then starts that button.
        if (num <= -1) {
            CancelInvoke();
            currentUnlockedButton++;
            if (currentUnlockedButton < length) {
                isPanelDisplayed = false;
                buttons[currentUnlockedButton - 1].GetComponent<AudioSource>().Stop();
            }
        }
    }
    void b() {

    }

	public void UnlockAllLevels() {

		// As in initLevel, "level" 0 and 1 both mean that only level 1 is open.
		PlayerPrefs.SetInt("level",Mathf.Max(PlayerPrefs.GetInt("level"),1)+1);
		PlayerPrefs.Save ();
        unlockedLevels = PlayerPrefs.GetInt("level");
        length = buttons.Length;

        // Reopens indices 0 to unlockedLevels-2. For example, stored 6 reopens 0 to 4, just as
        // initLevel with stored 6 locks from index 5.
        for (int i = 0; i < unlockedLevels - 1; i++) {
            btns[i].GetComponent<Image>().sprite = buttonSprite;
			// RuntimeOnly undoes the Off state set in initLevel, so the click listener fires again
			// in play mode.
			btns [i].onClick.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
			ColorBlock colorButton = btns [i].GetComponent<Button>().colors;
			colorButton.pressedColor = Color.grey;
			btns [i].GetComponent<Button> ().colors = colorButton;

            btnsText[i].enabled = true;

        }

		AdsManager.Toast ("已成功解锁关卡");
	}



}
