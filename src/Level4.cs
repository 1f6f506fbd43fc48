/*
 * Runs a two-pallet lifter level as a stage machine on stepsDone, polled each frame. The first
 * pallet is raised past 2 and counts as delivered when the lifter controller's palletcounter
 * reaches 1. That delivery also activates the second pallet's trigger. The gravel and cement
 * pallets are then swapped for their temp copies as they are picked up and carried off. The
 * Animator on gobtrali runs from the first lift until the cement pallet is carried far enough, and
 * a final stepDone completes the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level4 : MonoBehaviour
{


    /// <summary>
    /// Activated when the stage 6 report arrives.
    /// </summary>
    public GameObject LifterStop;
    public GameObject secondPallet;
    public GameObject gravelPallet;
    public GameObject tempGravelPallet;
    public GameObject cementPallet;
    public GameObject tempCementPallet;
    public LifterController ltController;
    /// <summary>
    /// Stage index. Stages 0 to 8 each have a branch, and 9 is reached only after completion.
    /// </summary>
    public int stepsDone;
    public LevelCompleteTransition lvlComplete;
    public Transform forkPalletTrigger;
    public gameManager GameManager;
    public palletHandler pallethadlescript;
    public GameObject secndpallet_trig;
    public GameObject gobtrali;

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
        GameManager.showObjectiveMessage("用叉车叉起托盘并把他放在卡车上");
        GameManager.hideHitsPanel();
    }

    private void Update()
    {

        if (stepsDone == 0)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();

                GameManager.showObjectiveMessage("用叉车叉起托盘并把他放在卡车上");
            }
        }
        else if (stepsDone == 1)
        {
            ltController.hideVehicleMoveButtons();
            // The fork must pass a local height of 2, with only the up control available.
            if (ltController.forkHeight() > 2f)
            {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                ltController.forkCanMove=true;
                GameManager.showObjectiveMessage("现在把它放在卡车上.");
                // The Animator stays enabled until stage 7, which disables it and fixes gobtrali's
                // local rotation to (0, -180, 0).
                gobtrali.GetComponent<Animator>().enabled = true;

            }
        }


        else if (stepsDone == 2)
        {

            // This stage waits on palletcounter, not stepDone. It clears stepDone anyway, so a
            // report raised during delivery cannot skip stage 3.
            if (ltController.palletcounter == 1)
            {
                ltController.stepDone = false;
                ltController.hideVehicleMoveButtons();

                stepsDone++;

                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                ltController.forkCanMove=true;

                GameManager.showObjectiveMessage("翻转叉车，选择另一个托盘");
                secndpallet_trig.SetActive(true);
            }

        }



        else if (stepsDone == 3)
        {

            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                // The second pallet appears only after the reversing step is reported.
                secondPallet.SetActive(true);
            }
        }


        else if (stepsDone == 4)
        {
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                // The gravel pallet is replaced by its temp copy when the pickup is reported.
                gravelPallet.SetActive(false);
                tempGravelPallet.SetActive(true);
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();

                
            }
        }
        else if (stepsDone == 5)
        {

            if (ltController.forkHeight() > 2f)
            {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();

            }
        }
        else if (stepsDone == 6)
        {
            if (ltController.stepDone)
            {
                LifterStop.SetActive(true);

                ltController.stepDone = false;
                stepsDone++;
            }
        }
        else if (stepsDone == 7)
        {
            // Advances with no report, once the cement pallet is more than 5.9 from
            // forkPalletTrigger. For example, 6.0 passes and 5.9 does not.
            if(Vector3.Distance(cementPallet.transform.position,forkPalletTrigger.position)>5.9f){

                stepsDone++;
                cementPallet.SetActive(false);
                tempCementPallet.SetActive(true);

                gobtrali.GetComponent<Animator>().enabled = false;

                gobtrali.transform.localEulerAngles = new Vector3(0, -180, 0);

                // Fork local y is set straight to 2.5, keeping x and z.
                ltController.fork.localPosition=new Vector3(ltController.fork.localPosition.x,2.5f,ltController.fork.localPosition.z);

                GameManager.showObjectiveMessage("把升降机停靠在卡车上。");
            }
        }
        else if (stepsDone == 8  )
        {
            if (ltController.stepDone)
            {

                ltController.stepDone = false;
                stepsDone++;


                // For build index 5, level_num is 4 and the event is "level_complete4".
                int level_num = SceneManager.GetActiveScene().buildIndex - 1;

                string event_name = "level_complete" + level_num;
                Dictionary<string, object> pars = new Dictionary<string, object>();
                pars.Add("level_num", level_num);
                Analytics.CustomEvent(event_name, pars);
                Analytics.CustomEvent("LevelCompleteScreen");

                lvlComplete.ab();

                // Destroying the GameObject ends Update; stepsDone is already 9, which matches no
                // branch.
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
