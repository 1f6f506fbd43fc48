/*
 * Runs a two-vehicle level. First the player drives the truck to a stop. shiftVehicle then parks a
 * static copy of the truck in its place and hands the camera and controls to the forklift. The
 * remaining stages in Update, keyed on stepsDone, repeat a cycle three times: pickup (lifter
 * stepDone), lift above 2.5 with movement locked, then drop-off (stepDone). The objective text is
 * updated between pallets. The final drop-off hides the fork controls, sends completion analytics
 * and starts LevelCompleteTransition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level9 : MonoBehaviour {
    public GameObject shutterCube;
    public truckController tController;
    public LifterController ltController;
    public RCCMobileButtons mobileButtons;
    public Transform tempTruck;
    public Transform tempLifter;
    public LevelCompleteTransition lvlComplete;
    public RCCCarCamera cam;
    public gameManager GameManager;


    public int stepsDone;

    // Use this for initialization
    void Start() {
		if (PlayerPrefs.GetInt("sound") == 1) { AudioListener.pause = false; } else { AudioListener.pause = true; }
        // The camera slider stays off while the truck is driven; shiftVehicle turns it back on.
        mobileButtons.enableSlider = false;
        GameManager.showObjectiveMessage("以卡车开到建筑面积, 来运输托盘");
    }

    // Update is called once per frame
    void Update() {
        if (stepsDone == 0) {
            // On arrival, the vehicles are swapped first. Then the stop's grandparent object is
            // removed, the shutter is shown and the pallet objective replaces the driving one.
            if (tController.stepDone) {
                stepsDone++;
                tController.stepDone = false;
                shiftVehicle();
                if(tController.currentStop.transform.parent.transform.parent.gameObject!=null)
                {
                    Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
                }
                shutterCube.SetActive(true);
                GameManager.hideHitsPanel();
                GameManager.showObjectiveMessage("从卡车里拿出一个托盘,并将其在仓库里");
            }
        } else if (stepsDone == 1) {
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                // Fork movement is allowed while the lifter is frozen, so raising the fork is the
                // only way forward.
                ltController.forkCanMove = true;
            }
        } else if (stepsDone == 2) {
            // Clearing the flag at the lift means only a later drop-off event can advance stage 3.
            if (ltController.forkHeight() > 2.5f) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        }
        else if (stepsDone == 3) {
            // First drop-off done; the next event is the pickup of the second pallet.
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
                GameManager.showObjectiveMessage("干的不错，现在把卡车里面的另外一个托盘拿过来");
            }
        }
        else if (stepsDone == 4) {
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.forkCanMove = true;
                ltController.hideForkControllsExceptUp();
            }
        }
        else if (stepsDone == 5) {
            if (ltController.forkHeight() > 2.5f) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        }
        else if (stepsDone == 6) {
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
                // Fork movement is enabled right after a drop-off as well as at the next pickup in
                // stage 7.
                ltController.forkCanMove = true;
                GameManager.showObjectiveMessage("不错,现在还剩一个托盘，把它拿过来");
            }
        }
        else if (stepsDone == 7) {
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.forkCanMove = true;
                ltController.hideForkControllsExceptUp();
            }
        }
        else if (stepsDone == 8) {
            if (ltController.forkHeight() > 2.5f) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();



            }
        }
        else if (stepsDone == 9) {
            // Third drop-off ends the level. Fork controls are hidden so nothing changes during
            // the panel slide.
            if (ltController.stepDone) {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideForkControlls();
                // Analytics level number is build index minus one, as in the other levels.
                int i = SceneManager.GetActiveScene().buildIndex - 1;
                string evtname = "level_complete" + i;
                Analytics.CustomEvent(evtname, new Dictionary<string, object>
                {
                       { "level_num", i }
                });

                Analytics.CustomEvent("LevelCompleteScreen");
                lvlComplete.ab();
                RCCButtons.hide();
            } 

            
        }
    }

    /// <summary>
    /// Copies the truck's local pose onto tempTruck, lowered 0.7395 on Y, then swaps the live truck
    /// for this copy. The forklift is unparented before it is activated, so it no longer follows
    /// its old parent. The camera target and mobile buttons are then switched to it.
    /// </summary>
    void shiftVehicle()
    {
        tempTruck.localPosition = tController.gameObject.transform.localPosition - new Vector3(0f, 0.7395f, 0f);
        tempTruck.localRotation = tController.gameObject.transform.localRotation;

        tController.gameObject.SetActive(false);
        tempTruck.gameObject.SetActive(true);


        ltController.gameObject.transform.parent = null;
        ltController.gameObject.SetActive(true);
        cam.playerCar = ltController.gameObject.transform;
        mobileButtons.enableSlider = true;
        mobileButtons.setDefaultCamera();

    }
}
