/*
 * Runs a level that hands control back and forth between lifters and a truck, moving the camera
 * target each time. Stage 0 waits for the first lifter's report. It then swaps the placeholder
 * truck for the drivable one at the same pose, shows tempLifter and destroys the first lifter.
 * Stage 1 waits for the truck, parks the placeholder at its pose and activates a second lifter
 * where tempLifter stands. Stages 2 to 7 run two pickup cycles, each raising the fork past 2.5
 * with only the up control and then waiting for placement. The last cycle ends in analytics, the
 * completion transition and destruction of this GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level11 : MonoBehaviour
{


    public GameObject tempTruck;
    public GameObject tempLifter;
    public GameObject hitsHealthImage;
    public GameObject destinationPoint1;
    public GameObject secondForkLift;
    
    public truckController tController;
    public LifterController ltController;
    public LevelCompleteTransition lvlComplete;
    public RCCCarCamera cam;
    public gameManager GameManager;
    public int stepsDone;

    private void Start()
    {
        GameManager.showObjectiveMessage("把升降机停靠在卡车上。");
    }

    private void Update()
    {

        if (stepsDone == 0)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                hitsHealthImage.SetActive(true);
                destinationPoint1.SetActive(true);
                // Local rotation and position are copied before the truck is activated, so it
                // appears where the placeholder stood. These local values match world placement
                // only when both objects share the same parent.
                tController.gameObject.transform.localRotation = tempTruck.transform.localRotation;
                tController.gameObject.transform.localPosition = tempTruck.transform.localPosition;
                tempTruck.SetActive(false);
                tController.gameObject.SetActive(true);

                // The camera follows the truck from here until stage 1 hands it to the second
                // lifter.
                cam.playerCar = tController.gameObject.transform;
                ltController.hideForkControlls();

                tempLifter.SetActive(true);

                // Destroy takes effect at the end of the frame. ltController keeps referring to
                // the destroyed lifter until stage 1 reassigns it.
                if (ltController.gameObject != null)
                {
                    Destroy(ltController.gameObject);
                }

                GameManager.showObjectiveMessage("开车到施工仓库");
            }

        } else if (stepsDone == 1)
        {
            if (tController.stepDone)
            {
                tController.stepDone = false;
                stepsDone++;
                // Rebinding ltController is what makes stages 2 onward poll the second lifter.
                ltController = secondForkLift.GetComponent<LifterController>();
                hitsHealthImage.SetActive(false);
                tController.miniMap.SetActive(false);
                destinationPoint1.SetActive(false);


                // Removes the grandparent of the stop the truck reached.
                if (tController.currentStop.transform.parent.parent.gameObject != null)
                {
                    Destroy(tController.currentStop.transform.parent.parent.gameObject);
                }

                tempTruck.transform.localRotation = tController.gameObject.transform.localRotation;
                tempTruck.transform.localPosition = tController.gameObject.transform.localPosition;
                // Y is forced to 23.09, while x, z and rotation follow the truck.
                tempTruck.transform.localPosition = new Vector3(tempTruck.transform.localPosition.x, 23.09f, tempTruck.transform.localPosition.z);
                tempTruck.SetActive(true);

                tController.gameObject.SetActive(false);

                cam.playerCar = ltController.gameObject.transform;
                ltController.gameObject.SetActive(true);
                // The second lifter takes tempLifter's world rotation and position.
                ltController.gameObject.transform.rotation = tempLifter.transform.rotation;
                ltController.gameObject.transform.position = tempLifter.transform.position;

                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("用叉车挑选货盘并将它们装到卡车上。");
                }
                else
                {
                    GameManager.showObjectiveMessage("用叉车叉起托盘并把他放在卡车上");
                }
            }

        } else if (stepsDone == 2)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;

                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();

                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("现在向上移动货叉以提升托盘");
                }
                else
                {
                    GameManager.showObjectiveMessage("用叉车叉起托盘并把他放在卡车上");
                }
            }

        }else if (stepsDone == 3)
        {
            // Movement buttons are hidden again on every frame of this stage, not just once.
            ltController.hideVehicleMoveButtons();
            // Advances on fork height alone, without touching stepDone.
            if (ltController.forkHeight() > 2.5f)
            {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                // forkCanMove is set only after the lift, once full controls return.
                ltController.forkCanMove=true;

                GameManager.showObjectiveMessage("现在把它放在卡车上.");
                
            }
        } else if (stepsDone == 4)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;

                GameManager.showObjectiveMessage("干得好，现在把第二个货盘放在卡车上.");

            }

        } else if (stepsDone == 5)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;

                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();

                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("现在向上移动货叉以提升托盘");
                }
                else
                {
                    GameManager.showObjectiveMessage("用叉车叉起托盘并把他放在卡车上");
                }
            }

        } else if (stepsDone == 6)
        {
            ltController.hideVehicleMoveButtons();

            // Same lift test as stage 3, for the second pallet.
            if (ltController.forkHeight() > 2.5f)
            {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                ltController.forkCanMove=true;
                GameManager.showObjectiveMessage("现在把它放在卡车上.");
            }
        } else if (stepsDone == 7)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;


                // For example, build index 12 gives level_num 11 and the event "level_complete11".
                int level_num = SceneManager.GetActiveScene().buildIndex - 1;

                string event_name = "level_complete" + level_num;
                Dictionary<string, object> pars = new Dictionary<string, object>();
                pars.Add("level_num", level_num);
                Analytics.CustomEvent(event_name, pars);
                Analytics.CustomEvent("LevelCompleteScreen");

                lvlComplete.ab();
                ltController.hideForkControlls();
                RCCButtons.hide();

                // Destroying this GameObject stops Update for good. stepsDone is already 8, which
                // matches no branch.
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
            }
        }

        }
}
