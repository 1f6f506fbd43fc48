/*
 * Runs a level where the player drives a truck to a stop and then unloads two pallets with a
 * lifter. Stage 0 waits on the truck's stepDone. It then calls shiftVehicle, which parks a static
 * truck at the driven truck's pose and hands the camera and the slider to the lifter. Stages 1 to
 * 5 pair pickup reports with fork raises past 2.5. Stage 6 ends the level with analytics and the
 * completion transition.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

using UnityEngine.SceneManagement; 

public class Level12 : MonoBehaviour
{


    public GameObject shutterCube;
    public truckController tController;
    public LifterController ltController;
    public RCCMobileButtons mobileButtons;
    public Transform tempTruck;
    public Transform tempLifter;
    public LevelCompleteTransition lvlComplete;
    public RCCCarCamera cam;
    public gameManager GameManager ;
    public int stepsDone;

    private void Start()
    {

        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioListener.pause = false;

        }
        else
        {
            AudioListener.pause = true;
        }

        // The slider stays off while the truck is driven; shiftVehicle turns it back on.
        mobileButtons.enableSlider = false;
        GameManager.showObjectiveMessage("以卡车开到建筑面积, 来运输托盘");
    }

    private void Update()
    {

        if (stepsDone == 0)
        {
            if (tController.stepDone)
            {
                // shiftVehicle runs before the stop is destroyed, so it still reads the truck's
                // current pose.
                stepsDone++;
                tController.stepDone = false;
                shiftVehicle();
                if (tController.currentStop.transform.parent.transform.parent.gameObject != null)
                {
                    Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
                }
                shutterCube.SetActive(true);
                GameManager.hideHitsPanel();
                GameManager.showObjectiveMessage("从卡车里拿出一个托盘,并将其在仓库里");
            }

        } else if (stepsDone == 1)
        {
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                // When forkCanMove is false, the fork is nudged up 0.05 and movement is enabled.
                // Stages 2 and 5 repeat this check every frame, so the flag is restored even if it
                // is cleared while lifting.
                if (!ltController.forkCanMove)
                {
                    ltController.fork.localPosition += new Vector3(0, 0.05f, 0);
                    ltController.forkCanMove = true;
                }
                GameManager.showObjectiveMessage("用叉车叉起托盘并把他放在卡车上");

            }
        }else if (stepsDone == 2)
        {
            ltController.hideVehicleMoveButtons();
            if (!ltController.forkCanMove)
            {
                ltController.fork.localPosition += new Vector3(0, 0.05f, 0);
                ltController.forkCanMove = true;
            }
            // Passing 2.5 also clears stepDone, so a report from the lift cannot skip the
            // placement wait in stage 3.
            if (ltController.forkHeight() > 2.5f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                // Clears every position and rotation constraint on the lifter's Rigidbody.
                ltController.rgbody.constraints = RigidbodyConstraints.None;
                GameManager.showObjectiveMessage("现在把它放在卡车上.");

            }
        } else if (stepsDone == 3)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                GameManager.showObjectiveMessage("干的不错，现在把卡车里面的另外一个托盘拿过来");
            }
        } else if (stepsDone == 4)
        {

            // The second pickup repeats the stage 1 setup.
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                if (!ltController.forkCanMove)
                {
                    ltController.fork.localPosition += new Vector3(0, 0.05f, 0);
                    ltController.forkCanMove = true;
                }
            }
        }else if (stepsDone == 5)
        {

            // Stage 5 does not re-hide movement buttons each frame; they stay as stage 4 left them
            // until the height test passes.
            if (ltController.forkHeight() > 2.5f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
            }
            if (!ltController.forkCanMove)
            {
                ltController.fork.localPosition += new Vector3(0, 0.05f, 0);
                ltController.forkCanMove = true;
            }

        }else if (stepsDone == 6)
        {
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;

                ltController.hideForkControlls();


                int level_num = SceneManager.GetActiveScene().buildIndex - 1;

                string event_name = "level_complete" + level_num;
                Dictionary<string, object> pars = new Dictionary<string, object>();
                pars.Add("level_num", level_num);
                Analytics.CustomEvent(event_name, pars);
                Analytics.CustomEvent("LevelCompleteScreen");

                lvlComplete.ab();
                RCCButtons.hide();
            }
        }
    }

    /// <summary>
    /// Swaps control from the truck to the lifter. The static truck is placed 0.7395 below the
    /// driven truck's local position and given its local rotation. For example, a local y of 1.0
    /// becomes 0.2605.
    /// </summary>
    private void shiftVehicle()
    {

        tempTruck.localPosition = tController.gameObject.transform.localPosition - new Vector3(0,0.7395f, 0);
        tempTruck.localRotation = tController.gameObject.transform.localRotation;

        tController.gameObject.SetActive(false);
        tempTruck.gameObject.SetActive(true);

        // Setting the parent to null makes the lifter a root object. Deactivating its former
        // parent would then no longer deactivate it.
        ltController.gameObject.transform.parent = null;
        ltController.gameObject.SetActive(true);
        cam.playerCar = ltController.gameObject.transform;
        mobileButtons.enableSlider = true;
        // The camera target is switched just before this call, so the default camera setup applies
        // to the lifter.
        mobileButtons.setDefaultCamera();
    }
}
