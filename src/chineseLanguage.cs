/*
 * When the saved "language" preference is 0, Start puts the assigned sprites on three numbered
 * groups of buttons and on three title images. It also hides each button's child Text label, so
 * the sprite art alone shows the wording. Title images only get a new sprite. Whatever the
 * preference, Start then destroys a chineseLanguage component on this object.
 */
using UnityEngine;

/// <summary>
/// Swaps button and title art once at scene start, then removes this component so the swap never
/// runs again on this object.
/// </summary>
public class chineseLanguage : MonoBehaviour {

	/// <summary>
	/// Buttons in each numbered group share one sprite per kind: restartBtn1, restartBtn2 and
	/// restartBtn3 all receive restartBtn.
	/// </summary>
	public UnityEngine.UI.Image nextBtn1;
	public UnityEngine.UI.Image restartBtn1;
	public UnityEngine.UI.Image menuBtn1;

	public UnityEngine.UI.Image restartBtn2;
	public UnityEngine.UI.Image menuBtn2;

	public UnityEngine.UI.Image resumeBtn3;
	public UnityEngine.UI.Image restartBtn3;
	public UnityEngine.UI.Image menuBtn3;

	public UnityEngine.UI.Image pauseTitle;
	public UnityEngine.UI.Image failTitle;
	public UnityEngine.UI.Image completeTitle;

	public Sprite nextBtn;
	public Sprite restartBtn;
	public Sprite resumeBtn;
	public Sprite menuBtn;

	public Sprite pauseTitleSprite;
	public Sprite failTitleSprite;
	public Sprite completeTitleSprite;


	void Start () {
		// GetInt returns 0 for a missing key, so a device with no saved preference also takes this
		// branch.
		if (PlayerPrefs.GetInt("language") == 0){
			nextBtn1.sprite = nextBtn;
			// Finds the first Text on this object or its children; if none exists, the check is
			// false and nothing is hidden.
			if (nextBtn1.GetComponentInChildren<UnityEngine.UI.Text>()){
				nextBtn1.GetComponentInChildren<UnityEngine.UI.Text>().gameObject.SetActive(false);
			}
			

			restartBtn1.sprite = restartBtn;
			if (restartBtn1.GetComponentInChildren<UnityEngine.UI.Text>()){
				restartBtn1.GetComponentInChildren<UnityEngine.UI.Text>().gameObject.SetActive(false);
			}

			menuBtn1.sprite = menuBtn;
			if (menuBtn1.GetComponentInChildren<UnityEngine.UI.Text>()){
				menuBtn1.GetComponentInChildren<UnityEngine.UI.Text>().gameObject.SetActive(false);
			}

			restartBtn2.sprite = restartBtn;
			if (restartBtn2.GetComponentInChildren<UnityEngine.UI.Text>()){
				restartBtn2.GetComponentInChildren<UnityEngine.UI.Text>().gameObject.SetActive(false);
			}

			menuBtn2.sprite = menuBtn;
			if (menuBtn2.GetComponentInChildren<UnityEngine.UI.Text>()){
				menuBtn2.GetComponentInChildren<UnityEngine.UI.Text>().gameObject.SetActive(false);
			}

			resumeBtn3.sprite = resumeBtn;
			if (resumeBtn3.GetComponentInChildren<UnityEngine.UI.Text>()){
				resumeBtn3.GetComponentInChildren<UnityEngine.UI.Text>().gameObject.SetActive(false);
			}

			restartBtn3.sprite = restartBtn;
			if (restartBtn3.GetComponentInChildren<UnityEngine.UI.Text>()){
				restartBtn3.GetComponentInChildren<UnityEngine.UI.Text>().gameObject.SetActive(false);
			}

			menuBtn3.sprite = menuBtn;
			if (menuBtn3.GetComponentInChildren<UnityEngine.UI.Text>()){
				menuBtn3.GetComponentInChildren<UnityEngine.UI.Text>().gameObject.SetActive(false);
			}

			// A null image field here throws, ending Start before the Destroy below runs.
			pauseTitle.sprite = pauseTitleSprite;
			failTitle.sprite = failTitleSprite;
			completeTitle.sprite = completeTitleSprite;
		}

		// Runs for every language value; Unity carries out Destroy at the end of the current
		// frame.
		if (gameObject.GetComponent<chineseLanguage>() != null){
			Destroy (gameObject.GetComponent<chineseLanguage>());
		}
	}
	

}
