/*
 * Runs a truck-then-lifter level with roadblock clearing, staged on stepsDone and polled each
 * frame. Stage 0 waits for the truck to arrive, then lowers its trail and disables its driving. It
 * also activates the lifter in tempLifter's place and moves the camera to it. Stage 1 destroys the
 * roadblocks on the side opposite the lifter's reported roadBlockSideNo. Stages 2 to 8 repeat
 * three fork raises to at least 1.5, each followed by reports that turn the fork camera on and
 * off. Stage 9 ends the level with analytics and the completion transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level5 : MonoBehaviour
{


     public truckController tController;
    public LifterController ltController;
    public RCCCarCamera cam;
    public GameObject tempLifter;
    public GameObject lifterStop, lifterStop2;
    public GameObject truckMainStop;
    public GameObject forkCamera;
    public GameObject forkCameraBorder;

    public int stepsDone;
    public int palletSideNo;

    /// <summary>
    /// Destroyed in stage 1 when the lifter reports side 2; roadBlocksSide2 is destroyed for side
    /// 1.
    /// </summary>
    public GameObject[] roadBlocksSide1;

    public GameObject[] roadBlocksSide2;

    public GameObject[] palletHandlers;

    public GameObject[] blockArrow;
    public LevelCompleteTransition lvlComplete;
    public gameManager GameManager;
    public RCCMobileButtons mobileButtons;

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

        mobileButtons.enableSlider = false;

        // Pallet handlers and block arrows start hidden. The arrows come back at the end of stage
        // 0, and the handlers are not reactivated in this class.
        foreach (GameObject handler in palletHandlers)
        {
            handler.SetActive(false);
        }
        foreach (GameObject arrow in blockArrow)
        {
            arrow.SetActive(false);
        }


        GameManager.showObjectiveMessage("开卡车到建筑位置");
    }

    private void Update()
    {


        if (stepsDone == 0)
        {

            if (tController.stepDone)
            {
                // The slider, off since Start, is enabled once the lifter takes over.
                mobileButtons.enableSlider = true;

                stepsDone++;
                tempLifter.SetActive(false);
                ltController.enableGameObject();
                cam.playerCar = ltController.gameObject.transform;

                if (tController.currentStop.transform.parent.transform.parent.gameObject != null)
                {
                    Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
                }

                // The truck's trail is lowered and its driving disabled before the lifter is used.
                tController.trailDown();

                tController.disableRCCController();
                // The second assignment wins, leaving the lifter's Rigidbody with no constraints.
                ltController.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
                ltController.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                tController.stepDone = false;
                forkCameraBorder.SetActive(true);
                foreach (GameObject arrow in blockArrow)
                {
                    arrow.SetActive(true);
                }

                // Any existing RCCButtons component is destroyed and a fresh one added. Destroy
                // waits until frame end, so both instances exist for the rest of this frame.
                if (GetComponent<RCCButtons>() != null)
                {
                    Destroy(GetComponent<RCCButtons>());
                }
                gameObject.AddComponent<RCCButtons>();

                GameManager.showObjectiveMessage("看起来像门被堵住了,使用叉车移动障碍物");
                GameManager.hideHitsPanel();
                GameManager.showtimerPanel();

            }

        }else if (stepsDone == 1)
        {
            if (ltController.stepDone)
            {
                forkCamera.SetActive(false);
                forkCameraBorder.SetActive(false);

                ltController.stepDone = false;
                stepsDone++;
                // The truck's roadblock detector is removed once the first obstacle is handled.
                tController.removeRoadBlockDetector();

                // Side 1 destroys the side-2 blocks and side 2 destroys the side-1 blocks; any
                // other value destroys none. The null checks skip entries already destroyed.
                if (ltController.roadBlockSideNo == 1)
                {
                    foreach (GameObject roadBlock in roadBlocksSide2)
                    {
                        if (roadBlock != null)
                        {
                            Destroy(roadBlock);
                        }
                    }

                }
                else if (ltController.roadBlockSideNo == 2)
                {
                    foreach (GameObject roadBlock in roadBlocksSide1)
                    {
                        if (roadBlock != null)
                        {
                            Destroy(roadBlock);
                        }
                    }

                }

                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();



                GameManager.showObjectiveMessage("把它们带到左侧的发光区。");
            }


        }
        else if (stepsDone == 2)
        {
            // Movement buttons are re-hidden every frame until the fork is high enough.
            ltController.hideVehicleMoveButtons();
            // Uses >=, so a height of exactly 1.5 already advances.
            if (ltController.forkHeight() >= 1.5f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        }
        else if (stepsDone == 3)
        {
            if (ltController.stepDone)
            {
                // The fork camera and border are on only while stages 4 and 7 wait; the next
                // report turns them off.
                forkCamera.SetActive(true);
                forkCameraBorder.SetActive(true);

                ltController.stepDone = false;
                stepsDone++;
            }
        }
        else if (stepsDone == 4)
        {
            if (ltController.stepDone)
            {
                forkCamera.SetActive(false);
                forkCameraBorder.SetActive(false);

                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
            }
        }
        else if (stepsDone == 5)
        {
            // Second raise of the cycle, with the same 1.5 threshold.
            if (ltController.forkHeight() >= 1.5f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        }
        else if (stepsDone == 6)
        {
            if (ltController.stepDone)
            {
                forkCamera.SetActive(true);
                forkCameraBorder.SetActive(true);

                ltController.stepDone = false;
                stepsDone++;
            }
        }

        else if (stepsDone == 7)
        {
            if (ltController.stepDone)
            {
                forkCamera.SetActive(false);
                forkCameraBorder.SetActive(false);

                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();

            }
        }
        else if (stepsDone == 8)
        {
            if (ltController.forkHeight() >= 1.5f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        }


        else if (stepsDone == 9)
        {
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                // lifterStop2 is activated when the last placement is reported.
                lifterStop2.SetActive(true);
                ltController.stepDone = false;
                ltController.hideForkControlls();

                // For build index 6, level_num is 5 and the event is "level_complete5".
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
}
