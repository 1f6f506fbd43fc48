/*
 * Runs a forklift level with stages 0 to 12 in Update, keyed on stepsDone, in which three pallets
 * are handled in turn. Each pallet goes through the same cycle. First, wait for the lifter's
 * stepDone at pickup, with movement locked until the fork is above 2.5. Next, wait for stepDone
 * again at the drop-off. Then wait until the live pallet is far enough from forkPalletTrigger, and
 * swap it for its static temp copy. Along the way the next pallet handler and ground arrow are
 * switched on. After the third pallet, LifterStop is enabled and a final stepDone triggers
 * analytics, the completion panel and destruction of this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level8 : MonoBehaviour {
    public GameObject LifterStop;
    public GameObject secondPalletHandler;
    public GameObject thirdPalletHandler;

    public GameObject gravelPallet;
    public GameObject gravelPallet2;

    public GameObject tempGravelPallet;
    public GameObject tempGravel2Pallet;

    public GameObject cementPallet;
    public GameObject tempCementPallet;

    public GameObject GroundDirectionArrowCementPallet;
    public GameObject GroundDirectionArrowGravelPallet;
    public GameObject GroundDirectionArrowGravelPallet2;
    public GameObject arrowin;
    public GameObject arrowout;



    public LifterController ltController;
    /// <summary>
    /// Runs from 0 to 12; each stage advances at most once per frame because the branches are
    /// chained with else-if.
    /// </summary>
    public int stepsDone;
    public LevelCompleteTransition lvlComplete;
    public Transform forkPalletTrigger;

    public gameManager GameManager;
   
    void Start() {
        
        if (PlayerPrefs.GetInt("sound") == 1) { AudioListener.pause = false; } else { AudioListener.pause = true; };
        GameManager.showObjectiveMessage("从仓库中拿出三个托盘,并将他们放到卡车上。");
        GameManager.hideHitsPanel();
    }

    // Update is called once per frame
    void Update() {
        // Cement pallet pickup: movement is frozen to force a lift, and its ground arrow is
        // hidden.
        if (stepsDone == 0) {
            
            
                if (ltController.stepDone) {
                    ltController.stepDone = false;
                    stepsDone++;
                    ltController.hideVehicleMoveButtons();
                    ltController.hideForkControllsExceptUp();
                GroundDirectionArrowCementPallet.SetActive(false);
            }
            
        } else if(stepsDone == 1) {

            // Lifting above 2.5 restores driving and fork controls and shows the outbound arrow.
            if (ltController.forkHeight() > 2.5f) {
                stepsDone++;

                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                arrowout.SetActive(true);

            }
        }
        else if(stepsDone == 2) {
            // Drop-off reached: the second handler and gravel arrow appear, and the arrows flip to
            // inbound.
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
                secondPalletHandler.SetActive(true);
                GroundDirectionArrowGravelPallet.SetActive(true);
                arrowin.SetActive(true);
                arrowout.SetActive(false);

            }
        }
        else if(stepsDone==3) {
            // Completes once the lifter has backed away. At 7.2 units from the fork trigger the
            // pallet swaps for its temp copy; at 6.9 the stage keeps waiting.
            if (Vector3.Distance(cementPallet.transform.position, forkPalletTrigger.position) > 7f) {
                stepsDone++;
                cementPallet.SetActive(false);
                tempCementPallet.SetActive(true);
                // Fork movement is turned back on for the next pickup.
                ltController.forkCanMove = true;
            }
        }
        else if(stepsDone == 4) {
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                GroundDirectionArrowGravelPallet.SetActive(false);

            }
        }
        else if(stepsDone == 5) {
            if (ltController.forkHeight() > 2.5f) {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                arrowin.SetActive(false);
                arrowout.SetActive(true);
            }
        }
        else if(stepsDone == 6) {
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
                arrowin.SetActive(true);
                arrowout.SetActive(false);
            }
        }
        else if(stepsDone==7) {
            // Same swap for the first gravel pallet. Clearing stepDone here drops any flag raised
            // while backing away, so stage 8 waits for a new pickup.
            if (Vector3.Distance(gravelPallet.transform.position, forkPalletTrigger.position) > 7f) {
                stepsDone++;
                gravelPallet.SetActive(false);
                tempGravelPallet.SetActive(true);
                ltController.forkCanMove = true;
                thirdPalletHandler.SetActive(true);
                GroundDirectionArrowGravelPallet2.SetActive(true);
                ltController.stepDone = false;
            }
        }
        else if(stepsDone == 8) {
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                GroundDirectionArrowGravelPallet2.SetActive(false);
                arrowin.SetActive(false);
                arrowout.SetActive(true);
            }
        }else if(stepsDone == 9) {
            // Third lift; the arrows are set to the same state stage 8 already left them in.
            if (ltController.forkHeight() > 2.5f) {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                arrowin.SetActive(false);
                arrowout.SetActive(true);



            }
        }
        else if(stepsDone == 10) {
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
            }
        }
        else if(stepsDone == 11) {
            // The last pallet needs more than 8 units instead of 7. It also enables LifterStop and
            // shows a new objective for parking the lifter.
            if (Vector3.Distance(gravelPallet2.transform.position, forkPalletTrigger.position) > 8f) {
                stepsDone++;
                gravelPallet2.SetActive(false);
                tempGravel2Pallet.SetActive(true);
                LifterStop.SetActive(true);
                ltController.forkCanMove = true;

                // Clears any earlier flag so stage 12 completes only on reaching LifterStop.
                ltController.stepDone = false;

                GameManager.showObjectiveMessage("现在反向把叉车停靠在卡车上");
                arrowin.SetActive(false);
            }
        }
        else if(stepsDone == 12) {
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;

                // Level number for analytics is build index minus one, as in the other levels.
                int i = SceneManager.GetActiveScene().buildIndex - 1;
                string evtname = "level_complete" + i;
                Analytics.CustomEvent(evtname, new Dictionary<string, object>
                {
                       { "level_num", i }
                });

                Analytics.CustomEvent("LevelCompleteScreen");
                lvlComplete.ab();
                if (gameObject != null)
                {
                    // Destroying this object ends the Update polling once the panel has been
                    // started.
                    Destroy(gameObject);
                }
            }
        }

    }

  }
