/*
 * Drives a multi-load forklift level as a stage machine on stepsDone, polled each frame in Update.
 * Each load cycle begins when the lifter controller reports stepDone: only the fork-up control is
 * left and the fork is allowed to move. Once forkHeight passes 2.8, the driving and fork controls
 * return. The next stepDone moves the cycle on. Stages 0 to 17 hold six such cycles, with waits
 * for a report at 2, 5, 8, 11 and 14, and stage 17 ends the level with analytics and the
 * completion transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level10 : MonoBehaviour
{


    /// <summary>
    /// Activated in Start; no other line here changes it.
    /// </summary>
    public GameObject shutterCube;

    public LifterController ltController;
    public LevelCompleteTransition lvlComplete;
    public RCCCarCamera cam;
    public gameManager GameManager;
    /// <summary>
    /// Current stage, starting at 0, raised by one per transition. After stage 17 it becomes 18,
    /// which matches no branch, so Update then does nothing.
    /// </summary>
    public int stepsDone;

    private void Start()
    {

        GameManager.showObjectiveMessage("以卡车开到建筑面积, 来运输托盘");
        shutterCube.SetActive(true);

    }

    private void Update()
    {

        ///////Move Fork up to load 
        if (stepsDone == 0)
        {

            // The report is consumed by clearing it at once, so one stepDone advances exactly one
            // stage.
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                // Only the fork-up control stays visible, so this part of the cycle can only move
                // on by raising the fork.
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                ltController.forkCanMove=true;

            }
        } else if (stepsDone == 1)
        {

            // This stage advances on fork height alone. It still clears stepDone, so a report
            // raised while lifting cannot instantly satisfy the wait stage that follows.
            if (ltController.forkHeight() > 2.8f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        } else if (stepsDone == 2 )
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                // A language of 0 picks one objective string, and any other value picks the other.
                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("快点，再来一辆卡车.");
                }
                else
                {
                    GameManager.showObjectiveMessage("以卡车开到建筑面积, 来运输托盘");
                }

            }
        } else if (stepsDone == 3)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                ltController.forkCanMove=true;

            }
        }else if (stepsDone == 4)
        {

            if (ltController.forkHeight() > 2.8f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        } else if (stepsDone == 5)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;

            }
        }else if (stepsDone == 6)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                ltController.forkCanMove=true;

            }
        }
        else if (stepsDone == 7)
        {

            if (ltController.forkHeight() > 2.8f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        }
        else if (stepsDone == 8)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
            }
        }
        else if (stepsDone == 9)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                ltController.forkCanMove=true;

            }
        }
        else if (stepsDone == 10)
        {

            if (ltController.forkHeight() > 2.8f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        }
        else if (stepsDone == 11)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
            }
        }
        else if (stepsDone == 12)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                ltController.forkCanMove=true;

            }
        }
        else if (stepsDone == 13)
        {

            if (ltController.forkHeight() > 2.8f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        }
        else if (stepsDone == 14)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
            }
        }
        else if (stepsDone == 15)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                ltController.forkCanMove=true;

            }
        }
        else if (stepsDone == 16)
        {

            if (ltController.forkHeight() > 2.8f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        } else if (stepsDone == 17)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                // stepsDone is now 18, so this completion block runs once.
                ltController.hideForkControlls();

                // level_num is the scene build index minus one. For example, build index 11 gives
                // level_num 10 and the event name "level_complete10".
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
