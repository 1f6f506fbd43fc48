/*
 * Runs a one-step truck level. Start applies the saved sound setting and shows the objective.
 * Update then polls the truck controller's stepDone flag each frame. When the flag is set, it
 * removes the reached stop's grandparent object, clears the flag, logs analytics events and calls
 * lvlComplete.ab().
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level1 : MonoBehaviour
{

    public truckController tController;
    public LevelCompleteTransition lvlComplete;
    public gameManager GameManager;
    public int stepsDone;

    private void Start()
    {

        // A stored "sound" value of 1 unpauses audio. Any other value pauses it, including the 0
        // that GetInt returns when the key is absent.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioListener.pause = false;

        }
        else
        {
            AudioListener.pause = true;
        }

        stepsDone = 0;

        GameManager.showObjectiveMessage("驾驶货车去拖叉车。");
    }

    private void Update()
    {

        if (tController.stepDone)
        {
            stepsDone++;
            if (tController.currentStop.transform.parent.transform.parent.gameObject != null)
            {
                Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
            }
            tController.stepDone = false;


            int level_num = SceneManager.GetActiveScene().buildIndex - 1;

            string event_name = "level_complete" + level_num;
            Dictionary<string, object> pars = new Dictionary<string, object>();
            pars.Add("level_num", level_num);
            Analytics.CustomEvent(event_name, pars);
            Analytics.CustomEvent("LevelCompleteScreen");

            lvlComplete.ab();
        }


    }
}
