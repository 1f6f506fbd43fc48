/*
 * Runs a forklift tutorial level as a stage machine in Update, keyed on the public stepsDone
 * counter, with stages 0 to 5. Most stages wait for LifterController to raise its stepDone flag.
 * Stages 1 and 4 instead wait for the fork to rise above 3 units. Each transition consumes the
 * flag and changes which vehicle and fork buttons and direction arrows are shown. Because the
 * branches are chained with else-if, at most one stage advances per frame. The last stage sends
 * completion analytics and hands off to LevelCompleteTransition.ab.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level6 : MonoBehaviour {
    public truckController tController;
    public LifterController ltController;
    public RCCCarCamera cam;
    public GameObject tempLifter;
    public GameObject lifterStop;
    public GameObject truckMainStop;
    public GameObject locationIcon1;
    public GameObject locationIcon2;
    /// <summary>
    /// Once this reaches 6, no branch in Update matches, so the level stops reacting.
    /// </summary>
    public int stepsDone = 0;
    public int palletSideNo;
    public GameObject[] roadBlocksSide1;
    public GameObject[] roadBlocksSide2;
    public GameObject[] palletHandlers;
    public LevelCompleteTransition lvlComplete;
    public gameManager GameManager;
    public GameObject arrowdirection;
    public GameObject arrow2;

    void Start() {
		// Only a stored sound value of 1 unpauses audio; any other value, including 0 for a
		// missing key, pauses it.
		if (PlayerPrefs.GetInt("sound") == 1) { AudioListener.pause = false; } else { AudioListener.pause = true; }
        GameManager.showObjectiveMessage("用叉车叉起托盘，将它们正确的放到发光区域。");
        GameManager.hideHitsPanel();
    }



    void Update() {
        // When the pallet is picked up, driving is frozen and only the fork-up control stays, so
        // the player has to lift before moving.
        if (stepsDone == 0) {
            if (ltController.stepDone) {
                stepsDone++;
                // Clearing the flag makes the next flag-driven stage wait for a new event instead
                // of advancing on this one.
                ltController.stepDone = false;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
            }
        }
        else if (stepsDone == 1) {
            // This is set on every frame of the stage, so fork movement stays enabled until the
            // lift threshold is passed.
            ltController.forkCanMove = true;

            if (ltController.forkHeight() > 3f) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                arrowdirection.SetActive(true);
                arrow2.SetActive(false);
            }
        }
        else if (stepsDone == 2) {
            if (ltController.stepDone) {
                stepsDone++;
                ltController.stepDone = false;
                arrowdirection.SetActive(false);
            }
        }
        else if (stepsDone == 3) {
            if (ltController.stepDone) {
                stepsDone++;
                ltController.stepDone = false;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
            }
        }
        else if (stepsDone == 4) {
            // Repeats the stage 1 lift check for the second pallet, but without hiding arrow2
            // again.
            ltController.forkCanMove = true;
            if (ltController.forkHeight() > 3f) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                arrowdirection.SetActive(true);
            }
        }
        else if (stepsDone == 5) {
            if (ltController.stepDone) {
                stepsDone++;
                ltController.stepDone = false;
                ltController.hideForkControlls();


                // The reported level is the build index minus one; for example, build index 7
                // sends level_complete6 with level_num 6.
                int i = SceneManager.GetActiveScene().buildIndex - 1;
                string evtname = "level_complete" + i;
                Analytics.CustomEvent(evtname, new Dictionary<string, object> {
                    { "level_num", i }
                });

                Analytics.CustomEvent("LevelCompleteScreen");

                lvlComplete.ab();
                RCCButtons.hide();
            }
        }
    }

}
